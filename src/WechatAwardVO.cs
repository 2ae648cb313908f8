using System;

/// <summary>
/// Saved WeChat follow award state.
/// </summary>
[Serializable]
public class WechatAwardVO
{
	public string m_unionId = "";
	public bool m_fetched;
	public bool m_isFirstOpen = true;
}
