/*
 * Fills the detail page from the DoctorVO in its one notification: avatar, info labels and skill
 * field. The close button goes back through returnUI with "10-14", the same notification the
 * handbook list redraws on.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// One doctor of the doctor handbook (NotiConst.SHOW_DOCTOR_HANDBOOK_DETAIL_UI, body: DoctorVO):
/// the doctor's look, information and skills. Seeing the page clears its new mark ("10-14").
/// </summary>
public class DoctorHandBookDetailMediator : BaseMediator
{
    public new const string NAME = "DoctorHandbookDetailUI";

    public DoctorHandBookDetailMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { NotiConst.SHOW_DOCTOR_HANDBOOK_DETAIL_UI };
    }

    public override void OnRegister()
    {
        initUI();
        initProxy(ProxyName.DoctorProxy);
    }

    public override void HandleNotification(INotification notification)
    {
        DoctorVO doctor = notification.Body as DoctorVO;
        showUI();
        m_ui.GetWidget<DoctorUI>("DoctorAvatar").SetAvatar(doctor);
        UICommonMethod.SetHandbookDoctorInfos(m_ui, doctor);
        m_ui.GetWidget<SkilledField>("SkilledField").SetHandBookDoctorSkill2(doctor, false);
        m_ui.GetWidget("btnClose").SetButtonCallback(() => returnUI("10-14", true));
        // Remove is true only when the id was marked new, so "10-14" is sent once per newly seen
        // doctor, and the handbook list redraws its marks if it is shown.
        if (m_pxDoctor.HANDBOOK_NEWDOCTORS.Remove(doctor.m_uniqueID))
        {
            SendNotification("10-14");
        }
    }
}
