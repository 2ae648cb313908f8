/*
 * Runs the boss-room screen. On 11-15 it shows the screen, wires the avatar tab and the secretary
 * affair items, then reacts to the notifications that come back from input, scan, QR-generation
 * and message-box flows. The flags m_inPreScan, m_inScan, m_inRename, m_inGenAvatarQr and
 * m_inInputCode record which multi-step flow is pending. They route shared results such as 01-23
 * and 11-87 to the right continuation, and let 11-18 decide whether the hidden screen may resume.
 * A scan runs onScan, then 11-44 and 01-22, then the 01-23 result, then either 11-42 or code entry
 * via 11-86 and 11-87. Code entry ends in onInputCodeDone's HTTP request and processQrCode.
 * Renaming runs confirmation box, 11-86, 11-87, onRenameDone, 09-21.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using PureMVC.Interfaces;
using UnityEngine;

/*
 * 院长室界面：纯UI Mediator
 * m_ui:BossRoomUI mediator
 * 头像医生信息（创建、改名、重置、换装）
 * 好友二维码扫描 / 好友码输入
 * 秘书事务使用
 * */
public class BossRoomMediator : BaseMediator
{

    /// <summary>
    /// Tab names are matched by string in onTabChanged and passed to ShowTab, GetPanel and
    /// GetWidget.
    /// </summary>
    public const string TAB_OFFICE = "TabOffice";
    public const string TAB_TOTAL_INFO = "TotalInfoPanel";                   // 总信息
    public const string TAB_SECRETARIAT = "TabSecretariat";                 // 秘书事务
    

    /// <summary>
    /// Set by onScan when scanning is allowed. The 01-23 handler clears it and then starts either
    /// scanning or code entry.
    /// </summary>
    protected bool m_inPreScan;
    /// <summary>
    /// True while a scan result is awaited. 11-43 and 18-12 clear it, and while it is set 11-18
    /// will not resume the screen.
    /// </summary>
    protected bool m_inScan;
    /// <summary>
    /// Set just before 11-86 is sent for renaming, so the next 11-87 calls onRenameDone, which
    /// clears it.
    /// </summary>
    protected bool m_inRename;
    /// <summary>
    /// Set by onGenerateAvatarQRCode and cleared when 01-23 arrives.
    /// </summary>
    protected bool m_inGenAvatarQr;
    /// <summary>
    /// Taken from the 01-23 body. It is later passed with 18-03, 18-04 and 18-06.
    /// </summary>
    protected DateTime m_netTime;
    /// <summary>
    /// Set when the friend-code input is opened instead of the QR scanner; 11-87 clears it before
    /// calling onInputCodeDone.
    /// </summary>
    protected bool m_inInputCode;

    // constructor
    public BossRoomMediator(GameObject viewComponent) : base("BossRoomUI", viewComponent)
    {
        m_viewObject = viewComponent;
    }
    
    public override IList<string> ListNotificationInterests()
    {   
        return new List<string> {
            "11-15", // 请求显示院长室界面
            "11-43",
            "11-18",
            "01-08",
            "09-12", // 创建头像
            "18-12",
            "11-87",
            "09-20", // 刷新界面
            "09-22", // 刷新界面
            "11-34",
            "01-23", // 生成头像二维码结果
            "11-115",
        };
    }
    
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "11-15":  // 显示院长室界面
            {
                // 25-02 with "bossroom" is sent before the UI is shown.
                SendNotification("25-02", "bossroom");
                
                showUI(true,true);
                // 切换tab
                m_ui.m_switchCallback = onTabChanged;
  
                // 在初次显示时更新一次
                TabPanel totalInformation = m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO);

