/*
 * Drives a mission bar panel as a PureMVC mediator that reacts to string-coded notifications. The
 * bar has a collapsed state (board height 201) showing the current sub-mission's title, progress
 * and help graphic, and an expanded state (height 808) opened by the Show coroutine and closed by
 * Close. Mission data arrives through "22-08" and is cached in n_mission and n_item, so later
 * re-renders call Init with those cached values. The flags canRefresh, checkclose, inbigshow and
 * the counter delaysendnum are shared between the handlers and the coroutines to block refreshes,
 * duplicate expansions and re-entrant closes while a transition is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using DG.Tweening;

public class MissionBarMediator : BaseMediator
{
    /// <summary>
    /// Last non-null mission received through "22-08"; together with n_item it is what Init
    /// re-renders on later refresh notifications.
    /// </summary>
    private MissionBoardVO n_mission;
    private int n_item;
    /// <summary>
    /// Cleared by an "sp" expand request, which makes "11-100", "11-102" and "22-08" ignored until
    /// Close or NOTIFY_MISSION_SUP_COMPLETE sets it back to true.
    /// </summary>
    private bool canRefresh = true;
    /// <summary>
    /// True once "22-08" has rendered a real sub-mission, and false after the reward state ("-2");
    /// "-1" refreshes re-render only while it is true.
    /// </summary>
    private bool initbool = false;
    /// <summary>
    /// Held false while Close runs, so "01-08" cannot start a second Close.
    /// </summary>
    private bool checkclose = true;
    /// <summary>
    /// Number of Show calls since the last expansion finished; only the first call runs the
    /// animation, and a non-zero value also blocks "01-08" closes.
    /// </summary>
    int delaysendnum = 0;
    /// <summary>
    /// True once the bar is fully expanded; a new "11-100" then returns the current view before
    /// expanding again.
    /// </summary>
    bool inbigshow = false;
    public MissionBarMediator(GameObject viewComponent)
    : base("MissionBarUI", viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>()
        {
             "11-100", "11-102", "22-08", "22-02", "22-09", "01-08","01-09","01-18",
             NotifyConst.NOTIFY_MISSION_REFRESH_BOARD, NotifyConst.NOTIFY_MISSION_SUP_COMPLETE
        };
        return list;
    }

    public override void OnRegister()
    {
        // The proxy named here is the mission proxy, which the handlers below query through
        // m_pxMission.
        initUI(false, true);
        initProxy(new string[] { "proxy_mission" });
    }

    public override void HandleNotification(INotification notification)
    {
        String name = notification.Name;
        switch (name)
        {
            // Expand request, sent by this bar's own help button or by other code.
            case "11-100":
                if (canRefresh)
                {
                    if (inbigshow)
                    {
                        onReturn();
                    }
                    GameFacade.Instance.StartCoroutine(Show(notification.Type));
                    // The expanded bar uses depth 1000, above the 980 set for the collapsed bar in
                    // "11-102".
                    m_ui.GetComponent<UIPanel>().depth = 1000;
                }
                // The "sp" lock is set even when canRefresh was already false, and it is set after
                // Show has started, so the expansion itself still runs.
                if (notification.Type == "sp")
                {
                    canRefresh = false;
                }
                break;

            case "11-102":
                if (canRefresh)
                {
                    showUI(true, true);
                    m_ui.GetComponent<UIPanel>().depth = 980;
                }
                break;

            case "22-08":
                Facade.RetrieveProxy("proxy_mission");
                if (canRefresh)
                {
                    MissionBoardVO mission = notification.Body as MissionBoardVO;
                    // The notification type carries either a sub-mission index or one of the
                    // markers "-1" and "-2", so it must be an integer string or int.Parse throws.
                    int item = int.Parse(notification.Type);
                    if (mission != null)
                    {
                        n_mission = mission;
                        n_item = item;
                    }
                    // "-2" is the reward state: the bar shows a fixed localized title and a reward
                    // button that sends "11-66", with the help button and progress hidden.
                    if (notification.Type == "-2")
                    {
                        m_ui.GetWidget("txtConditionName").SetValue(Localization.Get("lzl_ms"));
                        m_ui.GetWidget("btnGetReward").SetEnable(true);
                        m_ui.GetWidget<UIButton>("btnGetReward").onClick.Clear();
                        m_ui.GetWidget<UIButton>("btnGetReward").onClick.Add(new EventDelegate(() =>
                        {
                            AudioMgr.SharedInstance.PlayButtonClickSE();
                            SendNotification("11-66");
                        }));
                        m_ui.GetWidget("btnHelp1").SetEnable(false);
                        m_ui.GetWidget("txtPercent").SetEnable(false);
                        // Orientation 1 or 2 puts the bar at y 37, orientation 0 puts it at 376.2,
                        // and any other value leaves it at 0; the duration of 0 makes the move
                        // instant.
                        float posy = 0f;
                        int type = GameFacade.Instance.SCREEN_ORIENTATION;
                        if (type == 1 || type == 2)
                        {//横屏
                            posy = 37f;
                        }
                        else if (type == 0)
                        {
                            posy = 376.2f;
                        }
                        m_ui.GetWidget<Transform>("MissionBar").DOLocalMoveY(posy, 0f);
                        m_ui.GetWidget<UISprite>("board").height = 201;
                        m_ui.GetWidget("MissionHelp").SetEnable(false);
                        m_ui.GetWidget("btnReturn").SetEnable(false);
                        initbool = false;
                    }
                    else if (notification.Type != "-1")
                    {
                        // A plain index re-renders the cached mission; when the body was null, the
                        // previously cached mission and index are kept.
                        m_ui.GetWidget("btnGetReward").SetEnable(false);
                        m_ui.GetWidget("btnHelp1").SetEnable(true);
                        m_ui.GetWidget("txtPercent").SetEnable(true);
                        Init(n_mission, n_item);
                        initbool = true;
                    }
                    // "-1" only repaints the current sub-mission, and does nothing if the last
                    // state was the reward state.
                    if (notification.Type == "-1" && initbool)
                    {
                        Init(n_mission, n_item);
                    }
                }
                break;
            case "22-09":
                // When the bar is visible, this requests the expanded view through the same
                // "11-100" path a help-button tap uses, then calls onReturn.
                if (m_isShow)
                {
                    SendNotification("11-100");
                    onReturn();
                }
                break;
            case "22-02":
                // The "22-07" check runs one frame later, inside DelayCheck.
                GameFacade.Instance.StartCoroutine(DelayCheck());
                break;
            case NotifyConst.NOTIFY_MISSION_REFRESH_BOARD:
                // The bar follows the current mainline mission: its first unfinished sub-mission,
                // or its reward ("-2") once all are done.
                MissionBoardVO current = m_pxMission.GetMissionById(m_pxMission.CUR_MAINLINE_MISSION);
                // Example: with three sub-missions where the first two are finished, sub ends at 2
                // and the refresh carries the mission with "2"; with all three finished, sub
                // reaches 3 and the refresh carries null with "-2".
                int sub = 0;
                while (current != null && sub < current.m_missions.Length && m_pxMission.IsSubMissionFinish(current, sub))
                    sub++;
                if (current != null)
                    SendNotification(NotifyConst.NOTIFY_MISSION_REFRESH, sub < current.m_missions.Length ? current : null, sub < current.m_missions.Length ? sub.ToString() : "-2");
                break;
            case NotifyConst.NOTIFY_MISSION_SUP_COMPLETE:
                // A finished mission's reward is shown even over an expanded ("sp") bar.
                canRefresh = true;
                break;
            case "01-09":
                // Re-renders only in the normal mission state, where the help button is active;
                // the reward and expanded states keep it hidden.
                if (m_isShow && m_ui.GetWidget<Transform>("btnHelp1").gameObject.activeSelf)
                {
                    Init(n_mission, n_item);
                }
                break;
            case "01-18":
                Init(n_mission, n_item);
                break;
            case "01-08":
                // Collapses an expanded bar when a tap happens elsewhere: taps on the bar itself
                // are tagged "missionbar" and ignored. The checks on the hidden help and reward
                // buttons restrict this to the expanded state, and checkclose and delaysendnum
                // hold it back while a Close or Show is still running.
                if (notification.Type != "missionbar" && m_isShow && !m_ui.GetWidget<Transform>("btnHelp1").gameObject.activeSelf
                    && !m_ui.GetWidget<Transform>("btnGetReward").gameObject.activeSelf && checkclose && delaysendnum == 0)
                {
                    GameFacade.Instance.StartCoroutine(Close());
                }
                break;
        }
    }

    /// <summary>
    /// "11-101" is passed to returnUI; it is not among this mediator's interests, so it goes to
    /// other listeners.
    /// </summary>
    protected void onReturn()
    {
        returnUI("11-101", true);
    }

    IEnumerator DelayCheck()
    {
        yield return null;
        // Waiting one frame before reading the bridge proxy's tutorial flag lets other handlers of
        // "22-02" run first; "22-07" is sent only outside the tutorial.
        if (!((BridgeProxy)Facade.RetrieveProxy("proxy_bridge")).IN_TUTORIAL)
        {
            SendNotification("22-07");
        }
    }

    /// <summary>
    /// Resets the bar to its collapsed layout, rewires its buttons, and then, if a mission is
    /// given, fills in the title, progress and help for sub-mission item.
    /// </summary>
    void Init(MissionBoardVO mission, int item)
    {
        float posy = 0f;
        int type = GameFacade.Instance.SCREEN_ORIENTATION;
        if (type == 1 || type == 2)
        {//横屏
            posy = 37f;
        }
        else if (type == 0)
        {
            posy = 376.2f;
        }
        m_ui.GetWidget<Transform>("MissionBar").DOLocalMoveY(posy, 0f);
        m_ui.GetWidget<UISprite>("board").height = 201;
        m_ui.GetWidget("MissionHelp").SetEnable(false);
        m_ui.GetWidget("btnReturn").SetEnable(false);
        // Each handler list is cleared before adding, so repeated Init calls never stack duplicate
        // listeners.
        m_ui.GetWidget<UIButton>("btnReturn").onClick.Clear();
        m_ui.GetWidget<UIButton>("btnReturn").onClick.Add(new EventDelegate(() =>
        {
            AudioMgr.SharedInstance.PlayButtonClickSE();
            GameFacade.Instance.StartCoroutine(Close());
        }));
        m_ui.GetWidget<UIEventTrigger>("Sprite").onClick.Clear();
        m_ui.GetWidget<UIEventTrigger>("Sprite").onClick.Add(new EventDelegate(() =>
        {
            // Tapping the bar broadcasts "01-08" tagged "missionbar" only while at least one other
            // UI is open; this mediator ignores that tag, so the tap never closes the bar itself.
            if (m_openUiCount >= 1)
            {
                SendNotification("01-08", null, "missionbar");
            }
        }));
        m_ui.GetWidget<UIButton>("btnHelp1").onClick.Clear();
        m_ui.GetWidget<UIButton>("btnHelp1").onClick.Add(new EventDelegate(() =>
        {
            AudioMgr.SharedInstance.PlayButtonClickSE();
            // The help button sends "11-100", which this same mediator receives to expand the bar.
            SendNotification("11-100");
        }));

        // With no mission cached, only the layout and button wiring are applied and the text
        // fields keep their old values.
        if (mission == null)
        {
            return;
        }
        //标题
        m_ui.GetWidget("txtConditionName").SetValue(m_pxMission.GetSubMissionName(mission, item));
        //进度
        if (m_pxMission.IsBoolSubMission(mission, item))
        {
            m_ui.GetWidget("txtPercent").SetEnable(false);
        }
        else
        {
            // Progress is shown as converted progress, a slash, then the converted goal; for
            // example 3 of 10 goes through ChineseNumberConvert for each number.
            int n_goal = m_pxMission.GetProgressMissionAim(mission, item);
            int n_progress = m_pxMission.GetSubMissionProgress(mission, item);
            m_ui.GetWidget("txtPercent").SetEnable(true);
            m_ui.GetWidget("txtPercent").SetValue(ChineseNumberConvert.Convert(n_progress) + "/" + ChineseNumberConvert.Convert(n_goal));
        }
        //是否任务帮助
        int missionType = mission.m_missions[item].m_value;
        // All thirteen image helps and the text help are hidden first, so at most one help widget
        // is visible after this method.
        m_ui.GetWidget("SpHelp1").SetEnable(false);
        m_ui.GetWidget("SpHelp2").SetEnable(false);
        m_ui.GetWidget("SpHelp3").SetEnable(false);
        m_ui.GetWidget("SpHelp4").SetEnable(false);
        m_ui.GetWidget("SpHelp5").SetEnable(false);
        m_ui.GetWidget("SpHelp6").SetEnable(false);
        m_ui.GetWidget("SpHelp7").SetEnable(false);
        m_ui.GetWidget("SpHelp8").SetEnable(false);
        m_ui.GetWidget("SpHelp9").SetEnable(false);
        m_ui.GetWidget("SpHelp10").SetEnable(false);
        m_ui.GetWidget("SpHelp11").SetEnable(false);
        m_ui.GetWidget("SpHelp12").SetEnable(false);
        m_ui.GetWidget("SpHelp13").SetEnable(false);
        m_ui.GetWidget("txtMissionText").SetEnable(false);
        // A text help key takes precedence; the image widget from getMissionImageHelpID is used
        // only when the mission type has no text key.
        string helpid = getMissionHelpID(missionType);
        if (string.IsNullOrEmpty(helpid))
        {
            string imageid = getMissionImageHelpID(missionType);
            m_ui.GetWidget(imageid).SetEnable(true);
        }
        else
        {
            m_ui.GetWidget("txtMissionText").SetEnable(true);
            m_ui.GetWidget("txtMissionText").SetValue(Localization.Get(helpid));
        }
    }

    IEnumerator delaySend()
    {
        // The help button's collider is turned off for the 0.3 second wait before the expand
        // request is sent.
        m_ui.GetWidget<BoxCollider2D>("btnHelp1").enabled = false;
        yield return new WaitForSeconds(0.3f);
        SendNotification("11-100");
    }

    IEnumerator Show(string sp)
    {
        // Calls made while an expansion is still running only raise the counter and end at once,
        // because the body needs a count of exactly 1.
        delaysendnum++;
        if (delaysendnum == 1)
        {
            showUI(true, true);
            m_ui.GetWidget<BoxCollider2D>("btnHelp1").enabled = false;
            m_ui.GetWidget("btnHelp1").SetEnable(false);
            float posy = 0f;
            float time = 0f;
            int type = GameFacade.Instance.SCREEN_ORIENTATION;
            // The bar always ends at y 37; only orientation 0 slides there over 0.25 seconds,
            // while the other orientations jump at once.
            if (type == 1 || type == 2)
            {//横屏
                posy = 37f;
                time = 0f;
            }
            else if (type == 0)
            {
                posy = 37f;
                time = 0.25f;
            }
            else
            {
                posy = 37f;
            }

            m_ui.GetWidget<Transform>("MissionBar").DOLocalMoveY(posy, time);
            yield return new WaitForSeconds(time);
            // The board grows to 808 after the slide, and the help content appears only after this
            // 0.25 second growth finishes.
            TweenHeight.Begin(m_ui.GetWidget<UISprite>("board"), 0.25f, 808);
            yield return new WaitForSeconds(0.25f);
            m_ui.GetWidget("MissionHelp").SetEnable(true);
            m_ui.GetWidget("btnReturn").SetEnable(true);
            // The return button is shown but disabled at first; with "sp" it stays disabled for an
            // extra second before input is accepted.
            m_ui.GetWidget<UIButton>("btnReturn").state = UIButtonColor.State.Disabled;
            m_ui.GetWidget<BoxCollider2D>("btnReturn").enabled = false;
            if (sp == "sp")
            {
                yield return new WaitForSeconds(1f);
            }
            m_ui.GetWidget<UIButton>("btnReturn").state = UIButtonColor.State.Normal;
            m_ui.GetWidget<BoxCollider2D>("btnReturn").enabled = true;
            // Resetting the counter here is what lets a later Show run again and re-allows "01-08"
            // closes.
            delaysendnum = 0;
            inbigshow = true;
        }
    }

    /// <summary>
    /// Reverses Show: it hides the help, shrinks the board back to 201, and moves the bar to its
    /// collapsed height for the orientation.
    /// </summary>
    IEnumerator Close()
    {
        // While this is false, "01-08" cannot start another Close.
        checkclose = false;
        m_ui.GetWidget("MissionHelp").SetEnable(false);
        m_ui.GetWidget("btnReturn").SetEnable(false);
        TweenHeight.Begin(m_ui.GetWidget<UISprite>("board"), 0.25f, 201);
        yield return new WaitForSeconds(0.25f);
        float posy = 0f;
        float time = 0f;
        int type = GameFacade.Instance.SCREEN_ORIENTATION;
        if (type == 1 || type == 2)
        {//横屏
            posy = 37f;
            time = 0f;
        }
        else if (type == 0)
        {
            posy = 376.2f;
            time = 0.25f;
        }
        m_ui.GetWidget<Transform>("MissionBar").DOLocalMoveY(posy, time);
        yield return new WaitForSeconds(time);
        // canRefresh must be true before "11-102" is sent below, or this mediator would ignore it
        // and not restore the collapsed view at depth 980.
        canRefresh = true;
        onReturn();
        SendNotification("11-102");
        m_ui.GetWidget("btnHelp1").SetEnable(true);
        m_ui.GetWidget<BoxCollider2D>("btnHelp1").enabled = true;
        // The help button and close handling are turned back on only after the full collapse, so a
        // tap during the animation cannot expand or close again.
        checkclose = true;
        inbigshow = false;
    }

    /// <summary>
    /// Maps a mission type to the localization key of its text help, or null for types that use an
    /// image help or have none.
    /// </summary>
    protected string getMissionHelpID(int type)
    {
        switch ((MissionType)type)
        {
            case MissionType.Wait_For_Doctor:
                return "leo_208";
            case MissionType.Wait_For_Nurse:
                return "leo_209";
            case MissionType.Wait_For_Inject:
                return "leo_210";
            case MissionType.Wait_For_Blood_Check:
                return "leo_211";
            case MissionType.Wait_For_OrderCheck:
                return "leo_212";
            case MissionType.OrderCount:
                return "leo_213";
            case MissionType.Wait_For_Radio:
                return "leo_214";
            case MissionType.Wait_For_UltraSound:
                return "leo_215";
            case MissionType.Wait_For_ECG:
                return "leo_216";
            case MissionType.Wait_For_EEG:
                return "leo_217";
            case MissionType.Wait_For_Endoscope:
                return "leo_218";
            case MissionType.Wait_Register:
                return "leo_219";
            case MissionType.Giving_Medicine:
                return "leo_220";          
            case MissionType.Antofollow_Check:
                return "leo_222";
            case MissionType.Routine_Urine_Check:
                return "leo_223";
            case MissionType.Test_Positive_Check:
                return "leo_224";
            case MissionType.Clean_Tray:
                return "leo_225";       
            case MissionType.Kill_Germ:
                return "leo_227";
            case MissionType.Blood_Suger_Check:
                return "leo_228";
            case MissionType.Anmestic_Check:
                return "leo_229";
            case MissionType.Anality_Check:
                return "leo_230";
            case MissionType.Pretent_Test:
                return "leo_231";
            case MissionType.Iron_Spray:
                return "leo_233";
            case MissionType.Receipt_Check:
                return "leo_234";
            case MissionType.CheckBloodTube:
                return "leo_235";
            case MissionType.PickupHammer:
                return "leo_236";
            case MissionType.PickupCap:
                return "leo_237";
            case MissionType.GrabKitchenLevel1:
                return "leo_238";
            case MissionType.MakeCunchan:
                return "leo_239";
            case MissionType.PestClean:
                return "leo_300";
            case MissionType.MaintainAir:
                return "leo_301";
            case MissionType.FixDrugVehicle:
                return "leo_302";
            case MissionType.KnowTheNet:
                return "leo_303";
            case MissionType.SafeService:
                return "leo_304";
            case MissionType.PatientLog:
                return "leo_305";
        }
        // A null here makes Init fall back to the image help.
        return null;
    }

    /// <summary>
    /// Maps a mission type to the name of one of the SpHelp image widgets; several types share a
    /// widget, such as the three Query_Details variants, which all use SpHelp2.
    /// </summary>
    protected string getMissionImageHelpID(int type)
    {
        switch ((MissionType)type)
        {
            case MissionType.Query_Details:
                return "SpHelp2";
            case MissionType.Query_Details_Out:
                return "SpHelp2";
            case MissionType.Query_Details_In:
                return "SpHelp2";
            case MissionType.Uni_Check:
                return "SpHelp1";
            case MissionType.Wait_Collect:
                return "SpHelp6";
            case MissionType.Wait_Giving_Medicine:
                return "SpHelp7";
            case MissionType.Operation_Collect:
                return "SpHelp3";
            case MissionType.PickupMedicine:
                return "SpHelp4";
            case MissionType.Remain_Medicine:
                return "SpHelp5";
            case MissionType.PickupMedicine_Self:
                return "SpHelp8";
            case MissionType.Fill_Medicine:
                return "SpHelp9";
            case MissionType.Check_Eye:
                return "SpHelp10";
            case MissionType.Build_BasicHP:
                return "SpHelp11";
            case MissionType.RepairRoom:
                return "SpHelp12";
            case MissionType.CheckEuip:
                return "SpHelp13";
        }
        return null;
    }
}
