/*
 * Runs the startup sequence. It reads static game data and the save, loads a string table, gives
 * each proxy its static tables and then the loaded save, and finally decides how to enter the
 * game. When the channel allows the health logo, an anti-addiction check branches by channel: some
 * channels enter directly, HuaWei asks its SDK, and others check a locally stored ID. These paths
 * meet in playableJudge, which enters the game, shows a notice before entering, quits, or asks for
 * real-name auth, and auth results come back through onFCMAuthDone. Entering waits one frame in a
 * coroutine, then sends a save-upload or a startup notification.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class InitGameDataCmd : SimpleCommand
{
    /// <summary>
    /// Sent as the body of the "01-02" notification. Nothing in this class adds to the list, so it
    /// goes out empty.
    /// </summary>
    List<string> m_excaption = new List<string>();

    public override void Execute(INotification notification)
    {
        AudioMgr audioMgr = AudioMgr.SharedInstance;
        GameDataProxy gameDataProxy = Facade.RetrieveProxy("proxy_game_data") as GameDataProxy;
        SaveDataProxy saveDataProxy = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;
        LocalizationProxy localizationProxy = Facade.RetrieveProxy("proxy_localization") as LocalizationProxy;

        // Both proxies are read here, before initing calls Load on them, so Read comes before Load
        // for each of them.
        gameDataProxy.Read();
        saveDataProxy.Read();

        // StringTable.Load(null) runs only when no cached string table could be loaded.
        if (!localizationProxy.LoadCachedStringTable())
        {
            StringTable.Load(null);
        }

        initing();
    }

    protected void initing()
    {
        PrintGameInfo.SendTempEvent(new EventsInfo("GameStartInit", ""));

        // The PlayerPrefs key records the first launch, so the FirstTimeOpenGame event is sent
        // only while the key is absent.
        if (!PlayerPrefs.HasKey("FirstTimeOpenGame"))
        {
            PrintGameInfo.SendTempEvent(new EventsInfo("FirstTimeOpenGame", ""));
            PlayerPrefs.SetInt("FirstTimeOpenGame", 1);
        }

        // Proxies are fetched again by name. A name whose proxy is missing or of another type
        // gives null through the as cast, and the calls below would then throw.
        GameDataProxy gameDataProxy = Facade.RetrieveProxy("proxy_game_data") as GameDataProxy;
        SaveDataProxy saveDataProxy = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;
        SickroomProxy sickroomProxy = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;
        SickProxy sickProxy = Facade.RetrieveProxy("proxy_sick") as SickProxy;
        MapRegionProxy mapRegionProxy = Facade.RetrieveProxy("proxy_map_region") as MapRegionProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        DoctorProxy doctorProxy = Facade.RetrieveProxy("proxy_doctor") as DoctorProxy;
        NameProxy nameProxy = Facade.RetrieveProxy("proxy_name") as NameProxy;
        PatientProxy patientProxy = Facade.RetrieveProxy("proxy_patient") as PatientProxy;
        EventProxy eventProxy = Facade.RetrieveProxy("proxy_event") as EventProxy;
        NotificationProxy notificationProxy = Facade.RetrieveProxy("proxy_notification") as NotificationProxy;
        TimelineProxy timelineProxy = Facade.RetrieveProxy("proxy_timeline") as TimelineProxy;
        BridgeProxy bridgeProxy = Facade.RetrieveProxy("proxy_bridge") as BridgeProxy;
        SoundProxy soundProxy = Facade.RetrieveProxy("proxy_sound") as SoundProxy;
        DailyBonusProxy dailyBonusProxy = Facade.RetrieveProxy("proxy_daily_bouns") as DailyBonusProxy;

        LeaderboardProxy leaderboardProxy = Facade.RetrieveProxy("proxy_leaderboard") as LeaderboardProxy;
        DealProxy dealProxy = Facade.RetrieveProxy("proxy_deal") as DealProxy;
        SpyProxy spyProxy = Facade.RetrieveProxy("proxy_spy") as SpyProxy;
        TroubleProxy troubleProxy = Facade.RetrieveProxy("proxy_trouble") as TroubleProxy;
        AdProxy adProxy = Facade.RetrieveProxy("proxy_ad") as AdProxy;
        RecruitProxy recruitProxy = Facade.RetrieveProxy("proxy_recruit") as RecruitProxy;

        SaverTransferProxy saverTransferProxy = Facade.RetrieveProxy("proxy_saver_transfer") as SaverTransferProxy;
        GiftPackProxy giftPackProxy = Facade.RetrieveProxy("proxy_gift_pack") as GiftPackProxy;
        DiscountProxy discountProxy = Facade.RetrieveProxy("proxy_discount") as DiscountProxy;
        BillboardProxy billboardProxy = Facade.RetrieveProxy("proxy_billboard") as BillboardProxy;
        MissionProxy missionProxy = Facade.RetrieveProxy("proxy_mission") as MissionProxy;
        AchievementProxy achievementProxy = Facade.RetrieveProxy("proxy_achievement") as AchievementProxy;

        PromotionProxy promotionProxy = Facade.RetrieveProxy("proxy_promotion") as PromotionProxy;
        SettingProxy settingProxy = Facade.RetrieveProxy("proxy_setting") as SettingProxy;
        TwoDcodeProxy twoDcodeProxy = Facade.RetrieveProxy("proxy_twodcode") as TwoDcodeProxy;
        WuKongProxy wuKongProxy = Facade.RetrieveProxy("proxy_wukong") as WuKongProxy;
        RemoteConfigProxy remoteConfigProxy = Facade.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
        IAPProxy iapProxy = Facade.RetrieveProxy("proxy_iap") as IAPProxy;

        HospitalProxy hospitalProxy = Facade.RetrieveProxy("proxy_hospital") as HospitalProxy;
        NarrativeProxy narrtiveProxy = Facade.RetrieveProxy("proxy_narrative") as NarrativeProxy;
        PatientGiftProxy patientGiftProxy = Facade.RetrieveProxy("proxy_patient_gift") as PatientGiftProxy;

        WatchProxy watchProxy = Facade.RetrieveProxy("proxy_watch") as WatchProxy;
        ChangEProxy changEProxy = Facade.RetrieveProxy("proxy_change") as ChangEProxy;

        EastWorldMissionProxy eastWorldMissionProxy = Facade.RetrieveProxy("proxy_eastworld_mission") as EastWorldMissionProxy;

        ChristmasSockProxy christmasSockProxy = Facade.RetrieveProxy("proxy_christmas_sock") as ChristmasSockProxy;

        StatueProxy statueProxy = Facade.RetrieveProxy("proxy_statue") as StatueProxy;
        TempDataProxy tempDataProxy = Facade.RetrieveProxy("proxy_temp_data") as TempDataProxy;
        PillProxy pillProxy = Facade.RetrieveProxy("proxy_pill") as PillProxy;
        AdPlayerProxy adPlayerProxy = Facade.RetrieveProxy("proxy_ad_player") as AdPlayerProxy;
        WechatProxy wechatProxy = Facade.RetrieveProxy("proxy_wechat") as WechatProxy;

        // Static tables are handed to the proxies first. The save is applied only afterwards,
        // starting with profileProxy.LoadSaveData.
        gameDataProxy.Load();
        // The result of Load is negated, so a false return from saveDataProxy.Load marks this
        // session as a first play.
        bridgeProxy.IS_FIRST_PLAY = !saveDataProxy.Load();
        profileProxy.SetData(gameDataProxy.TIME_COST_DATA);
        sickroomProxy.SetSickroomData(gameDataProxy.SICKROOMS_DATA);
        sickProxy.SetSickData(gameDataProxy.SICKS_DATA, gameDataProxy.SICK_CLASSIFY_DATA);
        mapRegionProxy.SetMapRegion(gameDataProxy.FLOWERS_DATA, gameDataProxy.LEAFS_DATA);
        doctorProxy.SetDoctorDatas(gameDataProxy.CONSTELLATIONS,
            gameDataProxy.TENDENCIVES, gameDataProxy.TRAININGS,
            gameDataProxy.CAT_PATTERN_DATA, gameDataProxy.COLOR_GROUP_DATA,
            gameDataProxy.CLOTHING_GROUP_DATA, gameDataProxy.FACE_AVATAR_DATA,
            gameDataProxy.DESIGNER_DATA);
        nameProxy.SetNameData(gameDataProxy.FIRST_NAME_DATA, gameDataProxy.LAST_NAME_DATA, gameDataProxy.FORBID_NAME_DATA);
        patientProxy.SetPatients(gameDataProxy.PATIENT_DATA);
        eventProxy.SetEvents(gameDataProxy.EVENT_DATA);
        timelineProxy.SetStoryNodeData(gameDataProxy.STORY_NODE_DATA, gameDataProxy.STORY_TIME_LINE_DATA);
        leaderboardProxy.SetSickLeaderboard(gameDataProxy.SICK_LEADERBOARD_DATA, gameDataProxy.SATISFACTION_LEADERBOARD_DATA);
        dealProxy.SetBeggarData(gameDataProxy.BEGGAR_DATA);
        recruitProxy.SetHireTypeData(gameDataProxy.HIRE_TYPE_DATA, gameDataProxy.DOCTOR_LOCKED_DATA);
        giftPackProxy.SetGiftPackData(gameDataProxy.GIFT_PACK_DATA);
        missionProxy.SetMissionData(gameDataProxy.MAINLINE_MISSION_DATA, gameDataProxy.URGENCY_MISSION_DATA);
        achievementProxy.SetAchievementSettingInfo(gameDataProxy.ACHIEVEMENT_DATA);
        // wuKongProxy and changEProxy receive the same REDPACK_DATA table.
        wuKongProxy.SetData(gameDataProxy.REDPACK_DATA);
        changEProxy.SetData(gameDataProxy.REDPACK_DATA);

        hospitalProxy.SetReplaceDatas(gameDataProxy.REPLACE_CORRIDOR,
                        gameDataProxy.REPLACE_ROAD,
                        gameDataProxy.REPLACE_LAWN,
                        gameDataProxy.ITEM_GATE,
                        gameDataProxy.ITEM_ITEM);
        narrtiveProxy.SetData(gameDataProxy.SICK_JOKE_DATA, gameDataProxy.PATIENT_COMPLAIN);
        patientGiftProxy.SetData(gameDataProxy.COLLECTIBLE_GIFT_DATA, gameDataProxy.DROPPED_GROUP_DATA, gameDataProxy.DROPPED_ITEM_DATA);

        eastWorldMissionProxy.SetPuzzleData(gameDataProxy.PUZZLE_DATA);
        eastWorldMissionProxy.SetData(gameDataProxy.EASTWORLD_MISSION_DATA, gameDataProxy.CITY_INFO_DATA, gameDataProxy.NPC_HOSPITAL_NAME,
                            gameDataProxy.EAST_LEADERBOARD_DATA, gameDataProxy.CAR_INFO_DATA, gameDataProxy.CURE_ITEM_DATA, gameDataProxy.EAST_MISSION_RESULT_DATA,
                            gameDataProxy.AI_PATH_DATA, gameDataProxy.EAST_SHOP_DATA);

        watchProxy.SetData(gameDataProxy.WATCH_SICK_DATA);
        statueProxy.SetData(gameDataProxy.STATUE_DATA, gameDataProxy.PEDESTAL_DATA, gameDataProxy.PLANTS_DATA);

        pillProxy.SetPillData(gameDataProxy.PILL_DATA, gameDataProxy.PILL_PATIENT_DATA, gameDataProxy.PILL_DISEASE_DATA);

        adPlayerProxy.SetData(gameDataProxy.AD_REWARD_DATA);

        // Every LoadSaveData call below receives the same m_allSavedata object.
        profileProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        mapRegionProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        doctorProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        giftPackProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        eventProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        timelineProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        sickroomProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        soundProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        dailyBonusProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        leaderboardProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        dealProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        spyProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        troubleProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        adProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        recruitProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        saverTransferProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        discountProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        billboardProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        missionProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        achievementProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        // InitAchievementStatus runs right after the achievement save is loaded, and InitShareSdk
        // right after the promotion save.
        achievementProxy.InitAchievementStatus();
        promotionProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        promotionProxy.InitShareSdk();
        settingProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        twoDcodeProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        wuKongProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        remoteConfigProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        iapProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        watchProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        changEProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        eastWorldMissionProxy.LoadSaveData(saveDataProxy.m_allSavedata);

        christmasSockProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        statueProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        tempDataProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        pillProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        adPlayerProxy.LoadSaveData(saveDataProxy.m_allSavedata);
        wechatProxy.LoadSaveData(saveDataProxy.m_allSavedata);

        // GameFinishInit is sent once every proxy has its tables and save, before the
        // anti-addiction check begins.
        PrintGameInfo.SendTempEvent(new EventsInfo("GameFinishInit", ""));


        // When AllowHealthGameLogo is set, the anti-addiction path runs. Otherwise the game is
        // entered with no check.
        if (GameChannelMgr.SharedInstance.AllowHealthGameLogo)
        {
            // Of these arguments, onCheckFCMDone reads only age, which is 0 here. The stored
            // m_authed value is passed but not used on this path.
            onCheckFCMDone(true, "", saveDataProxy.m_allSavedata.m_antiAddictionVO.m_authed, 0, true);
        }
        else
        {
            enterGame();
        }

    }

    private void enterGame()
    {
        // The enumerator is started on GameFacade.Instance, which runs the coroutine for this
        // command.
        GameFacade.Instance.StartCoroutine(_enterGame());
    }

    IEnumerator _enterGame()
    {
        // Waits one frame before any proxy is read or any notification is sent.
        yield return null;

        SaverTransferProxy saverTransferProxy = Facade.RetrieveProxy("proxy_saver_transfer") as SaverTransferProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        // When a Login instance exists and the game is locked by a save transfer, only the cloud
        // saver code is given to Login and no startup notification is sent.
        if (Login.Instance != null && saverTransferProxy.IS_GAME_LOCKED)
        {
            Login.Instance.SetSaverUploadCode(profileProxy.PROFILE_VO.m_cloudSaverCode);
        }
        else
        {
            // UPLOAD_SAVER is a static flag on SaveDataProxy. When it is set, "20-01" is sent in
            // place of "01-02".
            if (SaveDataProxy.UPLOAD_SAVER)
            {
                SendNotification("20-01");
            }
            else
            {
                SendNotification("01-02", m_excaption);
            }
            // A copy whose save was uploaded for another device stays locked.
            if (saverTransferProxy.IS_GAME_LOCKED)
                SendNotification(NotificationName.UI_LOCKED_GAME_OPEN);
        }
    }

    private void onCheckFCMDone(bool success, string accountId, bool validated, int age, bool needFCM)
    {
        string channel = GameChannelMgr.SharedInstance.CurrentChannelId;

        // GooglePlay and XiaoMi enter the game with no check, and HuaWei uses its SDK. Any other
        // channel falls through to localFCM.
        if (channel == "GooglePlay" ||
            channel == "XiaoMi")
        {
            enterGame();
            return;
        }
        else if (channel == "HuaWei")
        {
            huaweiFCM();
            return;
        }

        localFCM(age);
    }

    private void localFCM(int age)
    {
        SaveDataProxy saveDataProxy = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;
        // For an authed player, the age is computed from the stored ID. Otherwise the passed age
        // is kept, which is 0 when called from initing.
        bool authed = saveDataProxy.m_allSavedata.m_antiAddictionVO.m_authed;
        if (authed)
        {
            age = ChinaIDVerifier.CalcAge(saveDataProxy.m_allSavedata.m_antiAddictionVO.m_id);
        }
        // AntiAddictionMgr is set up here before playableJudge reads NO_PLAY_REASON, Authed and
        // IsNonage from it.
        AntiAddictionMgr.Instance.Init(saveDataProxy.m_allSavedata.m_antiAddictionVO, authed, age);
        playableJudge();
    }

    private void onFCMAuth(string name, string id)
    {
        GameFacade.Instance.StartCoroutine(_onFCMAuth(name, id));
    }

    IEnumerator<UnityEngine.WaitForSeconds> _onFCMAuth(string name, string id)
    {
        // Waits one second, then validates the name and ID entered in the auth box.
        yield return new UnityEngine.WaitForSeconds(1);

        ChinaIDValidateResult result = ChinaIDVerifier.ExplodeIDNumber(id);
        // The name and ID are stored, and m_authed set and saved, only when the ID parses as valid
        // and CheckStringChineseUn accepts the name.
        if (result.valid && AntiAddictionMgr.Instance.CheckStringChineseUn(name))
        {
            SaveDataProxy saveDataProxy = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;
            saveDataProxy.m_allSavedata.m_antiAddictionVO.m_name = name;
            saveDataProxy.m_allSavedata.m_antiAddictionVO.m_id = id;
            saveDataProxy.m_allSavedata.m_antiAddictionVO.m_authed = true;
            saveDataProxy.Save();
        }
        // Runs on both outcomes. An invalid ID or name leads back to the auth dialog through
        // onFCMAuthDone.
        onFCMAuthDone(true, "", result.valid && AntiAddictionMgr.Instance.CheckStringChineseUn(name), ChinaIDVerifier.CalcAge(id));
    }

    private void onFCMAuthDone(bool success, string accountId, bool validated, int age)
    {
        // Both callers pass success as true, so validated decides the branch. The bool & needs
        // both to be true.
        if (success & validated)
        {
            // On success "01-16" is sent. This method does not call enterGame or playableJudge
            // itself.
            GameFacade.Instance.SendNotification("01-16");
        }
        else
        {
            // A failed check reopens the auth dialog, so invalid input brings the user back to it.
            showAuthDlg();
        }
    }

    private void huaweiFCM()
    {
        // onHuaweiInitDone is passed as the callback. On success it requests the player's extra
        // info next.
        PELTARO.SDK.PELTAROHuaWeiSDKMgr.InitHWApiClient(onHuaweiInitDone);
    }

    private void onHuaweiInitDone(PELTARO.APIResult res)
    {
        if (res.success)
        {
            PELTARO.SDK.PELTAROHuaWeiSDKMgr.GetPlayerExtraInfo(onHuaweiExInfo);
        }
        else
        {
            // When client init fails, confirming the message box calls huaweiFCM again, so each
            // confirmation retries the init.
            Loading.Instance.rawMsgBox.Show(new MsgBoxInfo(Localization.Get("fcm_001", "防沉迷系统"), "华为防沉迷初始化失败", delegate
            {
                huaweiFCM();
            }, null, false, false));
        }
    }

    private void onHuaweiExInfo(PELTARO.APIResult<PELTARO.HuaweiPlayExtraInfo> res)
    {
        if (res.success)
        {
            PELTARO.HuaweiPlayExtraInfo info = res.data;

            SaveDataProxy saveDataProxy = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;
            // HuaWei's real-name flag, adult flag and play duration set up AntiAddictionMgr, in
            // place of the local ID-based age check.
            AntiAddictionMgr.Instance.InitHuaWei(saveDataProxy.m_allSavedata.m_antiAddictionVO,
                info.isRealName, info.isAdult, info.playerDuration);
            playableJudge();
        }
        else
        {
            // A failed info request retries only GetPlayerExtraInfo on confirmation, not the
            // client init.
            Loading.Instance.rawMsgBox.Show(new MsgBoxInfo(Localization.Get("fcm_001", "防沉迷系统"), "华为防沉迷初始化失败", delegate
            {
                PELTARO.SDK.PELTAROHuaWeiSDKMgr.GetPlayerExtraInfo(onHuaweiExInfo);
            }, null, false, false));
        }
    }

    private void showAuthDlg()
    {
        // On HuaWei, auth runs through AuthHuaWei, and its callback reads the result from Authed()
        // and passes age 0. Other channels show the local auth box, which reports back to
        // onFCMAuth.
        if (GameChannelMgr.SharedInstance.CurrentChannelId == "HuaWei")
        {
            AntiAddictionMgr.Instance.AuthHuaWei(delegate
            {
                onFCMAuthDone(true, "", AntiAddictionMgr.Instance.Authed(), 0);
            });
        }
        else
        {
            Loading.Instance.rawAuthBox.Show(onFCMAuth);
        }
    }

    private void playableJudge()
    {
        SaveDataProxy saveDataProxy = Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy;

        // NO_PLAY_REASON is read after AntiAddictionMgr was set up by localFCM or onHuaweiExInfo.
        eAntiAddictionNoPlayReason reason = AntiAddictionMgr.Instance.NO_PLAY_REASON;

        Debug.Log("FCM Info: guest play time " + saveDataProxy.m_allSavedata.m_antiAddictionVO.m_guestPlayTime);
        Debug.Log("FCM Info: authed play time " + saveDataProxy.m_allSavedata.m_antiAddictionVO.m_playTime);

        // With no block reason, an authed adult enters at once. An authed minor or a guest first
        // sees a notice and enters only when it is confirmed.
        if (reason == eAntiAddictionNoPlayReason.none)
        {
            // Cleared whenever a notice is shown, so enterGame is not called both here and from
            // the notice callback.
            bool enterGameDirectly = true;

            if (AntiAddictionMgr.Instance.Authed())
            {
                if (AntiAddictionMgr.Instance.IsNonage())
                {
                    Loading.Instance.rawMsgBox.Show(new MsgBoxInfo(Localization.Get("fcm_001", "防沉迷系统"), Localization.Get("fcm_008", "未满18岁的用户，每日22时至次日8时禁用游戏。工作日每日累计游戏体验时长不超过1.5小时；法定节假日每日累计游戏体验时长不超过3小时。"), delegate
                    {
                        enterGame();
                    }, null, false, false));
                    enterGameDirectly = false;
                }
            }
            else
            {
                Loading.Instance.rawMsgBox.Show(new MsgBoxInfo(Localization.Get("fcm_001", "防沉迷系统"), Localization.Get("fcm_005", "由于您时使用游客登录模式，游戏累计时间超过1小时将强制下线休息，请合理安排游戏时间，做适当身体运动。"), delegate
                {
                    enterGame();
                }, null, false, false));
                enterGameDirectly = false;
            }

            if (enterGameDirectly)
            {
                enterGame();
            }
        }
        else if (AntiAddictionMgr.Instance.Authed())
        {
            if (reason == eAntiAddictionNoPlayReason.outOfTimeRange)
            {
                Loading.Instance.rawMsgBox.Show(new MsgBoxInfo(Localization.Get("fcm_001", "防沉迷系统"), Localization.Get("fcm_003", "您处于禁用时间段登录，系统将强制下线休息，请合理安排游戏时间，注意休息。"), delegate
                {
                    Debug.Log("Quit Game");
                    Application.Quit();
                }, null, false, false));
            }
            else if (reason == eAntiAddictionNoPlayReason.noGameTime)
            {
                Loading.Instance.rawMsgBox.Show(new MsgBoxInfo(Localization.Get("fcm_001", "防沉迷系统"), Localization.Get("fcm_007", "您今日的游戏体验时间已用完，系统将强制下线休息，请合理安排游戏时间，注意休息。"), delegate
                {
                    Debug.Log("Quit Game");
                    Application.Quit();
                }, null, false, false));
            }
        }
        else
        {
            // An unauthed player with a block reason is sent to the auth dialog.
            showAuthDlg();
        }
    }
}
