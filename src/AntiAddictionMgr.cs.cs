/// <summary>
/// Enforces daily play-time and purchase limits based on a player's verification state and age.
/// AntiAddictionTextDef holds the message strings, and AntiAddictionMgr is a lazily created
/// singleton. The manager needs a saver, a verified flag and an age, supplied by Init, InitHuaWei
/// or the certification callback, before its checks apply. Update takes elapsed seconds, adds them
/// to the stored play time and then reports through NO_PLAY_REASON whether play may go on. CanIAP
/// checks a purchase amount against per-purchase and monthly caps, and AccuIAP adds spending to the
/// monthly total.
/// </summary>
public class AntiAddictionTextDef
{
    public const string ANTI_ADDICTION_SYSTEM = "防沉迷系统";
    public const string WARN_TEXT_0 = "您处于禁用时间段登录，系统将强制下线休息，请合理安排游戏时间，注意休息。";
	public const string WARN_TEXT_1 = "您今日的游戏体验时间已用完，系统将强制下线休息，请合理安排游戏时间，注意休息。";
	public const string WARN_TEXT_2 = "未满18岁的用户，每日22时至次日8时禁用游戏。工作日每日累计游戏体验时长不超过1.5小时；法定节假日每日累计游戏体验时长不超过3小时。";
	public const string WARN_TEXT_3 = "由于您时使用游客登录模式，游戏累计时间超过1小时将强制下线休息，请合理安排游戏时间，做适当身体运动。";
	public const string WARN_TEXT_4 = "您已超过每日累计游戏体验时间，请完成实名认证，才能继续体验游戏。";
	public const string WARN_TEXT_5 = "您处于禁用时间段登录，系统将强制下线休息，请合理安排游戏时间，注意休息。";
	public const string WARN_TEXT_6 = "您已超过每日累计游戏体验时间，系统将强制下线休息，请合理安排游戏时间，注意休息。";
	public const string WARN_TEXT_7 = "您处于游客体验模式下，不能充值和付费消费，体验时长不超过1小时，15日内无法重复体验。";
	public const string WARN_TEXT_8 = "未满8岁的用户不能充值。";
	public const string WARN_TEXT_9 = "8岁以上未满16岁的用户，单次充值金额不得超过50元人民币，每月充值金额累计不得超过200元人民币，请合理消费。";
	public const string WARN_TEXT_10 = "16岁以上未满18岁的用户，单词充值金额不得超过100元人民币，每月充值金额累计不得超过400元人民币，请合理消费。";
}

public class AntiAddictionMgr
{
	/// <summary>
	/// These limits are in seconds and are compared with the saver's accumulated time, so the
	/// elapsed values passed to Update must be seconds as well.
	/// </summary>
	const float HOUR_1 = 3600f;
	const float HOUR_1_5 = 5400f;
	const float HOUR_3 = 10800f;

    /// <summary>
    /// Created on first access to Instance; the private constructor makes this the only instance.
    /// </summary>
    static AntiAddictionMgr m_instance;

	/// <summary>
	/// Stays null until Init or Refresh runs; CanIAP, AccuIAP and Update treat a null saver as no
	/// restriction.
	/// </summary>
	IAntiAddictionSaver m_saver;
	bool m_validated;
	int m_age;

	/// <summary>
	/// Holds trimmed lines of the holiday resource; isHoliday looks up year/month/day strings with
	/// a two-digit month and day.
	/// </summary>
	System.Collections.Generic.HashSet<string> m_holidaySet;

