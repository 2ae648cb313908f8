/*
 * Lists every doctor the doctor proxy knows, hired or not, one Loader row per index. Opening sends
 * "09-14" before drawing, so the list exists first. "10-14" redraws the list only while it is
 * shown, and HIDE_UI closes it only when it is up and not already hidden.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The doctor handbook (all doctors). NotiConst.SHOW_DOCTOR_HANDBOOK_UI opens it from the game
/// menu: every doctor of the recruit groups and the special ones ("09-14" builds the list once);
/// those ever hired show their name and open their page, new entries are marked.
/// </summary>
public class DoctorHandbookMediator : BaseMediator
{
    public new const string NAME = "DoctorHandbookUI";

    public DoctorHandbookMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { NotiConst.SHOW_DOCTOR_HANDBOOK_UI, NotiConst.HIDE_UI, "10-14" };
    }

    public override void OnRegister()
    {
        initUI();
        initProxy(ProxyName.DoctorProxy);
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotiConst.SHOW_DOCTOR_HANDBOOK_UI:
                SendNotification("09-14");
                showUI();
                m_ui.GetWidget("btnClose").SetButtonCallback(() => returnUI(NotiConst.SHOW_HOSPITAL_MAP_UI, true));
                refreshUI();
                break;
            case NotiConst.HIDE_UI:
                if (m_isShow && !m_isHide) returnUI(NotiConst.SHOW_HOSPITAL_MAP_UI, true);
                break;
            case "10-14":
                if (m_isShow) refreshUI();
                break;
        }
    }

    protected void refreshUI()
    {
        List<DoctorVO> doctors = m_pxDoctor.ALL_HIRED_UNHIRED_DOCTORS;
        int known = 0;
        // known is counted inside the row callback, so the total below is complete only if Load
        // has run the callback for all doctors.Count rows by the time it returns.
        m_ui.GetWidget<Loader>("Container").Load(doctors.Count, (go, index) =>
        {
            DoctorVO doctor = doctors[index];
            bool hired = m_pxDoctor.HANDBOOK_DOCTORS.Contains(doctor.m_uniqueID);
            if (hired) known++;
            // A doctor never hired shows "???" and gets no click handler below, so only hired
            // doctors open the detail page.
            go.transform.Find("txtName").GetComponent<UILabel>().text = hired ? doctor.GetDisplayName() : "???";
            go.transform.Find("iconNew").gameObject.SetActive(m_pxDoctor.HANDBOOK_NEWDOCTORS.Contains(doctor.m_uniqueID));
            UIButton button = go.GetComponent<UIButton>();
            // Clearing first keeps a redraw from adding a second handler to a row that already had
            // one.
            button.onClick.Clear();
            if (hired) button.onClick.Add(new EventDelegate(() => {
                AudioMgr.SharedInstance.PlayButtonClickSE();
                SendNotification(NotiConst.SHOW_DOCTOR_HANDBOOK_DETAIL_UI, doctor);
            }));
        });
        m_pxDoctor.HANDBOOKNUM = known;
        // The count is written as known/total; for example, 12 hired of 40 gives "12/40", and the
        // same 12 is stored in HANDBOOKNUM.
        m_ui.GetWidget("txtCount").SetValue(known + "/" + doctors.Count);
    }
}
