using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The mission of an East-world city. "32-03" (type: city name) opens it.
/// </summary>
public class EastWorldMissionMediator : BaseMediator
{
    public new const string NAME = "EastWorldMissionUI";

    public EastWorldMissionMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "32-03" };
    }

    /// <summary>The city's mission and the doctors chosen to send.</summary>
    protected EastWorldMissionStatusVO m_mission;
    protected List<string> m_chosen = new List<string>();

    public override void OnRegister()
    {
        initUI(false, true);
        initProxy(new string[] { "proxy_eastworld_mission", "proxy_doctor", "proxy_profile" });
    }

    public override void HandleNotification(INotification notification)
    {
        m_mission = m_pxEastWorldMissionProxy.GetMissionByCityName(notification.Type);
        m_chosen.Clear();
        showUI(true, true);
        m_ui.GetWidget("txtCity").SetValue((string)m_pxEastWorldMissionProxy.GetCityById(m_mission.m_cityId).m_Name);
        // Doctors already on an East mission stay at home.
        List<string> doctors = m_pxDoctor.HIRED_DOCTORS.FindAll(id => !m_pxEastWorldMissionProxy.isOutWorkInEast(id));
        for (int i = 0; i < doctors.Count; i++)
        {
            string id = doctors[i];
            DoctorVO doctor = m_pxDoctor.GetDoctorById(id);
            m_ui.GetWidget("txtDoctor_" + i).SetValue(doctor.m_firstName + " " + doctor.m_lastName);
            m_ui.GetWidget("btnDoctor_" + i).SetButtonCallback(() =>
            {
                if (!m_chosen.Remove(id))
                    m_chosen.Add(id);
                refreshChosen();
            });
        }
        m_ui.GetWidget("btnGo").SetButtonCallback(send);
        m_ui.GetWidget("btnClose").SetButtonCallback(() => returnUI("32-04", true));
        refreshChosen();
    }

    protected void refreshChosen()
    {
        m_ui.GetWidget("txtChosen").SetValue(m_chosen.Count.ToString());
        m_ui.GetWidget("btnGo").SetButtonEnable(m_chosen.Count > 0);
    }

    /// <summary>The chosen doctors leave by car: the mission runs from now ("33-03" starts the car).</summary>
    protected void send()
    {
        if (m_chosen.Count == 0)
            return;
        m_mission.m_doctorInfoStr = new List<string>(m_chosen);
        m_mission.m_status = (int)EastWorldMissionStatus.Send;
        m_mission.m_startTime = m_pxProfile.PROFILE_VO.m_time;
        m_mission.m_carTime = CAR_TIME;
        m_mission.m_carName = m_pxEastWorldMissionProxy.GetRandomCar();
        returnUI("32-04", true);
        SendNotification("33-03", m_mission);
    }

    /// <summary>Seconds of the car's trip to the city.</summary>
    public const float CAR_TIME = 60f;
}
