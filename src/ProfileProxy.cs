/*
 * Holds the player's profile record (ProfileVO) and applies changes to its coins, gems, research
 * points, timers, purchase records and doctor-training items, announcing changes through PureMVC
 * notifications. LoadSaveData must run before any member that reads PROFILE_VO, and SetData must
 * run before GetTimeCost. AddGem and ReduceGem keep m_safetyBelt equal to the gem count times a
 * fixed factor, so AddGem can detect a gem value that changed without going through them.
 * UpdateTime advances the profile clock m_time and disables saving while the device clock is more
 * than ten minutes behind it; InAutoHarvestMode and AddSleepTime read that clock. Other proxies
 * are fetched from the facade by name for achievements, remote config, saving, name filtering and
 * gift packs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

//保存玩家的全局数据，不包括关卡以及UI相关的数据
public class ProfileProxy : Proxy
{
    /// <summary>
    /// Same string the constructor passes to the base Proxy, so the facade can look this proxy up
    /// by name.
    /// </summary>
    public new const string NAME = "proxy_profile";
	/// <summary>
	/// Null until LoadSaveData runs; it is the same object held by the save data passed in, so
	/// edits here reach that save data.
	/// </summary>
	protected ProfileVO m_profileVO; //玩家数据

	/// <summary>
	/// Set by UpdateTime when the device clock is found behind the stored clock, and cleared once
	/// it catches up; it makes the lock message and unlock message fire once per episode.
	/// </summary>
	protected bool m_timeHackAlert = false; //时间回退标志位

    /// <summary>
    /// Maps a count of 30-minute blocks to its diamond price; filled by SetData and read by
    /// GetTimeCost.
    /// </summary>
    protected System.Collections.Generic.Dictionary<int, int> m_timeCost = null; //医生加速花费钻石数
    /// <summary>
    /// Fallback price for any block count missing from m_timeCost; at least 1 after SetData.
    /// </summary>
    protected int m_maxTimeCost = 0;

    private bool m_isSettingCheater = false;

    /// <summary>
    /// Registers under "proxy_profile", the same value as NAME.
    /// </summary>
    public  ProfileProxy() : base("proxy_profile")
	{
	}

	/// <summary>
	/// Rebuilds the price table from scratch; an entry with a repeated m_count overwrites the
	/// earlier one, and m_maxTimeCost ends as the largest cost seen, or 1 for an empty list.
	/// </summary>
	public void SetData(List<TimeCostVO> timeCost)
    {
        // Starting at 1 means an empty or all-zero table still gives GetTimeCost a fallback of 1.
        m_maxTimeCost = 1;
        m_timeCost = new Dictionary<int, int>();
        timeCost.ForEach(delegate (TimeCostVO cost)
        {
            m_timeCost[cost.m_count] = cost.m_cost;
            if (m_maxTimeCost < cost.m_cost) m_maxTimeCost = cost.m_cost;
        });
    }

    //从保存数据中读取游戏数据
    public void LoadSaveData(AllSaveData saveData)
    {
        // A missing profile is created and stored back into saveData, so both saveData and this
        // proxy hold the same instance.
        if (saveData.m_profileVO == null)
            saveData.m_profileVO = new ProfileVO();

        m_profileVO = saveData.m_profileVO;
        // The device identifier is overwritten on every load, so a save moved to another device
        // takes that device's identifier.
        m_profileVO.m_deviceID = SystemInfo.deviceUniqueIdentifier;
    }

    //获取玩乐赚钻
    public void InitOfferWall()
    {
        // Hooks the offer-wall manager so each reward it reports is delivered through
        // onFetchFreeCan.
        OfferWallMgr.Instance.FETCH_CAN_CALLBACK = onFetchFreeCan;
    }

    //玩乐赚钻回调
    protected void onFetchFreeCan(int count)
    {
        // Uses reward type 3 and the same "07-02" notification as PurchaseDone, so these rewards
        // go through the same delivery path as purchases.
        RewardVO reward = new RewardVO(3, count, null);
        SendNotification("07-02", new RewardVO[] { reward });
    }

    /// <summary>
    /// Returns null if LoadSaveData has not been called; most members below dereference it without
    /// a check.
    /// </summary>
    public ProfileVO PROFILE_VO  { get { return m_profileVO; } }

    /// <summary>
    /// Prices time by rounding up to whole 30-minute blocks; e.g. 2700 seconds gives 1.5, rounded
    /// up to 2, so the cost stored under key 2 is returned. Requires SetData first, or m_timeCost
    /// is null.
    /// </summary>
    public int GetTimeCost(float second)
    {
        int index = Mathf.CeilToInt(second / 1800f);
        if (m_timeCost.ContainsKey(index))
        {
            return m_timeCost[index];
        }

        // Reached for 0 or negative seconds (index 0) and for block counts beyond the table,
        // unless those keys were supplied.
        return m_maxTimeCost;
    }

    /// <summary>
    /// Negative amounts spend coins, positive ones earn them; the balance is clamped at 0 after the
    /// change.
    /// </summary>
    public void UpdateCoin(float coinNum)
    {
        PROFILE_VO.m_coin += coinNum;
        if(coinNum > 0)
        {
            // Only gains count toward lifetime income and achievement 13, with the amount
            // truncated to int for the achievement.
            PROFILE_VO.m_allIncome += coinNum;
            (Facade.RetrieveProxy("proxy_achievement") as AchievementProxy).ProcessAchievement(13, (int)coinNum);
        }
        // Clamping after adding means a spend larger than the balance empties it rather than
        // failing.
        if (PROFILE_VO.m_coin < 0)
        {
            PROFILE_VO.m_coin = 0;
        }
        SendNotification("10-01");
    }

    /// <summary>
    /// No lower bound is applied here, so a negative argument can take research points below zero.
    /// </summary>
    public void UpdateButter(float researchPoint)
    {
        PROFILE_VO.m_researchPoint += researchPoint;
        SendNotification("10-02");
    }

    /// <summary>
    /// Adds gems after two screens: large single grants are reported or refused, and the stored gem
    /// count is checked against m_safetyBelt before the new amount is added.
    /// </summary>
    public void AddGem(float gem, string tag = "")
    {
        // Zero and negative amounts are ignored; removing gems goes through ReduceGem.
        if (gem <= 0) return;

        // Grants below 500 skip the remote-config lookup and both events.
        if (gem >= 500)
        {
            var remoteConfig = GameFacade.Instance.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
            // The refusal limit comes from remote config key "BiggestAddGemNumber", 12000 when
            // unset; at or above it the grant is reported as "CheatAddGem" and nothing is added.
            if(gem >= remoteConfig.GetNumParam1("BiggestAddGemNumber", (float)12000))
            {
                //疑似钻石作弊
                EventsInfo evt = new EventsInfo("CheatAddGem", gem.ToString(), (int)gem);
                evt.m_param["Tag"] = tag;

                SendNotification("17-01", evt);
                return;
            }
            else
            {
                // Grants from 500 up to just below the limit are reported as "BigGemEvent" and
                // still added.
                EventsInfo evt = new EventsInfo("BigGemEvent", gem.ToString(), (int)gem);
                evt.m_param["Tag"] = tag;

                SendNotification("17-01", evt);
            }
          
        }

        //验算钻石数量的合理性
        if (PROFILE_VO.m_gem > PROFILE_VO.m_safetyBelt / 1.375642f + 1)
        {
            // Reached when m_gem exceeds m_safetyBelt / 1.375642 + 1. E.g. after AddGem leaves 100
            // gems, m_safetyBelt is 137.5642 and the limit is 101; if m_gem was raised to 200
            // without updating m_safetyBelt, 200 > 101 and this branch runs.
            PROFILE_VO.m_gem = Mathf.CeilToInt(PROFILE_VO.m_safetyBelt);
            SetAsCheater("WrongSafetyBelt");
        }
        PROFILE_VO.m_gem += gem;

        //更新钻石安全信息
        PROFILE_VO.m_safetyBelt = PROFILE_VO.m_gem * 1.375642f;

        // Recomputing m_safetyBelt right after the addition keeps the next AddGem check from
        // firing on this grant.
        SendNotification("10-01");


        //疑似时间回档验证
        if (GameChannelMgr.SharedInstance.AllowContinueIAPCheatTest)
        {

            // Counts grants of 430 or more that follow another such grant within 30 seconds while
            // the last upload time in m_uploadSaverTime falls on today; the fifth such grant in a
            // row resets the counter and calls SetAsCheater.
            DateTime ts0 = PROFILE_VO.m_lastAddGemTime;
            int c0 = PROFILE_VO.m_lastAddGemCount;

            DateTime ts1 = System.DateTime.Now;
            int c1 = (int)gem;

            // Both the previous and the current grant must be at least 430; the current amount is
            // truncated to int first.
            if (c0 >= 430 && c1 >= 430)
            {
                // Uses the local clock; a previous time far in the past or the future gives a gap
                // outside 0 to 30 seconds except when the clock went back by 30 seconds or less.
                if ((ts1 - ts0).TotalSeconds <= 30)
                {
                    // Needs a non-empty upload list whose last entry is dated today; a null or
                    // empty list resets the counter instead.
                    if (PROFILE_VO.m_uploadSaverTime != null
                        && PROFILE_VO.m_uploadSaverTime.Count > 0
                        && PROFILE_VO.m_uploadSaverTime[PROFILE_VO.m_uploadSaverTime.Count - 1].Date == System.DateTime.Now.Date)
                    {
                        // E.g. five qualifying grants in a row take the counter 1 through 5, and
                        // the fifth call to SetAsCheater happens with the counter set back to 0.
                        PROFILE_VO.m_warningAddGemTimes += 1;
                        if (PROFILE_VO.m_warningAddGemTimes >= 5)
                        {
                            PROFILE_VO.m_warningAddGemTimes = 0;
                            SetAsCheater("SMS_RepeatedlyPurchase");
                        }
                    }
                    else
                    {
                        PROFILE_VO.m_warningAddGemTimes = 0;
                    }
                }
                else
                {
                    PROFILE_VO.m_warningAddGemTimes = 0;
                }
            }
            else
            {
                PROFILE_VO.m_warningAddGemTimes = 0;
            }


            // Recorded after the checks so the next call compares against this grant.
            PROFILE_VO.m_lastAddGemTime = ts1;
            PROFILE_VO.m_lastAddGemCount = c1;

        }
        else
        {
            // With the check turned off, the count is stored as 0, so the first grant after it is
            // turned on cannot satisfy the 430 condition.
            PROFILE_VO.m_lastAddGemTime = System.DateTime.Now;
            PROFILE_VO.m_lastAddGemCount = 0;
            PROFILE_VO.m_warningAddGemTimes = 0;
        }


    }

    /// <summary>
    /// Zero and negative amounts are ignored; the balance is clamped at 0.
    /// </summary>
    public void ReduceGem(float gem)
    {
		if (gem <= 0) return;

        PROFILE_VO.m_gem -= gem;
        if (PROFILE_VO.m_gem < 0)
        {
            PROFILE_VO.m_gem = 0;
        }

        // Keeps m_safetyBelt in step with m_gem so AddGem's consistency check passes after a
        // spend.
        PROFILE_VO.m_safetyBelt = PROFILE_VO.m_gem * 1.375642f;

        SendNotification("10-01");
    }

    /// <summary>
    /// Returns true when the stored login time is not today, as judged by GameUtils.IsToday, and
    /// then records now as the new login time.
    /// </summary>
    public bool RefreshLoginTime()
    {
        bool isFirst = false;
        if (!GameUtils.IsToday (m_profileVO.m_lastLoginTime))
        {
            isFirst = true;
        }
        // Stored as seconds since GameDefines.STANDARD_TIME, the same scale as m_time.
        m_profileVO.m_lastLoginTime = DateTime.Now.Subtract(GameDefines.STANDARD_TIME).TotalSeconds;
        if(isFirst)
            Debug.Log("Is today first login: " + isFirst);

        return isFirst;
    }

    //时间回档验证
    public float UpdateTime()
    {
        // Current time in seconds since GameDefines.STANDARD_TIME; compared with the stored clock
        // m_time to find elapsed time and clock rollback.
        double lastTime = DateTime.Now.Subtract(GameDefines.STANDARD_TIME).TotalSeconds;

        // Elapsed seconds since the last accepted update; negative when the device clock is behind
        // m_time. Computed before m_time changes, so it is returned and broadcast in both
        // branches.
        float offsetTime = (float)(lastTime - PROFILE_VO.m_time);
        // Tolerates the clock being up to 600 seconds behind. E.g. with m_time 10000, now 9500 is
        // accepted (m_time becomes 9500, offset -500), while now 9300 is not (offset -700).
        if (lastTime > PROFILE_VO.m_time - 60*10)
        {
            // An accepted time replaces m_time even when slightly earlier, so small rollbacks move
            // the stored clock back.
            PROFILE_VO.m_time = lastTime;

            // Ends a lock episode: re-enables saving, logs "TimeCheatUnlock" and shows a message
            // box whose button sends "01-16".
            if (m_timeHackAlert == true)
            {
                m_timeHackAlert = false;
                SendNotification("01-21");

                SaveDataProxy saveProxy = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;
                saveProxy.SAVE_DISABLE = false;
                SendNotification("17-01", new EventsInfo("TimeCheatUnlock", ""));

                SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("text_624"), delegate(){SendNotification("01-16");}));
            }
        } else {
            // m_time is left unchanged here, so each later call keeps comparing against the last
            // accepted time until the device clock passes it less 600 seconds.
            SaveDataProxy saveProxy = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;
            saveProxy.SAVE_DISABLE = true;

            // The last accepted time as a date string, inserted into the localized warning.
            string currTime = GameDefines.STANDARD_TIME.AddSeconds(PROFILE_VO.m_time).ToString();

            // Warns and logs "TimeCheatLock" only on the first call of an episode; saving is
            // disabled on every call.
            if (!m_timeHackAlert)
            {
                SendNotification("11-88", null, string.Format(Localization.Get("text_302"), currTime));

                m_timeHackAlert = true;
                SendNotification("17-01", new EventsInfo("TimeCheatLock", ""));

            }
        }

        // Sent on every call, accepted or not, carrying the same value that is returned.
        SendNotification("01-06", offsetTime);

        return offsetTime;
    }
    
    //增加可使用医生数量
    public void UpdateDoctorLimitation(int incCnt)
    {
        // No bounds check; a negative increment lowers the limit.
        m_profileVO.m_maxDoctor += incCnt;
        SendNotification("10-07");
    }

    /// <summary>
    /// Ignores null or empty names and names equal to the current one; others pass through
    /// NameProxy.FilterString before being stored. The equality test uses the unfiltered input.
    /// </summary>
    public void RenameHospital(string newname)
    {
        Debug.Log(newname);
        if (!string.IsNullOrEmpty(newname) && !newname.Equals(PROFILE_VO.m_hospitalName))
        {
            newname = (Facade.RetrieveProxy("proxy_name") as NameProxy).FilterString(newname);
            PROFILE_VO.m_hospitalName = newname;
        }
    }

    /// <summary>
    /// An empty name is replaced by the localized "text_241" and stored in the profile, so later
    /// calls return it without this branch.
    /// </summary>
    public string GetHospitalName()
    {
        if (String.IsNullOrEmpty(PROFILE_VO.m_hospitalName))
        {
            Debug.Log("null hospital name");
            PROFILE_VO.m_hospitalName = Localization.Get("text_241");
        }
        return PROFILE_VO.m_hospitalName;
    }

    /// <summary>
    /// Returns 0 when the price is affordable, 1 when coins (unit 0) fall short, 2 when gems (unit
    /// 1) fall short; any other unit returns 0.
    /// </summary>
    public int IsMoneyInsufficient(Price price)
	{
		if (price._unit == 0) 
		{
            //屏蔽SG特殊作弊方式，1、金币利润大于1e9，2、游戏时间大于10小时，3、金币数量等于0
            if (PROFILE_VO.m_coin >= 2.1e9)
            {
                // With 2.1e9 or more coins, the balance is wiped and 1 returned unless lifetime
                // income is at least the balance plus 1e9 and game time reaches 36000 seconds.
                // E.g. 2.2e9 coins with 3e9 income but 20000 seconds of play is wiped.
                if (PROFILE_VO.m_allIncome < PROFILE_VO.m_coin + 1e9 || PROFILE_VO.m_gameTime < (3600 * 10))
                {
                    PROFILE_VO.m_coin = 0;
                    return 1;
                }
            }
            if (PROFILE_VO.m_coin < (float)price._value)
			{
				return 1;
			}
		} else if (price._unit == 1) {
            // Gems are read through getGemNum() rather than m_gem directly.
            if (PROFILE_VO.getGemNum() < (float)price._value)
            {
                return 2;
            }
        }
		// Also returned for a price whose unit is neither 0 nor 1.
		return 0;
	}
	
	/// <summary>
	/// Deducts a price whose affordability is not checked here; a negative price is ignored, while
	/// zero still sends the notification and refreshes gift packs.
	/// </summary>
	public void SpendMoney(Price price)
	{
        // Coin spends clamp at 0, so a cost above the balance empties it.
        if ((float)price._value < 0)
        {
            return;
        }

        if (price._unit == 0)
		{
			PROFILE_VO.m_coin -= (float)price._value;
			if (PROFILE_VO.m_coin < 0)
			{
				PROFILE_VO.m_coin = 0;
			}
		}
        else if (price._unit == PriceType.DIAMOND)
        {
            // ReduceGem also sends "10-01", so a diamond spend sends it twice. m_useGemCount grows
            // by the full price even if the balance was smaller.
            ReduceGem((float)price._value);
            PROFILE_VO.m_useGemCount += (float)price._value;
        }
        // Every spend of coins or diamonds refreshes gift-pack data afterwards.
        SendNotification("10-01");

        (Facade.RetrieveProxy("proxy_gift_pack") as GiftPackProxy).RefreshGiftPack();

    }
	
	public bool InAutoHarvestMode(double offsetTime = 0)
	{
        // True while the stored end time is at or after m_time plus offsetTime; it reads the clock
        // as last set by UpdateTime, not the current time.
        return PROFILE_VO.m_autoHavestTime >= PROFILE_VO.m_time + offsetTime;
    }

	public void StartAutoHarvest(float time)
	{
        // End time in seconds since GameDefines.STANDARD_TIME, the same scale as m_time, taken
        // from the device clock at the moment of the call.
        PROFILE_VO.m_autoHavestTime = (float)((DateTime.Now.AddSeconds(time) - GameDefines.STANDARD_TIME).TotalMilliseconds / 1000);
    }
	
	public void ClearAutoHarvest()
	{
        // Zero makes InAutoHarvestMode false whenever m_time plus the offset is positive.
        PROFILE_VO.m_autoHavestTime = 0;
    }

	/// <summary>
	/// Any non-empty avatar string counts as created.
	/// </summary>
	public bool HasCreatedAvatar()
	{
		return !String.IsNullOrEmpty(PROFILE_VO.m_avatarDoctor);
	}

    /// <summary>
    /// Only items of type 0 are handled; they grant m_paramInt as a reward of type 3, count toward
    /// m_purchaseGemCount, trigger mission 15, refresh gift packs and log an "AddGem" event. Other
    /// types do nothing here.
    /// </summary>
    public void PurchaseDone(IapItemVO item)
    {
        if( item.m_type == 0)
        {
            RewardVO[] rewards = new RewardVO[1];
            rewards[0] = new RewardVO();

            rewards[0].m_rewardType = 3;
            rewards[0].m_count = item.m_paramInt;

            //发放奖励
            SendNotification("07-02", rewards, "Purchase");
            m_profileVO.m_purchaseGemCount += rewards[0].m_count;

            //玩家充值任务判定
            SendNotification("22-01", new MissionTriggerVO(15, item.m_paramInt));

            //刷新礼包数据
            (Facade.RetrieveProxy("proxy_gift_pack") as GiftPackProxy).RefreshGiftPack();

            SendNotification("17-01", new EventsInfo("AddGem",item.m_paramInt.ToString(),item.m_paramInt));
        }
    }

	/// <summary>
	/// Adjusts by a signed amount and clamps the result at 0 before notifying.
	/// </summary>
	public void AddPayDesire(int desire)
    {
		PROFILE_VO.m_payDesire += desire;
		if( PROFILE_VO.m_payDesire<0 )
            PROFILE_VO.m_payDesire = 0;
		SendNotification("15-03");
	}

	/// <summary>
	/// Records a purchase transaction id once; returns false for an id already recorded, so callers
	/// can tell a repeated receipt from a new one. The list is created on first use.
	/// </summary>
	public bool AddTransactionId(string transactionId)
	{
		if (PROFILE_VO.m_iapTransactionIds == null)
		{
			PROFILE_VO.m_iapTransactionIds = new List<string>();
		}
		if (PROFILE_VO.m_iapTransactionIds.Contains(transactionId))
		{
			return false;
		}
		PROFILE_VO.m_iapTransactionIds.Add(transactionId);
		return true;
	}

    /// <summary>
    /// A last sleep dated before today allows sleep; otherwise today's accumulated duration must be
    /// under 172800 seconds (48 hours).
    /// </summary>
    public bool CanSleep()
    {
        // m_lastSleepTime is seconds since GameDefines.STANDARD_TIME, converted to a calendar date
        // for comparison with today.
        DateTime a = GameDefines.STANDARD_TIME.AddSeconds(PROFILE_VO.m_lastSleepTime).Date;
        DateTime b = System.DateTime.Now.Date;
        if (a != b){
            return true;
        }

        return PROFILE_VO.m_todaySleepDuration < 172800;
    }

    /// <summary>
    /// Starts a new day's total when the last sleep was on another date, then adds the duration.
    /// </summary>
    public void AddSleepTime(double duration)
    {
        DateTime a = GameDefines.STANDARD_TIME.AddSeconds(PROFILE_VO.m_lastSleepTime).Date;
        DateTime b = System.DateTime.Now.Date;
        if (a != b)
        {
            PROFILE_VO.m_todaySleepDuration = 0;
        }

        PROFILE_VO.m_todaySleepDuration += duration;
        // The sleep timestamp comes from the profile clock m_time kept by UpdateTime, not the
        // device clock.
        PROFILE_VO.m_lastSleepTime = PROFILE_VO.m_time;
    }

    /// <summary>
    /// Reads the flag stored in the profile.
    /// </summary>
    public bool IsCheater()
    {
        return PROFILE_VO.m_iAmCheater;
    }

    /// <summary>
    /// Writes the reason to the Unity log as a warning.
    /// </summary>
    public void SetAsCheater(string reason)
    {
        Debug.LogWarning("Set as cheater! " + reason);
    }

    //获取图书数量
    public int GetBookNumById(string _id)
    {
        // Maps an item id to the matching counter in the profile; unknown ids give 0.
        switch (_id)
        {
            case "30101":
                return m_profileVO.m_popularBookSmall;
            case "30102":
                return m_profileVO.m_popularBookMid;
            case "30103":
                return m_profileVO.m_popularBookBig;
            case "30111":
                return m_profileVO.m_intellectBookSmall;
            case "30112":
                return m_profileVO.m_intellectBookMid;
            case "30113":
                return m_profileVO.m_intellectBookBig;
            case "30121":
                return m_profileVO.m_strengthBookSmall;
            case "30122":
                return m_profileVO.m_strengthBookMid;
            case "30123":
                return m_profileVO.m_strengthBookBig;
            case "30201":
                return m_profileVO.m_popularFruit;
            case "30211":
                return m_profileVO.m_intellectFruit;
            case "30221":
                return m_profileVO.m_strengthFruit;
            case "30301":
                return m_profileVO.m_popularMooncake;
            case "30311":
                return m_profileVO.m_intellectMooncake;
            case "30321":
                return m_profileVO.m_strengthMooncake;
            case "30401":
                return m_profileVO.m_popularChristmas;
            case "30411":
                return m_profileVO.m_intellectChristmas;
            case "30421":
                return m_profileVO.m_strengthChristmas;
            case "30422":
                return m_profileVO.m_popularChocolate;
            default:
                return 0;
        }
    }

    //使用图书
    public void useBookById(string _id, DoctorVO _doctorVO)
    {
        // Logged for every id, including ids that match no case.
        SendNotification("17-01", new EventsInfo("EnhanceDoctorEXP", _id));
        // Each case adds experience to one stat and removes one of that item from the profile;
        // counts are not checked, so a count of 0 becomes -1.
        switch (_id)
        {
            //人气经验类型
            case "30101":
                _doctorVO.m_popularExp += 25;
                m_profileVO.m_popularBookSmall -= 1;
                // At 100 or more, experience resets to 0 and any excess is dropped: a big book
                // adds 75, so a second one reaches 150 and the extra 50 is lost. Small books take
                // four uses and mid books two.
                if (_doctorVO.m_popularExp >= 100)
                {
                    _doctorVO.m_popularExp = 0;
                    // Random.Range with int bounds excludes the upper bound, so this adds 1 to 5.
                    _doctorVO.m_popularAdd += UnityEngine.Random.Range(1, 6);
                    // Caps the bonus at 15% of the stat's base value, truncated. E.g. base 200
                    // gives cap 30, and 28 plus 5 becomes 30. The event also fires when the bonus
                    // was already at the cap.
                    if (_doctorVO.m_popularAdd > (int)(_doctorVO.m_popularSlationary * 0.15))
                    {
                        _doctorVO.m_popularAdd = (int)(_doctorVO.m_popularSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;
            case "30102":
                _doctorVO.m_popularExp += 50;
                m_profileVO.m_popularBookMid -= 1;
                if (_doctorVO.m_popularExp >= 100)
                {
                    _doctorVO.m_popularExp = 0;
                    _doctorVO.m_popularAdd += UnityEngine.Random.Range(1, 6);
                    if (_doctorVO.m_popularAdd > (int)(_doctorVO.m_popularSlationary * 0.15))
                    {
                        _doctorVO.m_popularAdd = (int)(_doctorVO.m_popularSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;
            case "30103":
                _doctorVO.m_popularExp += 75;
                m_profileVO.m_popularBookBig -= 1;
                if (_doctorVO.m_popularExp >= 100)
                {
                    _doctorVO.m_popularExp = 0;
                    _doctorVO.m_popularAdd += UnityEngine.Random.Range(1, 6);
                    if (_doctorVO.m_popularAdd > (int)(_doctorVO.m_popularSlationary * 0.15))
                    {
                        _doctorVO.m_popularAdd = (int)(_doctorVO.m_popularSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;

            //智力
            case "30111":
                _doctorVO.m_intellectExp += 25;
                m_profileVO.m_intellectBookSmall -= 1;
                if (_doctorVO.m_intellectExp >= 100)
                {
                    _doctorVO.m_intellectExp = 0;
                    _doctorVO.m_intellectAdd += UnityEngine.Random.Range(1, 6);
                    if (_doctorVO.m_intellectAdd > (int)(_doctorVO.m_intellectSlationary * 0.15))
                    {
                        _doctorVO.m_intellectAdd = (int)(_doctorVO.m_intellectSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;
            case "30112":
                _doctorVO.m_intellectExp += 50;
                m_profileVO.m_intellectBookMid -= 1;
                if (_doctorVO.m_intellectExp >= 100)
                {
                    _doctorVO.m_intellectExp = 0;
                    _doctorVO.m_intellectAdd += UnityEngine.Random.Range(1, 6);
                    if (_doctorVO.m_intellectAdd > (int)(_doctorVO.m_intellectSlationary * 0.15))
                    {
                        _doctorVO.m_intellectAdd = (int)(_doctorVO.m_intellectSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;
            case "30113":
                _doctorVO.m_intellectExp += 75;
                m_profileVO.m_intellectBookBig -= 1;
                if (_doctorVO.m_intellectExp >= 100)
                {
                    _doctorVO.m_intellectExp = 0;
                    _doctorVO.m_intellectAdd += UnityEngine.Random.Range(1, 6);
                    if (_doctorVO.m_intellectAdd > (int)(_doctorVO.m_intellectSlationary * 0.15))
                    {
                        _doctorVO.m_intellectAdd = (int)(_doctorVO.m_intellectSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;

            //力量                
            case "30121":
                _doctorVO.m_strengthExp += 25;
                m_profileVO.m_strengthBookSmall -= 1;
                if (_doctorVO.m_strengthExp >= 100)
                {
                    _doctorVO.m_strengthExp = 0;
                    _doctorVO.m_strengthAdd += UnityEngine.Random.Range(1, 6);
                    if (_doctorVO.m_strengthAdd > (int)(_doctorVO.m_strengthSlationary * 0.15))
                    {
                        _doctorVO.m_strengthAdd = (int)(_doctorVO.m_strengthSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;
            case "30122":
                _doctorVO.m_strengthExp += 50;
                m_profileVO.m_strengthBookMid -= 1;
                if (_doctorVO.m_strengthExp >= 100)
                {
                    _doctorVO.m_strengthExp = 0;
                    _doctorVO.m_strengthAdd += UnityEngine.Random.Range(1, 6);
                    if (_doctorVO.m_strengthAdd > (int)(_doctorVO.m_strengthSlationary * 0.15))
                    {
                        _doctorVO.m_strengthAdd = (int)(_doctorVO.m_strengthSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;
            case "30123":
                _doctorVO.m_strengthExp += 75;
                m_profileVO.m_strengthBookBig -= 1;
                if (_doctorVO.m_strengthExp >= 100)
                {
                    _doctorVO.m_strengthExp = 0;
                    _doctorVO.m_strengthAdd += UnityEngine.Random.Range(1, 6);
                    if (_doctorVO.m_strengthAdd > (int)(_doctorVO.m_strengthSlationary * 0.15))
                    {
                        _doctorVO.m_strengthAdd = (int)(_doctorVO.m_strengthSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;
            //人气
            case "30201":
                // Adding 101 guarantees the level-up on every use, whatever experience was stored.
                _doctorVO.m_popularExp += 101;
                m_profileVO.m_popularFruit -= 1;
                if (_doctorVO.m_popularExp >= 100)
                {
                    _doctorVO.m_popularExp = 0;
                    _doctorVO.m_popularAdd += UnityEngine.Random.Range(1, 6);
                    if (_doctorVO.m_popularAdd > (int)(_doctorVO.m_popularSlationary * 0.15))
                    {
                        _doctorVO.m_popularAdd = (int)(_doctorVO.m_popularSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;
            case "30211":
                _doctorVO.m_intellectExp += 101;
                m_profileVO.m_intellectFruit -= 1;
                if (_doctorVO.m_intellectExp >= 100)
                {
                    _doctorVO.m_intellectExp = 0;
                    _doctorVO.m_intellectAdd += UnityEngine.Random.Range(1, 6);
                    if (_doctorVO.m_intellectAdd > (int)(_doctorVO.m_intellectSlationary * 0.15))
                    {
                        _doctorVO.m_intellectAdd = (int)(_doctorVO.m_intellectSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;
            case "30221":
                _doctorVO.m_strengthExp += 101;
                m_profileVO.m_strengthFruit -= 1;
                if (_doctorVO.m_strengthExp >= 100)
                {
                    _doctorVO.m_strengthExp = 0;
                    _doctorVO.m_strengthAdd += UnityEngine.Random.Range(1, 6);
                    if (_doctorVO.m_strengthAdd > (int)(_doctorVO.m_strengthSlationary * 0.15))
                    {
                        _doctorVO.m_strengthAdd = (int)(_doctorVO.m_strengthSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;

            //中秋月饼
            case "30301":
                _doctorVO.m_popularExp += 101;
                m_profileVO.m_popularMooncake -= 1;
                if (_doctorVO.m_popularExp >= 100)
                {
                    _doctorVO.m_popularExp = 0;
                    // Range(2, 7) adds 2 to 6, one more at each end than the books and fruits.
                    _doctorVO.m_popularAdd += UnityEngine.Random.Range(2, 7);
                    if (_doctorVO.m_popularAdd > (int)(_doctorVO.m_popularSlationary * 0.15))
                    {
                        _doctorVO.m_popularAdd = (int)(_doctorVO.m_popularSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;

            case "30311":
                _doctorVO.m_intellectExp += 101;
                m_profileVO.m_intellectMooncake -= 1;
                if (_doctorVO.m_intellectExp >= 100)
                {
                    _doctorVO.m_intellectExp = 0;
                    _doctorVO.m_intellectAdd += UnityEngine.Random.Range(2, 7);
                    if (_doctorVO.m_intellectAdd > (int)(_doctorVO.m_intellectSlationary * 0.15))
                    {
                        _doctorVO.m_intellectAdd = (int)(_doctorVO.m_intellectSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;

            case "30321":
                _doctorVO.m_strengthExp += 101;
                m_profileVO.m_strengthMooncake -= 1;
                if (_doctorVO.m_strengthExp >= 100)
                {
                    _doctorVO.m_strengthExp = 0;
                    _doctorVO.m_strengthAdd += UnityEngine.Random.Range(2, 7);
                    if (_doctorVO.m_strengthAdd > (int)(_doctorVO.m_strengthSlationary * 0.15))
                    {
                        _doctorVO.m_strengthAdd = (int)(_doctorVO.m_strengthSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;

            case "30401":
                _doctorVO.m_popularExp += 101;
                m_profileVO.m_popularChristmas -= 1;
                if (_doctorVO.m_popularExp >= 100)
                {
                    _doctorVO.m_popularExp = 0;
                    _doctorVO.m_popularAdd += UnityEngine.Random.Range(2, 7);
                    if (_doctorVO.m_popularAdd > (int)(_doctorVO.m_popularSlationary * 0.15))
                    {
                        _doctorVO.m_popularAdd = (int)(_doctorVO.m_popularSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;

            case "30411":
                _doctorVO.m_intellectExp += 101;
                m_profileVO.m_intellectChristmas -= 1;
                if (_doctorVO.m_intellectExp >= 100)
                {
                    _doctorVO.m_intellectExp = 0;
                    _doctorVO.m_intellectAdd += UnityEngine.Random.Range(2, 7);
                    if (_doctorVO.m_intellectAdd > (int)(_doctorVO.m_intellectSlationary * 0.15))
                    {
                        _doctorVO.m_intellectAdd = (int)(_doctorVO.m_intellectSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;

            case "30421":
                _doctorVO.m_strengthExp += 101;
                m_profileVO.m_strengthChristmas -= 1;
                if (_doctorVO.m_strengthExp >= 100)
                {
                    _doctorVO.m_strengthExp = 0;
                    _doctorVO.m_strengthAdd += UnityEngine.Random.Range(2, 7);
                    if (_doctorVO.m_strengthAdd > (int)(_doctorVO.m_strengthSlationary * 0.15))
                    {
                        _doctorVO.m_strengthAdd = (int)(_doctorVO.m_strengthSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;

            case "30422":
                _doctorVO.m_popularExp += 101;
                m_profileVO.m_popularChocolate -= 1;
                if (_doctorVO.m_popularExp >= 100)
                {
                    _doctorVO.m_popularExp = 0;
                    // A fixed bonus of 3 with no random roll, still subject to the 15% cap.
                    _doctorVO.m_popularAdd += 3;
                    if (_doctorVO.m_popularAdd > (int)(_doctorVO.m_popularSlationary * 0.15))
                    {
                        _doctorVO.m_popularAdd = (int)(_doctorVO.m_popularSlationary * 0.15);
                        SendNotification("17-01", new EventsInfo("DoctorLimitUpgrade", _id));
                    }
                }
                break;
            // Ids that match no case change nothing, though the event above was already sent.
            default:
                break;
        }
    }

}
