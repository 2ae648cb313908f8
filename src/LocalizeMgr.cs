/*
 * Keeps one manager that picks the NGUI font for the current language and pushes it to every
 * registered LocalizeFont. SharedInstance returns the instance set in Awake, or instantiates the
 * LocalizeMgr prefab when there is none. Init runs once: it loads the default font, then applies
 * the saved language, or the system language when nothing is saved or LANG_SYS is saved.
 * ChangeLanguage sets Localization.language, loads the font at that language's index in the name
 * list and updates every registered font.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class LocalizeMgr : MonoBehaviour
{
    /// <summary>
    /// Parallel lists: the font path at index i serves the language name at index i, and Init loads
    /// index 0 first.
    /// </summary>
    public List<string> m_nguiFontList;
    public List<string> m_langNameList;

    protected List<LocalizeFont> m_localizeFonts = new List<LocalizeFont>();
    protected static LocalizeMgr m_instance;
    protected UIFont m_curNguiFont;

	/// <summary>
	/// Instantiating the prefab in SharedInstance runs Awake, which already calls Init, so this
	/// flag makes the second Init call return early.
	/// </summary>
	private bool m_isInit = false;
	
	void Awake()
	{
		m_instance = this;
		Init();
	}

	public static LocalizeMgr SharedInstance
	{
		get 
		{
			if(m_instance == null)
			{
				GameObject localizedMgr = Instantiate(Resources.Load("Prefabs/LocalizeMgr")) as GameObject;
				m_instance = localizedMgr.GetComponent<LocalizeMgr>();
				m_instance.Init();
			}
			return m_instance;
		}
	}

	public void Init()
	{
		if (m_isInit)
		{
			return;
		}

        GameObject fontObj = ResourceCache.Load<GameObject>(m_nguiFontList[0]);
        m_curNguiFont = fontObj.GetComponent<UIFont>();
        m_isInit = true;
        if (ObscuredPrefs.HasKey("language"))
        {
			
            if (ObscuredPrefs.GetString("language") == "LANG_SYS")
            {
                ChangeLanguage(GameUtils.GetSystemLanguage());
            }
            else
            {
                ChangeLanguage(ObscuredPrefs.GetString("language"));
            }

        }
        else
        {
            ChangeLanguage(GameUtils.GetSystemLanguage());
        }
    }

    public UIFont CURRENT_LANG_NGUI_FONT
    {
        get { return m_curNguiFont; }
    }

    public void Add(LocalizeFont lf)
    {
        m_localizeFonts.Add(lf);
    }

    public void Remove(LocalizeFont lf)
    {
        m_localizeFonts.Remove(lf);
    }

    public static void AddLocalizeFont(LocalizeFont lf)
    {
        SharedInstance.Add(lf);
    }

    /// <summary>
    /// Uses the field rather than SharedInstance, so removing a font never creates a new manager.
    /// </summary>
    public static void RemoveLocalizeFont(LocalizeFont lf)
    {
        if (m_instance != null)
        {
            m_instance.Remove(lf);
        }
    }

    public void ChangeLanguage(string lang)
    {
        Localization.language = lang;
        // A language missing from m_langNameList gives IndexOf -1, and the list indexer throws on
        // that.
        GameObject fontObj = ResourceCache.Load<GameObject>(m_nguiFontList[m_langNameList.IndexOf(lang)]);
        m_curNguiFont = fontObj.GetComponent<UIFont>();

        foreach(LocalizeFont lf in m_localizeFonts)
        {            
            lf.SetNguiFont(CURRENT_LANG_NGUI_FONT);
        }
    }

    /// <summary>
    /// Only stores the choice for Init to read; it does not change the current language.
    /// </summary>
    public void SetSavedLanguage(string lang)
    {
        ObscuredPrefs.SetString("language", lang);
        ObscuredPrefs.Save();
    }

    [ContextMenu("Refresh All Font")]
    public void RefreshAllFont()
    {
        GameObject fontObj = ResourceCache.Load<GameObject>(m_nguiFontList[0]);
        UIRoot.Broadcast("SetNguiFont", fontObj.GetComponent<UIFont>());
    }

    public bool IsEastAsiaLanguage
    {
        get
        {
            string language = Localization.language;
            // PRC and ROC count as Chinese, and adding JP and KR gives East Asian.
            return language == "PRC" || language == "ROC" || language == "JP" || language == "KR";
        }
    }

    public bool IsChinese
    {
        get
        {
            string language = Localization.language;
            return language == "PRC" || language == "ROC";
        }
    }

    public bool IsSChinese
    {
        get
        {
            string language = Localization.language;
            return language == "PRC";
        }
    }

    public bool IsHongKong
    {
        get
        {
            string language = Localization.language;
            return language == "ROC";
        }
    }

    public bool IsJapnese
    {
        get
        {
            string language = Localization.language;
            return language == "JP";
        }
    }
}
