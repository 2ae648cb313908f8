using System;
using PureMVC.Patterns;

/// <summary>
/// The player's settings (AllSaveData.m_settingsVO) and the chosen language.
/// </summary>
public class SettingProxy : Proxy
{
	public new const string NAME = "proxy_setting";

	protected SettingsVO m_settingsVO;

	public SettingProxy() : base(NAME)
	{
	}

	public void LoadSaveData(AllSaveData saveData)
	{
		if (saveData.m_settingsVO == null)
			saveData.m_settingsVO = new SettingsVO();
		m_settingsVO = saveData.m_settingsVO;
	}

	public SettingsVO SETTINGS_VO { get { return m_settingsVO; } }

	/// <summary>The chosen language as LocalizeMgr keeps it ("LANG_SYS": the system's).</summary>
	public string CUR_LANGUAGE
	{
		get { return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("language", "LANG_SYS"); }
	}

	public void ChangeLanguage(string language)
	{
		LocalizeMgr.SharedInstance.SetSavedLanguage(language);
		LocalizeMgr.SharedInstance.ChangeLanguage(language == "LANG_SYS" ? GameUtils.GetSystemLanguage() : language);
	}
}