                // 创建头像
                m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).GetPanel("CreateAvatar").GetWidget("btnCreateAvatar").
                     SetButtonCallback(onCreateAvatar);
                    
                // 创建头像界面名字输入框
                UIInput nameInputer = m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).GetPanel("CreateAvatar").GetWidget<UIInput>("txtAvatarName");
                // 提示文本
                nameInputer.defaultText = Localization.Get("text_623");
                // Clearing before adding keeps repeated 11-15 notifications from stacking several
                // handlers on the name input trigger.
                m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).GetPanel("CreateAvatar").GetWidget<UIEventTrigger>("InputClick1").onClick.Clear();
                m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).GetPanel("CreateAvatar").GetWidget<UIEventTrigger>("InputClick1").onClick.Add(
                                new EventDelegate(delegate () {
                                    // The freeze is released by the 11-87 handler. In this
                                    // create-avatar flow neither m_inRename nor m_inInputCode is
                                    // set, so 11-87 only unfreezes.
                                    freezeUI();
                                    SendNotification("11-86",nameInputer,"false");
                                })
                    );

                // 显示头像
                m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).GetPanel("AvatarInfo").GetWidget("btnQRScan").SetButtonCallback(onScan);
                m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).GetPanel("AvatarInfo").GetWidget("btnQRCode").SetButtonCallback(onGenerateAvatarQRCode);
                m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).GetPanel("AvatarInfo").GetWidget("btnResetAvatar").SetButtonCallback(onResetAvatar);
                m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).GetPanel("AvatarInfo").GetWidget("btnRenameAvatar").SetButtonCallback(onRenameAvatar);
                // Without QR support, the scan button keeps its onScan callback but is relabelled
                // with the hxf_004 text, falling back to the given literal. The 01-23 result then
                // opens code entry instead of the scanner.
                if (!GameDefines.CAN_USE_QRCODE)
                {
                    Transform btnQRScan = m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).GetPanel("AvatarInfo").GetWidget<Transform>("btnQRScan");
                    btnQRScan.Find("Label").GetComponent<UILocalize>().key = "hxf_004";
                    btnQRScan.Find("Label").GetComponent<UILabel>().text = Localization.Get("hxf_004", "输入好友码");
                }
                m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).GetPanel("AvatarInfo").GetWidget("btnChangeClose").SetButtonCallback(onChangeCloth);
                refreshAvatarInfo();

                // 秘书事务
                loadSecretaryAffairs();
               
                // The secretariat tab is shown first on every 11-15. The avatar sub-panel is
                // chosen by whether an avatar exists.
                m_ui.ShowTab(TAB_SECRETARIAT);
                
                // 没有头像的时候必须创建
                if (m_pxProfile.HasCreatedAvatar() == false) {
                    totalInformation.ShowTab("CreateAvatar");
                }
                else
                {
                    totalInformation.ShowTab("AvatarInfo");
                }

                
                // The create hint is shown only while the profile's avatar doctor id is empty;
                // 09-12 refreshes it.
                m_ui.GetWidget("iconHintCreateAvatar").SetEnable(string.IsNullOrEmpty(m_pxProfile.PROFILE_VO.m_avatarDoctor));

                GameObject officeTab = m_ui.transform.Find("Bg/ui/btnOffice").GetComponent<UIButton>().gameObject;
                // What the prefab holds: the office tab button's own listener shows its tab.
                if (officeTab.GetComponent<UIButton>().onClick.Count == 0)
                    officeTab.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => m_ui.ShowTab(TAB_OFFICE)));
                // After the count-zero check, the list has at least one listener. Adding
                // onCloseChangeCloth only when the count is exactly 1 means it is added on the
                // first 11-15; later shows see a count of 2 and add nothing.
                if (officeTab.GetComponent<UIButton>().onClick.Count == 1)
                {
                    officeTab.GetComponent<UIButton>().onClick.Add(
                        new EventDelegate(delegate () {
                            onCloseChangeCloth();
                        }
                    ));
                }
                break;
            }

            case "11-43":
            {
                // Acts only while the screen is shown but hidden. A non-empty LAST_QR_TEXT is
                // processed; an empty one cancels the scan and resumes.
                if (m_isShow && m_isHide) {
                    if (!string.IsNullOrEmpty(m_pxBridge.LAST_QR_TEXT)) {
                        processQrCode(m_pxBridge.LAST_QR_TEXT);
                    }
                    else
                    {
                        m_inScan = false;
                        resumeUI();
                    }
                }
                break;
            }
            case "18-12":
            {
                if (m_isShow && m_isHide) {
                    // With Type "true", the scan ends and the screen resumes. Otherwise scanning
                    // is marked as pending: 11-42 is sent when QR is supported, and the screen
                    // simply resumes when it is not.
                    if (notification.Type == "true") {
                        m_inScan = false;
                        resumeUI();
                    }
                    else {
                        m_inScan = true;
                        if (GameDefines.CAN_USE_QRCODE)
                        {
                            SendNotification("11-42");
                        }
                        else
                        {
                            resumeUI();
                        }
                    }
                }
                break;
            }

            case "11-18":
            {
                // 没有扫描、生成二维码及待显示的消息框时恢复显示院长室
                if (m_isHide && !m_inScan  && ! m_inPreScan && ! m_inGenAvatarQr && (Facade.RetrieveMediator("MessageBoxUI") as MessageBoxMediator).PENDING_MSGBOX_COUNT == 0) {
                    // Resumes only if no scan, pre-scan or QR generation is pending and the
                    // MessageBoxUI mediator has no queued message boxes.
                    resumeUI();
                }
                break;
            }
            case "09-20":
            // Both notifications refresh the avatar panel, but only while the screen is shown.
            case "09-22": // 刷新头像信息
            {
                if (m_isShow) {
                    refreshAvatarInfo();
                }
                break;
            }
            case "09-12": // 创建头像后刷新提示
            {
                if (m_isShow ) {
                    m_ui.GetWidget("iconHintCreateAvatar").SetEnable(string.IsNullOrEmpty(m_pxProfile.PROFILE_VO.m_avatarDoctor));
                }
                break;
            }

            case "11-87":// 输入完成
            {
                // Every 11-87 unfreezes first, matching the freezeUI calls made before each 11-86
                // in the create, rename and code-entry flows.
                unfreezeUI();
                if (m_inRename) {
                    onRenameDone();
                }

                // 输入代码
                if (m_inInputCode) {
                    m_inInputCode = false;
                    onInputCodeDone();
                }
                break;
            }
            // 生成头像二维码结果
            case "01-23": 
            {
                // 11-45 closes the loading shown by the 11-44 sent before 01-22.
                if (m_isShow) {
                    SendNotification("11-45");
                    bool resultValue = notification.Type == "true";
                    // The body must be a boxed DateTime. It is stored for the 18-xx notifications
                    // sent later in the scan flow.
                    m_netTime = (DateTime)notification.Body;
                    // QR-generation continuation. On success it resumes, closes the screen with
                    // 11-16 and sends 18-03 with the network time. On failure it hides the screen
                    // and shows a text_642 message.
                    if (m_inGenAvatarQr) {
                        m_inGenAvatarQr = false;
                        if (resultValue) {
                            resumeUI();
                            returnUI("11-16", true);
                            SendNotification("18-03", m_netTime);
                            
                        }
                        else {
                            hideUI();
                            SendNotification("11-17", 
                                new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("text_642")));
                        }
                    }
                    // Checked separately from the QR-generation flag, so if both were set, both
                    // continuations would run on the same 01-23.
                    if (m_inPreScan) {
                        m_inPreScan = false;
                        if (resultValue)
                        {
                            if(GameDefines.CAN_USE_QRCODE)
                            {
                                m_inScan = true;

                                hideUI();
                                SendNotification("11-42");
                            }
                            else
                            {
                                // Code entry reuses the rename input field: it is cleared here,
                                // and onInputCodeDone later reads its label text as the entered
                                // code.
                                freezeUI();
                                m_inInputCode = true;
                                UIInput codeInputer = m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).GetPanel("AvatarInfo").GetWidget<UIInput>("txtRenameInput");
                                codeInputer.label.text = "";
                                codeInputer.value = "";
                                SendNotification("11-86", codeInputer);
                            }
                        }
                        else {
                            hideUI();
                            SendNotification("11-17",
                                new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("text_643")));
                        }
                    }
                }
                break;
            }
            case "11-34": // 恢复并关闭界面
            {
                if (m_isShow ) {
                    // Resumes first if hidden, so the screen is in its normal state before
                    // returnUI closes it.
                    if (m_isHide) {
                        resumeUI();
                    }
                    returnUI("11-16", true);
                }
                break;
            }

            case "01-08": // 界面可操作时关闭院长室
            {
                // Closes only when the screen is visible, not hidden and not frozen. Outside the
                // tutorial, 22-07 is also sent with type "sp".
                if (m_isShow && !m_isHide && !m_freeze) {
                    returnUI("11-16", true);
                    if (!m_pxBridge.IN_TUTORIAL) {
                        SendNotification("22-07", null, "sp");
                    }
                }
                break;
            }
            case "11-115":
            {
                if (m_isShow) {
                    resumeUI();
                }
                break;
            }
        
        }
    }
    // called when Mediator is registered.
    public override void OnRegister()
    {
        // 加载主UI
        initUI(false, true);
        
        //初始化数据层
        initProxy("proxy_profile","proxy_secretary", "proxy_hospital", "proxy_map_region", "proxy_sickroom", "proxy_sick", "proxy_doctor", "proxy_save_data", "proxy_timeline", "proxy_remote_config", "proxy_name");
        
        // All flow flags start cleared, so no 01-23 or 11-87 is routed to a continuation before a
        // flow sets its flag.
        m_inPreScan = false;
        m_inScan = false;
        m_inRename = false;
        m_inGenAvatarQr = false;
        m_inInputCode = false;
    }

    protected void onTabChanged(int index, string tabName)
    {
        if (tabName == TAB_OFFICE) {
            SendNotification("13-11"); }
    }

    // 加载秘书事务数据
    protected void loadSecretaryAffairs()
    {
        // Each affair at list index i drives the widgets suffixed with i, for example
        // txtRestTicket0 and AffairItem0.
        BaseContainer secretariat = m_ui.GetPanel(TAB_SECRETARIAT);

        List<SecretaryVO> secretaryInfo = m_pxSecretary.SECRETARY_AFFAIR_LIST;
        for (int i = 0; i < secretaryInfo.Count; i++)
        {
            SecretaryVO affair = secretaryInfo[i];

            int ticketCount = 0;
            // Ticket indexes 0 to 3 map to the four profile ticket counts; any other index leaves
            // ticketCount at 0, so the price is shown. For example, m_ticketIndex 1 with 3
            // long-sleep tickets shows "3" in txtRestTicket and hides txtLabel.
            switch (affair.m_ticketIndex)
            {
                case 0: ticketCount = m_pxProfile.PROFILE_VO.m_shortSleepTicket; break;
                case 1: ticketCount = m_pxProfile.PROFILE_VO.m_longSleepTicket; break;
                case 2: ticketCount = m_pxProfile.PROFILE_VO.m_shortHarvestTicket; break;
                case 3: ticketCount = m_pxProfile.PROFILE_VO.m_longHarvestTicket; break;
            }
            if (ticketCount > 0)
            {
                secretariat.GetWidget("txtRestTicket" + i).SetEnable(true);
                secretariat.GetWidget("txtLabel" + i).SetEnable(false);
                secretariat.GetWidget("txtRestTicket" + i).SetValue(ticketCount.ToString());
            }
            else
            {
                secretariat.GetWidget("txtRestTicket" + i).SetEnable(false);
                secretariat.GetWidget("txtLabel" + i).SetEnable(true);
                secretariat.GetWidget("txtLabel" + i).SetValue(affair.m_price._value.ToString());
            }

            
                                
            secretariat.GetWidget("txtPrice" + i).SetValue(Localization.Get(affair.m_desc.GetOriginalString()));
            // The callback captures this iteration's affair and ticketCount. The count stays at
            // the value read when the list was loaded, which happens on each 11-15.
            secretariat.GetWidget("AffairItem" + i).SetButtonCallback(delegate () {


                // Affair 0 (sleep per the comment) is refused with a message when CanSleep is
                // false, before any ticket or price check.
                if(affair.m_affair == 0)//如果是休眠
                {
                    if(!m_pxProfile.CanSleep())
                    {
                        SendNotification("11-17",
                                new MsgBoxInfo(Localization.Get("text_225"), 
                                                Localization.Get("leo_118")));
                        return;
                    }
                }

                // With a ticket, the affair is used and the screen closed without any money check.
                if (ticketCount > 0)
                {
                    SendNotification("04-02",affair);
                    returnUI("11-16", true);
                }
                else
                {
                    // Diamond prices of 50 or more first ask for confirmation, and the money check
                    // runs inside the yes callback. For example, 50 diamonds shows the box; 49
                    // goes straight to the check below.
                    if (affair.m_price._unit == PriceType.DIAMOND && affair.m_price._value >= 50)
                    {
                        SendNotification("11-17",
                        new MsgBoxInfo(Localization.Get("text_225"), String.Format(Localization.Get("leo_263"), affair.m_price.ToString()), delegate () {
                            if (!GameUtils.CheckIfMoneyInsufficient(m_pxProfile, affair.m_price,
                            new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
                            {
                                SendNotification("04-02", affair);
                                returnUI("11-16", true);
                            }

                        }, delegate () { }, false, false).SetButtonsText(Localization.Get("text_63"),  //Yes
                            Localization.Get("text_62")));   //No   
                    }
                    else
                    {
                        // 金额足够时使用
                        if (!GameUtils.CheckIfMoneyInsufficient(m_pxProfile, affair.m_price,
                            new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
                        {
                            // 04-02 is sent and the screen closed only when
                            // CheckIfMoneyInsufficient returns false.
                            SendNotification("04-02", affair);
                            returnUI("11-16", true);
                        }
                    }
                }
            });
        }
    }

    // 创建头像昵称
    protected void onCreateAvatar()
    {
        // 先检查是否合法字符
        string name = m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).GetPanel("CreateAvatar").GetWidget<UIInput>("txtAvatarName").value;

        // Empty or all-blank names return silently and the create panel stays open.
        if (string.IsNullOrEmpty(name)||GameUtils.IsBlankString(name))// 增加头尾是空格情况
            {return;}

        // 如果是直接输入就需要做一个字符的FilterString
        name = m_pxName.FilterString(name);
 
        // 创建头像昵称
        SendNotification("09-12", null, name);
        // 显示头像界面
        m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).ShowTab("AvatarInfo");
        // After 09-12, the panel switches to AvatarInfo and is refreshed.
        // SyncSelfAvatarDoctor(true) is then called on the doctor proxy.
        refreshAvatarInfo();
        m_pxDoctor.SyncSelfAvatarDoctor(true);
    }
    protected void refreshAvatarInfo()
    {
        // With no avatar doctor id there is nothing to show, so the panel keeps whatever it
        // displayed before.
        if (string.IsNullOrEmpty(m_pxProfile.PROFILE_VO.m_avatarDoctor)) {
            return;
        }
        // 获得头像医生
        DoctorVO avatarDoctor = m_pxDoctor.GetDoctorById(m_pxProfile.PROFILE_VO.m_avatarDoctor);

        //头像
        m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).GetPanel("AvatarInfo").GetWidget("DoctorAvatar").SetValue(avatarDoctor);
        

        BaseContainer panelAvatarInfo = m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).GetPanel("AvatarInfo");


        UICommonMethod.SetHandbookDoctorInfos(panelAvatarInfo, avatarDoctor);
        
        panelAvatarInfo.GetWidget<SkilledField>("SkilledField").SetHandBookDoctorSkill2(avatarDoctor, false);
        panelAvatarInfo.GetWidget<PropertyField>("PropertyField").SetDoctorProperty(avatarDoctor);

        // The free-reset and free-rename icons show only when the matching ticket count is above
        // 0, and the counts are written only in that case.
        panelAvatarInfo.GetWidget("iconFreeReset").SetEnable(m_pxProfile.PROFILE_VO.m_resetDoctorTiekct > 0);
        panelAvatarInfo.GetWidget("iconFreeRename").SetEnable(m_pxProfile.PROFILE_VO.m_renameDoctorTicket > 0);

        if (m_pxProfile.PROFILE_VO.m_resetDoctorTiekct > 0)
        {
            panelAvatarInfo.GetWidget("txtResetTicketNumber").SetValue(m_pxProfile.PROFILE_VO.m_resetDoctorTiekct.ToString());
        }

        if (m_pxProfile.PROFILE_VO.m_renameDoctorTicket > 0)
        {
            panelAvatarInfo.GetWidget("txtRenameTicketNumber").SetValue(m_pxProfile.PROFILE_VO.m_renameDoctorTicket.ToString());
        }
    }

    /// <summary>
    /// 生成头像二维码
    /// </summary>
    protected void onGenerateAvatarQRCode()
    {
        // The flag is set before 01-22 so that the 01-23 result is routed to the QR-generation
        // branch.
        m_inGenAvatarQr = true;
        hideUI();
        SendNotification("11-44");
        SendNotification("01-22");
    } // end onGenerateAvatarQRCode()

    protected void onScan()
    {
        // Return codes 1, 2 and 3 block the scan with a message; any other value lets it proceed.
        int retCode = m_pxDoctor.CheckIfCanScanFriendsDoctor();
        if (retCode == 1)
        {   // OverLimit
            hideUI();
            // The limit shown is the unlocked sickroom count divided by 4, rounded up. For
            // example, 9 rooms gives 2.25, shown as 3.
            int roomMaxNum = Mathf.CeilToInt(m_pxSickroom.UNLOCKED_SICKROOMS.Count/4f);
            SendNotification("11-17",
                    new MsgBoxInfo(Localization.Get("text_225"), string.Format(Localization.Get("text_629"), roomMaxNum)));
        }
        else if (retCode == 2)
        {   // Scaned this month
            hideUI();
            SendNotification("11-17",
                new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("text_327")));
        }
        else if (retCode == 3)
        {   // Scaned recently
            hideUI();
            SendNotification("11-17",
                new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("text_328")));
        }
        else
        {   // Can Scan
            m_inPreScan = true;
            // Only the QR path hides the screen here. Without QR support it stays visible until
            // 01-23 freezes it for code entry.
            if (GameDefines.CAN_USE_QRCODE) {
                hideUI();
            }

            SendNotification("11-44");
            SendNotification("01-22");
        }
    } // end onScan()

    protected void onResetAvatar()
    {
        hideUI();

        // 重置头像弹窗
        Price resetPrice = new Price((Facade.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy).GetNumParam1("ResetDoctorCost", 50f), 1);
        string content = m_pxProfile.PROFILE_VO.m_resetDoctorTiekct > 0 ? String.Format(Localization.Get("text_639"), m_pxProfile.PROFILE_VO.m_resetDoctorTiekct) : String.Format(Localization.Get("text_632"), resetPrice.ToString());
        SendNotification("11-17",
            new MsgBoxInfo(Localization.Get("text_225"), content, delegate () {
               SendNotification("09-19");
            }, delegate () { }, false, false));
        
    }// end onResetAvatar()

    protected void onRenameAvatar()
    {
        hideUI();
        RemoteConfigProxy remote = Facade.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
        // The rename cost comes from RenameDoctorCost, defaulting to 200.
        Price renamePrice = new Price(remote.GetNumParam1("RenameDoctorCost", 200f), 1);
        string content = m_pxProfile.PROFILE_VO.m_renameDoctorTicket > 0 ? String.Format(Localization.Get("text_638"), m_pxProfile.PROFILE_VO.m_renameDoctorTicket) : String.Format(Localization.Get("text_637"), renamePrice.ToString());
        SendNotification("11-17",
            new MsgBoxInfo(Localization.Get("text_225"), content, delegate ()
            {

                // 判断金额是否足够
                if (m_pxProfile.PROFILE_VO.m_renameDoctorTicket <= 0 && m_pxProfile.PROFILE_VO.getGemNum(false) < renamePrice._value)
                {
                    // 豆子不足
                    SendNotification("11-17",
                        new MsgBoxInfo(Localization.Get("text_192"), string.Format(Localization.Get("text_640"), renamePrice.ToString())));
                    return;
                }
            
                // 冻结界面
                freezeUI();
                // 设置修改status
                m_inRename = true;
                // 先显示
                UIInput renameInputer = m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).GetPanel("AvatarInfo").GetWidget<UIInput>("txtRenameInput");

                SendNotification("11-86", renameInputer);
            }, delegate () { }, false, false));
        
    }// end onRenameAvatar()

    // 改名确定
    protected void onRenameDone()
    {
        m_inRename = false;
        // The label text, not the input value, is filtered and sent as the new name with 09-21.
        string newName = m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).GetPanel("AvatarInfo").GetWidget<UIInput>("txtRenameInput").label.text;
        newName = m_pxName.FilterString(newName);
        SendNotification("09-21", null, newName);
    }// end onRenameDone()

    /// <summary>
    /// 跳转到换头像
    /// </summary>
    protected void onChangeCloth()
    {
        // 11-114 carries the avatar doctor id. onCloseChangeCloth later restores the panels
        // through the office tab listener.
        SendNotification("11-114", m_pxProfile.PROFILE_VO.m_avatarDoctor);
        hideUI();
    }

    protected void onCloseChangeCloth() {
        //变回院长
        m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).gameObject.SetActive(true);
        // Reactivates the info panel and the NPC anchor object.
        m_ui.transform.Find("Bg/NPC/anchor").gameObject.SetActive(true);
    }

    // 处理二维码：注意有离线情况
    protected void processQrCode(string code)
    {
        // Empty codes are ignored without resuming the screen.
        if (string.IsNullOrEmpty(code)) {
            return;
        }

        // "ERR" is the value onInputCodeDone passes on request failure or empty data. Its message
        // box resumes the screen from its callback.
        if (code == "ERR")
        {
            SendNotification("11-17",
                new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("text_342"), delegate () { resumeUI();}));
        }
        else {
            // With the timeline available, a story-node code is refused if one was already scanned
            // today and otherwise sent with 18-06. Without the timeline, story-node codes are
            // always refused. Doctor and other codes are handled the same way in both cases.
            if (m_pxTimeline.IS_TIMELINE_AVAILABLE)
            {
                if (GameUtils.IsStoryNodeCode(code)) {
                    if (GameUtils.IsToday(m_pxProfile.PROFILE_VO.m_lastScanStoryNodeTime))
                    {
                        SendNotification("11-17",
                            new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("text_338")));
                    }
                    else {
                        SendNotification("18-06", m_netTime, code);
                    }
                }
                else if (GameUtils.IsDoctorCode(code)) {
                    // Sends LAST_QR_TEXT rather than code. On both the 11-43 and the code-entry
                    // paths, the two hold the same text when this runs.
                    SendNotification("18-04", m_netTime, m_pxBridge.LAST_QR_TEXT);// 添加好友
                }
                else {
                    SendNotification("18-07", null, code);// 获得短链接
                }
            }
            else
            {
                if (GameUtils.IsStoryNodeCode(code)) {
                    SendNotification("11-17", 
                        new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("text_622")));
                }
                else if (GameUtils.IsDoctorCode(code)) {
                    SendNotification("18-04", m_netTime, m_pxBridge.LAST_QR_TEXT);// 添加好友
                }
                else {
                    SendNotification("18-07", null, code); // 获得短链接
                }
            }
        }
    } // end processQrCode()


    // 在获得代码后调用
    protected void onInputCodeDone()
    {
        // The rename input's label text becomes the id value of the request address.
        string uUID = m_ui.GetWidget<TabPanel>(TAB_TOTAL_INFO).GetPanel("AvatarInfo").GetWidget<UIInput>("txtRenameInput").label.text;
        string url = "https://share.example/share.ashx?id=" + uUID;
        // 提交请求  方式： GET
        string reqContent = "";

        // 弹出loading
        SendNotification("11-44");
        
        // GET request with a 30 second timeout. The callback closes loading. Only a non-null
        // response with status 200 is deserialized; its data is stored in LAST_QR_TEXT and
        // processed, while empty data or any other outcome is processed as "ERR".
        PELTARO.PELTAROHttpRequest.MakeNormalRequest 
                ("getDoctorShortCode", "GET", url, reqContent, null, 30f, 
                    delegate (string result, HTTP.Response response) {


                        // 取消loading
                        SendNotification("11-45");
                        
                        // 如果请求结果正确，则调用
                        if (response != null && response.status == 200)
                        {
                            //反序列化为GenAvatarQRCmd.FetchResponse对象
                            GenAvatarQRCmd.FetchResponse webData = JsonConvert.DeserializeObject<GenAvatarQRCmd.FetchResponse>(response.Text);
                            
                            // 获得二维码
                            m_pxBridge.LAST_QR_TEXT = webData.data;

                            if (!string.IsNullOrEmpty(webData.data)) {
                                processQrCode(webData.data);
                            }
                            else {
                                processQrCode("ERR");
                            }
                        }//end if response
                        else
                        {
                            processQrCode("ERR");
                        }
                    }, null

                ); // call end

        // The screen is hidden immediately after the request starts, before the callback runs. The
        // ERR message box callback resumes it later.
        hideUI();
    }//end onInputCodeDone()


} // end class