    public static AntiAddictionMgr Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new AntiAddictionMgr();
            }

            return m_instance;
        }
	}

	public bool IAP_NEED_FCM { get; set; }

	private AntiAddictionMgr()
	{
        IAP_NEED_FCM = false;
	}

    public void Init(IAntiAddictionSaver saver,bool validated,int age)
	{
        IAP_NEED_FCM = true;
        
		Refresh(saver, validated, age);

		initHolidayInfo();
    }

    /// <summary>
    /// Turns the adult flag into age 20 or 10, so IsNonage follows the flag and every minor gets
    /// the 8-to-15 purchase tier. It then seeds play time with playedSecond with the reset flag set
    /// and now's ticks, so Update's same-day check sees today.
    /// </summary>
    public void InitHuaWei(IAntiAddictionSaver saver,bool validated,bool adult,int playedSecond)
    {
        IAP_NEED_FCM = false;
        
		Refresh(saver, validated, adult?20:10);
        m_saver.UpdatePlayTime(playedSecond, true, System.DateTime.Now.Ticks);
		initHolidayInfo();
    }

    public void AuthHuaWei(System.Action callback)
    {
        System.Action authCallback = callback;
        
        // The result callback stores the certified player id, marks the saved record as authed and
        // saves it. It then points the manager at that record as a verified age-20 or age-10
        // player before calling the caller's callback.
        PELTARO.SDK.PELTAROHuaWeiSDKMgr.GetPlayerCertificationIntent((PELTARO.APIResult<PELTARO.HuaweiPlayExtraInfo> ret)=>
        {
            PELTARO.HuaweiPlayExtraInfo data = ret.data;
            
            SaveDataProxy saveProxy = GameFacade.Instance.RetrieveProxy("proxy_save_data") as SaveDataProxy;

            saveProxy.m_allSavedata.m_antiAddictionVO.m_name = "";
            saveProxy.m_allSavedata.m_antiAddictionVO.m_id = data.playerID;
            saveProxy.m_allSavedata.m_antiAddictionVO.m_authed = true;
            saveProxy.Save();

            Refresh(saveProxy.m_allSavedata.m_antiAddictionVO, true, data.isAdult ? 20 : 10);
            
            authCallback?.Invoke();
        });
    }
    
	public void Refresh(IAntiAddictionSaver saver,bool validated,int age)
	{
        m_saver = saver;
        m_validated = validated;
        m_age = age;
	}

	public bool Authed()
	{
        return m_validated;
    }

    //age<18
    public bool IsNonage()
    {
        return m_age < 18;
    }

    //是否纯中文
    public bool  CheckStringChineseUn(string text)
    {

        // An empty string returns true because the loop never runs; "abc" returns false at its
        // first character.
        char[] ch = text.ToCharArray();
        bool texts = true;

        for (int i = 0; i < ch.Length; i++)
        {
            //包括了常用汉字表和扩充表
            if (ch[i] < '\u4E00' || ch[i] > '\u9FCB')
            {
                texts = false;
                break;
            }
        }

        return texts;
    }
    
	public eAntiAddictionNoPlayReason NO_PLAY_REASON
	{
		get
		{
            // Verified adults are never blocked. Guests face only the one-hour guest limit and no
            // night rule.
            if (Authed())
			{
                if (IsNonage())
                {
                    //22点到次日8点不可登入
					if (isNight())
					{
                        return eAntiAddictionNoPlayReason.outOfTimeRange;							
					}
					// Strict comparison: on a weekday a minor with 5400 seconds may still play,
					// but 5401 is blocked.
					float timeForThisKid = isHoliday() ? HOUR_3 : HOUR_1_5;
                    if (m_saver.GetPlayTime() > timeForThisKid)
                    {
                        return eAntiAddictionNoPlayReason.noGameTime;
                    }
                }
            }
            else
            {
                if (m_saver.GetGuestPlayTime() > HOUR_1)
				{
					return eAntiAddictionNoPlayReason.noGameTime;
				}
            }

			return eAntiAddictionNoPlayReason.none;
		}
	}

	public eAntiAddictionNoIAPReason CanIAP(float newSpendCount)
	{
		if (m_saver == null)
		{
			return eAntiAddictionNoIAPReason.none;
		}
		if (Authed())
		{			
            if (IsNonage())
            {
                var now = System.DateTime.Now;
                var savedDate = m_saver.GetIAPDateTime();
				//clear
				if (now.Year != savedDate.Year || now.Month != savedDate.Month)
				{
					m_saver.UpdateIAPCount(0f, true, now.Ticks);
				}
            
                // Under 8, every purchase is refused whatever its amount.
                if (m_age < 8)
                {
                    return eAntiAddictionNoIAPReason.babyNoIap;
                }
            
                if (m_age < 16)
                {
                    if (newSpendCount > 50f)
                    {
                        return eAntiAddictionNoIAPReason.kidLimitIap;
                    }

                    // Example: with 180 already spent this month, a 30 purchase gives 210, which
                    // is over 200 and blocked even though it is under the single cap of 50.
                    if (m_saver.GetIAPCount() + newSpendCount > 200f)
                    {
						return eAntiAddictionNoIAPReason.kidLimitIap;
                    }
                }
                else
                {
                    if (newSpendCount > 100f)
                    {
						return eAntiAddictionNoIAPReason.teenLimitIap;
                    }

                    if (m_saver.GetIAPCount() + newSpendCount > 400f)
                    {
						return eAntiAddictionNoIAPReason.teenLimitIap;
                    }
                }
            }
		}
		else
		{
			return eAntiAddictionNoIAPReason.guestNoIap;
		}

		return eAntiAddictionNoIAPReason.none;
	}

	public void AccuIAP(float count)
	{
		if (m_saver == null)
		{
			return;
		}
        
        if (IsNonage())
        {
            m_saver.UpdateIAPCount(count, false, 0);
        }
	}

	//是否可以继续玩
	public bool Update(float elapsed)
	{
		if (m_saver == null)
		{
			return true;
		}            

		var now = System.DateTime.Now;

        if (this.Authed())
        {
            // A verified player's time restarts when the calendar day changes, and the reset call
            // stamps now's ticks as the new play date.
            if (now.Date != m_saver.GetPlayDateTime().Date)
            {
                m_saver.UpdatePlayTime(elapsed, true, now.Ticks);
            }
            else
            {
                m_saver.UpdatePlayTime(elapsed, false, 0);
            }                
        }
        else
        {
            // Guest time restarts only once more than 15 days have passed: from a stored day 1,
            // day 16 gives 15 and keeps adding, while day 17 resets.
            if ((now.Date - m_saver.GetGuestPlayDateTime().Date).TotalDays > 15.0)
            {
                m_saver.UpdateGuestPlayTime(elapsed, true, now.Ticks);
            }
            else
            {
                m_saver.UpdateGuestPlayTime(elapsed, false, 0);
            }
        }

		// Time is added before the check, so the call whose time crosses the limit already returns
		// false.
		return NO_PLAY_REASON == eAntiAddictionNoPlayReason.none;
	}

	void initHolidayInfo()
	{
		// Trimming each split line also drops the '\r' left by CRLF files, so the formatted date
		// lookups still match.
		var lines = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Settings/holidaysOf2020").text.Split('\n');
        for(int i = 0;i < lines.Length;i++)
        {
            lines[i] = lines[i].Trim();
        }
        m_holidaySet = new System.Collections.Generic.HashSet<string>(lines);
	}

	bool isHoliday()
	{
		var now = System.DateTime.Now;
		// Listed dates count only in the year the code checks for; in any other year, Saturday and
		// Sunday count as holidays.
		if (now.Year == 2020)
		{
			if (m_holidaySet.Contains(string.Format("{0}/{1:d2}/{2:d2}", now.Year, now.Month, now.Day)))
			{
                return true;
			}
		}
		else//以周53免费模式为例子
		{
			if (now.DayOfWeek == System.DayOfWeek.Saturday
				 || now.DayOfWeek == System.DayOfWeek.Sunday)
			{
                return true;
			}
		}

		return false;
	}

	bool isNight()
	{
		var now = System.DateTime.Now;
		
		// Night covers 22:00 through 07:59 local time, so hour 8 is allowed.
		if (now.Hour >= 22 || now.Hour < 8)
		{
			return true;
		}

		return false;
	}
}
