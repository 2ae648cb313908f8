/*
 * Fills the job fair screen from the recruit, doctor and profile proxies and answers its buttons.
 * Every show or refresh rebuilds the recruit types, the applicants and the hired/max count.
 * Recruiting, hiring and buying a doctor slot each send their notification and then refresh at
 * once, and "10-06" refreshes the screen while it is shown.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The job fair. NotiConst.SHOW_JOB_FAIR_UI opens it; BridgeProxy.SHOW_RECRUIT_TAB_FIRST opens it
/// on the recruit tab. A recruit type starts a recruit ("19-01"); an applicant is hired ("09-04").
/// </summary>
public class JobFairMediator : BaseMediator
{
    public new const string NAME = "JobFairUI";

    public JobFairMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { NotiConst.SHOW_JOB_FAIR_UI, NotiConst.HIDE_UI, NotiConst.REFRESH_DOCTOR_CARD };
    }

    public override void OnRegister()
    {
        initUI();
        initProxy(ProxyName.DoctorProxy, ProxyName.ProfileProxy, "proxy_recruit");
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotiConst.SHOW_JOB_FAIR_UI:
                showUI();
                // The recruit tab is asked for once; the flag is then cleared.
                m_pxBridge.SHOW_RECRUIT_TAB_FIRST = false;
                m_ui.GetWidget("btnClose").SetButtonCallback(onBack);
                refreshUI();
                break;
            case NotiConst.HIDE_UI:
                // Only a shown, not hidden screen goes back to the map; HIDE_UI shares "01-08"
                // with NotiConst.INTERFACE_PIC_GUIDE, so either name closes it.
                if (m_isShow && !m_isHide) onBack();
                break;
            case NotiConst.REFRESH_DOCTOR_CARD:
                // FireDoctorCmd sends "10-06" after a dismissal, so the doctor count here drops
                // without reopening the screen.
                if (m_isShow) refreshUI();
                break;
        }
    }

    protected void onBack()
    {
        returnUI(NotiConst.SHOW_HOSPITAL_MAP_UI, true);
    }

    /// <summary>The recruit types with their names and prices, and the running recruit's applicants.</summary>
    protected void refreshUI()
    {
        List<HireTypeVO> types = m_pxRecruit.RECRUIT_TYPE;
        m_ui.GetWidget<Loader>("RecruitTypes").Load(types.Count, (go, index) =>
        {
            HireTypeVO hireType = types[index];
            bool locked = m_pxRecruit.IsLockedRecruit(hireType.m_id);
            go.transform.Find("txtName").GetComponent<UILabel>().text = hireType.m_displayName;
            // Locked types show text_389 instead of a price. Money type 0 shows the coin cost and
            // any other value the gem cost, e.g. type 1 with a gem cost of 50 shows "50".
            go.transform.Find("txtCost").GetComponent<UILabel>().text = locked ? Localization.Get("text_389")
                : (hireType.m_hireMoneyType == 0 ? hireType.m_hireCoinCost : hireType.m_hireGemCost).ToString();
            UIButton button = go.GetComponent<UIButton>();
            // Clearing first leaves each item with only the handler added below, so an item wired
            // by an earlier refresh doesn't also fire its old one.
            button.onClick.Clear();
            if (!locked) button.onClick.Add(new EventDelegate(() => onRecruit(hireType)));
        });
        // With no running recruit an empty list is loaded, so no applicant items are shown.
        List<DoctorVO> applicants = m_pxRecruit.InRecruit() ? m_pxRecruit.APPLICANT : new List<DoctorVO>();
        m_ui.GetWidget<Loader>("Applicants").Load(applicants.Count, (go, index) =>
        {
            DoctorVO doctor = applicants[index];
            go.transform.Find("txtName").GetComponent<UILabel>().text = doctor.GetDisplayName();
            go.transform.Find("txtPrice").GetComponent<UILabel>().text = ((int)doctor.m_hirePrice).ToString();
            UIButton button = go.GetComponent<UIButton>();
            button.onClick.Clear();
            button.onClick.Add(new EventDelegate(() => onHire(doctor)));
        });
        m_ui.GetWidget("txtDoctorCount").SetValue(m_pxDoctor.HIRED_DOCTORS.Count + "/" + m_pxProfile.PROFILE_VO.m_maxDoctor);
    }

    protected void onRecruit(HireTypeVO hireType)
    {
        AudioMgr.SharedInstance.PlayButtonClickSE();
        // PureMVC runs the matching command inside SendNotification, so the refresh below already
        // sees the new recruit state.
        SendNotification("19-01", hireType);
        refreshUI();
    }

    protected void onHire(DoctorVO doctor)
    {
        AudioMgr.SharedInstance.PlayButtonClickSE();
        // No room for another doctor: the limit is shown instead, and its OK buys the next slot ("09-09").
        if (m_pxDoctor.HIRED_DOCTORS.Count >= m_pxProfile.PROFILE_VO.m_maxDoctor)
        {
            SendNotification(NotiConst.SHOW_MSGBOX, new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("text_226"), () =>
            {
                // The type is the current maximum as a string, e.g. "5" when five doctors are
                // allowed.
                SendNotification("09-09", null, m_pxProfile.PROFILE_VO.m_maxDoctor.ToString());
                refreshUI();
            }, () => { }));
            return;
        }
        // A true result stops the hire; the price carries the hire price as its first amount and 0
        // as its second.
        if (GameUtils.CheckIfMoneyInsufficient(m_pxProfile, new Price(doctor.m_hirePrice, 0),
            new MsgBoxInfo(Localization.Get("text_192"), Localization.Get("text_193"))))
        {
            return;
        }
        SendNotification("09-04", doctor, m_pxRecruit.RECRUIT_STATUS.m_curRecruitId);
        refreshUI();
    }
}
