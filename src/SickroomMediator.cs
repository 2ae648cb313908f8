using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// One sickroom on the map, registered as "mediator_sickroom_" plus the room id.
/// </summary>
public class SickroomMediator : BaseMediator
{
    public new const string NAME = "mediator_sickroom_";

    protected string m_sickroomId;

    protected bool m_isCurrentPatientVIP;

    protected int m_sickroomCenterX;

    protected int m_sickroomCenterY;

    public SickroomMediator(string sickroomId, GameObject viewComponent) : base(NAME + sickroomId, viewComponent)
    {
        m_sickroomId = sickroomId;
        m_viewObject = viewComponent;
    }

    /// <summary>
    /// Whether the room's current patient is the VIP.
    /// </summary>
    public bool IsCurrentPatientVIP
    {
        get { return m_isCurrentPatientVIP; }
    }

    /// <summary>
    /// The map grid cell at the centre of the room.
    /// </summary>
    public int SICKROOM_CENTER_X
    {
        get { return m_sickroomCenterX; }
    }

    public int SICKROOM_CENTER_Y
    {
        get { return m_sickroomCenterY; }
    }

    /// <summary>The room's centre is the middle cell of its item on the map; a tap on the item enters the
    /// room and harvests it ("02-01").</summary>
    public override void OnRegister()
    {
        initProxy("proxy_hospital", "proxy_sickroom", "proxy_profile");
        StaticItemVO item = m_pxHospital.TILE_MAP.m_tileMapVO.m_staticItems.Find(x => x.m_roomID == m_sickroomId);
        m_sickroomCenterX = item.m_x + item.m_width / 2;
        m_sickroomCenterY = item.m_y + item.m_height / 2;
        foreach (MapRegion region in m_pxHospital.TILE_MAP.m_mapRegions)
            foreach (IStaticMapItem mapItem in region.m_staticItems)
                if (mapItem.STATIC_ITEM_VO == item)
                {
                    mapItem.CLICK_CALLBACK = () => SendNotification("02-01", true, m_sickroomId);
                    m_mapItems.Add(mapItem);
                }
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "01-05", "01-06" };
    }

    /// <summary>The room's second ("01-05"), or a sleep's seconds at once ("01-06" of type "sleep"): building (2)
    /// ends in 6 and upgrading (5) in the next level and 7 when GetSickroomProgress reaches 1; a working room (3) with
    /// its doctor sleeps full (4) after its working time, and is harvested at once in auto-harvest mode. "06-09"
    /// ticks the open panel's progress.</summary>
    public override void HandleNotification(INotification notification)
    {
        SickroomStatusVO status = m_pxSickroom.GetSickroomStatusById(m_sickroomId);
        // "01-06" of a sleep runs its seconds at once; the clock's own "01-06" is already counted by "01-05".
        int seconds = notification.Name == "01-05" ? 1 : notification.Type == "sleep" ? (int)(float)notification.Body : 0;
        if (seconds == 0) return;
        bool ran = false;
        for (int i = 0; i < seconds && (status.m_status == 2 || status.m_status == 5 || (status.m_status == 3 && !string.IsNullOrEmpty(status.m_doctor))); i++)
        {
            ran = true;
            status.m_processTime += 1f;
            if (status.m_status == 3) TreatPatient(status);
            if (status.m_status == 3 && status.m_processTime >= m_pxSickroom.GetTheoryWorkingTime(m_sickroomId))
                m_pxSickroom.ChangeSickroomStatus(m_sickroomId, GameConst.SICKROOM_STATUS_FULL);
            else if (status.m_status != 3 && m_pxSickroom.GetSickroomProgress(m_sickroomId) >= 1f)
            {
                status.m_processTime = 0;
                if (status.m_status == 5) status.m_level++;
                m_pxSickroom.ChangeSickroomStatus(m_sickroomId, status.m_status == 2 ? 6 : 7);
                // A finished building waits to be cleaned; the tutorial goes on from here ("11-13").
                if (status.m_status == 6) SendNotification("11-13", null, m_sickroomId);
            }
        }
        if (ran) SendNotification("06-09", null, m_sickroomId);
        if (status.m_status == GameConst.SICKROOM_STATUS_FULL && m_pxProfile.InAutoHarvestMode())
        {
            m_pxSickroom.HarvestSickroom(m_sickroomId);
            m_pxSickroom.RefreshSickroomStar(m_sickroomId);
        }
        foreach (IStaticMapItem mapItem in m_mapItems)
            mapItem.SetSickroomStatus(status, m_pxProfile.InAutoHarvestMode());
        // A working room takes its patients in one at a time: each arrives at the waiting area (item type 1),
        // waits there and walks into the room; treated, it walks back out and leaves the map (TreatPatient).
        if (status.m_status == 3 && !string.IsNullOrEmpty(status.m_doctor) && (m_patient == null || !m_patient.gameObject.activeSelf))
        {
            WaittingArea waiting = m_pxHospital.GetStaticItemPosition(1);
            SendNotification("05-01", "Hospital", m_sickroomId);
            m_patient = m_pxBridge.CREATED_PATIENT;
            m_isCurrentPatientVIP = m_patient.IS_VIP;
            m_pxHospital.TILE_MAP.AddMoveableItem(m_patient, waiting);
            m_patient.StopWalk(PATIENT_WAITING_TIME);
            m_patient.AddDest(new WaittingArea(m_sickroomCenterX, m_sickroomCenterY));
            m_patient.IDLE_IS_DEATH = false;
        }
    }

    /// <summary>A working room treats one patient at a time (m_patientProcessTime of m_patientNeedTime, a therapy time
    /// between the room's shortest with its doctor and its longest). Each pays its income and waits to be harvested; one
    /// in m_misdiagnosisRate is misdiagnosed (counted for the hospital, which brings the medical troubles, and for the
    /// doctor), the others are cured.</summary>
    protected void TreatPatient(SickroomStatusVO status)
    {
        // The doctor's day (today's star): the seconds worked, the patients and the income they pay.
        DoctorVO doctor = (Facade.RetrieveProxy("proxy_doctor") as DoctorProxy).GetDoctorById(status.m_doctor);
        if (doctor != null) doctor.m_todayWorkingTime += 1f;
        status.m_patientProcessTime += 1f;
        if (status.m_patientProcessTime < status.m_patientNeedTime)
            return;
        if (status.m_patientNeedTime > 0)
        {
            float coin = m_pxSickroom.GetPerPatientIncomeWithDoctor(m_sickroomId, status.m_doctor);
            float butter = m_pxSickroom.GetPerPatientButterWithDoctor(m_sickroomId, status.m_doctor);
            status.m_unharvestSickman++;
            status.m_unharvestCoin += coin;
            status.m_unharvestButter += butter;
            if (doctor != null) { doctor.m_todayIncomeCoin += coin; doctor.m_todayIncomeButter += butter; }
            bool misdiagnosed = UnityEngine.Random.value < status.m_misdiagnosisRate;
            if (misdiagnosed) m_pxProfile.PROFILE_VO.m_misdiagnoseNum++;
            else status.m_sickmanFinish++;
            if (doctor != null && misdiagnosed) doctor.m_todayMisdiagnose++;
            else if (doctor != null) doctor.m_todayFinishPatient++;
            // The room's patient comes out with its look (misdiagnosed, cured, or cured with its illness's gift at
            // the gift's chance: a tap collects it) and leaves by the waiting area.
            if (m_patient != null && m_patient.gameObject.activeSelf && !m_patient.IDLE_IS_DEATH)
            {
                CollectibleGiftVO gift = (Facade.RetrieveProxy("proxy_patient_gift") as PatientGiftProxy).GetCollectibleGiftById(m_patient.m_patientVO.m_collectibleGiftID);
                if (misdiagnosed) { m_patient.AddFinishEmoji(false); m_patient.ShowMissEffect(); }
                else if (gift != null && UnityEngine.Random.value < gift.m_droppedPossibility) m_patient.AddGiftEmoji();
                else { m_patient.AddFinishEmoji(true); m_patient.ShowHappyEffect(); }
                m_patient.AddDest(m_pxHospital.GetStaticItemPosition(1));
                m_patient.IDLE_IS_DEATH = true;
            }
        }
        status.m_patientProcessTime = 0;
        status.m_patientNeedTime = UnityEngine.Random.Range(m_pxSickroom.GetPerPatientMinTherapyTimeWithDoctor(m_sickroomId, status.m_doctor), m_pxSickroom.GetPerPatientMaxTherapyTime(m_sickroomId));
    }

    protected const float PATIENT_WAITING_TIME = 5f;

    protected Patient m_patient;

    protected List<IStaticMapItem> m_mapItems = new List<IStaticMapItem>();
}
