using System;

/// <summary>What a message box shows: title, text, button texts, optional buttons and the callbacks.</summary>
public class MsgBoxInfo
{
	public string m_title;

	public string m_info;

	public string m_txtOk;

	public string m_txtCancel;

	public Action m_okCallback;

	public Action m_cancelCallback;

	/// <summary>Shows the "more gems" button.</summary>
	public bool m_moreGemBtn;

	/// <summary>Shows the real-name authentication button.</summary>
	public bool m_authBtn;

	public MsgBoxInfo(string title, string info, Action okCallback = null, Action cancelCallback = null, bool moreGemBtn = false, bool authBtn = false)
	{
		m_title = title;
		m_info = info;
		m_okCallback = okCallback;
		m_cancelCallback = cancelCallback;
		m_moreGemBtn = moreGemBtn;
		m_authBtn = authBtn;
		m_txtOk = Localization.Get("text_63");
		m_txtCancel = Localization.Get("text_62");
	}

	public MsgBoxInfo SetButtonsText(string txtOk, string txtCancel)
	{
		m_txtOk = txtOk;
		m_txtCancel = txtCancel;
		return this;
	}
}
