/*
 * Lets the player pick which hired doctor staffs a sickroom, comparing the room's figures with and
 * without that doctor before dispatching. A SHOW_DISPATCH_DOCTOR_UI notification whose Type
 * carries the sickroom id sets the room, its sick id and its current doctor. It then sorts the
 * hired doctors and loads one card per doctor through onSetDoctor. Card clicks, room arrows and
 * sort arrows change the mediator's fields and then send refresh notifications that this same
 * mediator handles, so most redraws pass through HandleNotification. refreshSubInfo must run after
 * the selection changes, because it checks that the chosen doctors are still hired and rebuilds
 * every comparison text.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using DG.Tweening;


public class DispatchDoctorMediator : BaseMediator
{
    /// <summary>
    /// Id of the sickroom being staffed; it also filters REFRESH_DISPATCH_DOCTOR_UI, which only
    /// acts when the notification Type equals it.
    /// </summary>
    protected string m_sickroomId;
    /// <summary>
    /// Taken from the sickroom's m_sickName; it keys the doctors' m_sickExp, the sort and the
    /// misdiagnosis calculation.
    /// </summary>
    protected string m_sickId;
    /// <summary>
    /// Doctor whose card is toggled on; it can differ from m_curSickroomDoctor, and that difference
    /// decides whether btnSelect or btnUnselect is shown. Null or empty stands for no doctor.
    /// </summary>
    protected string m_selectedDoctorId;
    /// <summary>
    /// Doctor already working in the room, read from the sickroom status; refreshSubInfo clears it,
    /// along with the selection, once that doctor is no longer hired.
    /// </summary>
    protected string m_curSickroomDoctor;

    /// <summary>
    /// Sort modes in the order the sort arrows cycle through them; each value goes to SortDoctors
    /// and also indexes GameDefines.SORT_FUNC_NAME for the label.
    /// </summary>
    protected int[] m_sortType = new int[] { 7, 0, 3, 1, 4, 5, 6 };
    /// <summary>
    /// Index into m_sortType, kept between showings and wrapped by onSortL and onSortR.
    /// </summary>
    protected int m_currentSortType;

    /// <summary>
    /// Counts UPDATE_COUNTER notifications since the last info page change; reset on each show.
    /// </summary>
    protected int m_tickPassed = 0;

    /// <summary>
    /// Index of the visible info page, 0 to 2.
    /// </summary>
    protected int m_curPage;


    public DispatchDoctorMediator(GameObject viewComponent) : base(Resource.UI.DispatchDoctorUI, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>{  NotiConst.SHOW_DISPATCH_DOCTOR_UI,
                                  NotiConst.HIDE_UI,
                                  NotiConst.REFRESH_DISPATCH_DOCTOR_UI,
                                  NotiConst.REFRESH_DOCTOR_CARD,
                                  NotiConst.REFRESH_SUBINFO,
                                  NotiConst.RESUME_UI,
                                  NotiConst.UPDATE_COUNTER
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotiConst.SHOW_DISPATCH_DOCTOR_UI:
                showUI();
                // The Type string carries the sickroom id, so it must be stored before the lookups
                // below use it.
                m_sickroomId = notification.Type;
                m_sickId = m_pxSickroom.GetSickroomById(m_sickroomId).m_sickName;
                // The selection starts on the room's current doctor, so that doctor's card opens
                // toggled and unselect is the button offered.
                m_selectedDoctorId = m_curSickroomDoctor = m_pxSickroom.GetSickroomStatusById(m_sickroomId).m_doctor;
                m_ui.GetWidget(WidgetName.btnSelect).SetButtonCallback(onDispatch);
                m_ui.GetWidget(WidgetName.btnSelect).SetEnable(true);
                m_ui.GetWidget(WidgetName.btnSelect).SetButtonEnable(false);
                m_ui.GetWidget(WidgetName.btnUnselect).SetEnable(false);

                // Sorting has to happen before Load, because onSetDoctor maps each item index
                // straight to HIRED_DOCTORS[index].
                m_pxDoctor.SortDoctors(m_sortType[m_currentSortType], m_sickId);
                m_ui.GetWidget<Loader>(WidgetName.Container).Load(m_pxDoctor.HIRED_DOCTORS.Count, onSetDoctor);
                // With the selection equal to the current doctor, this leaves btnUnselect visible
                // and btnSelect hidden until another card is picked.
                m_ui.GetWidget(WidgetName.btnSelect).SetEnable(false);
                m_ui.GetWidget(WidgetName.btnUnselect).SetEnable(true);

                m_ui.GetWidget(WidgetName.btnLeftRoom).SetButtonCallback(onLeftSickroom);
                m_ui.GetWidget(WidgetName.btnRightRoom).SetButtonCallback(onRightSickroom);
                m_ui.GetWidget(WidgetName.btnHireNew).SetButtonCallback(onHireNewDoctor);
                m_ui.GetWidget(WidgetName.btnUnselect).SetButtonCallback(onSetEmpty);

                m_ui.GetWidget(WidgetName.btnSortL).SetButtonCallback(onSortL);
                m_ui.GetWidget(WidgetName.btnSortR).SetButtonCallback(onSortR);

                refreshUI();
                refreshSubInfo();
                // Info rotation restarts on page 0 with the other two pages invisible, the state
                // onChangeInfoPage steps on from.
                m_curPage = 0;
                m_tickPassed = 0;
                m_ui.GetWidget(WidgetName.infoPage1).SetAlpha(1);
                m_ui.GetWidget(WidgetName.infoPage2).SetAlpha(0);
                m_ui.GetWidget(WidgetName.infoPage3).SetAlpha(0);
                break;
            case NotiConst.HIDE_UI:
                if (m_isShow && !m_isHide)
                {
                    onBack();
                }
                break;
            case NotiConst.REFRESH_DISPATCH_DOCTOR_UI:
                // Notifications for other sickrooms are ignored; onLeftSickroom and
                // onRightSickroom send this with the new room id so the buttons refresh for it.
                if (notification.Type == m_sickroomId && m_isShow)
                {
                    refreshUI();
                    // Same button rule as onSelectChanged: picking the doctor already in the room
                    // offers unselect, any other pick offers dispatch.
                    if (m_curSickroomDoctor == m_selectedDoctorId)
                    {
                        m_ui.GetWidget(WidgetName.btnSelect).SetEnable(false);
                        m_ui.GetWidget(WidgetName.btnUnselect).SetEnable(true);
                    }
                    else
                    {
                        m_ui.GetWidget(WidgetName.btnSelect).SetEnable(true);
                        m_ui.GetWidget(WidgetName.btnSelect).SetButtonEnable(true);
                        m_ui.GetWidget(WidgetName.btnUnselect).SetEnable(false);
                    }
                }
                break;
            case NotiConst.REFRESH_DOCTOR_CARD:
                if (m_isShow)
                {
                    // Re-sorting before rebinding lets a changed sort mode or a new sick id
                    // reorder the cards.
                    m_pxDoctor.SortDoctors(m_sortType[m_currentSortType], m_sickId);
                    refreshDoctors();
                    refreshUI();
                }
                break;
            case NotiConst.REFRESH_SUBINFO:
                if (m_isShow)
                {
                    refreshDoctors();
                }
                break;
            case NotiConst.RESUME_UI:
                // Acts only when shown but hidden, as after returning from the doctor detail
                // screen opened by setCurrentDoctor.
                if (m_isShow && m_isHide)
                {
                    resumeUI();
                    refreshDoctors();
                    refreshUI();
                    refreshSubInfo();
                }
                break;
            case NotiConst.UPDATE_COUNTER:
                if (m_isShow)
                {
                    m_tickPassed++;
                    // The page turns every fifth tick: ticks 1 to 4 only count, and the fifth
                    // resets the count to 0 and calls onChangeInfoPage.
                    if (m_tickPassed >= 5)
                    {
                        m_tickPassed = 0;
                        onChangeInfoPage();
                    }
                }
                break;
        }
    }

    public override void OnRegister()
    {
        initUI();
        initProxy(ProxyName.DoctorProxy,
                  ProxyName.SickroomProxy,
                  ProxyName.SickProxy,
                  ProxyName.HospitalProxy,
                  ProxyName.MissionProxy,
                  ProxyName.EastWorldMissionProxy);
    }

    protected void onBack()
    {
        returnUI(NotiConst.SHOW_HOSPITAL_MAP_UI, true);
    }

    protected void refreshUI()
    {
        // Writes the room title, the current sort name and whether the hire hint flashes; the
        // doctor cards and comparison texts are left to other methods.
        SickroomVO sickroomVO = m_pxSickroom.GetSickroomById(m_sickroomId);
        m_ui.GetWidget(WidgetName.txtSickroom).SetValue(string.Format(Localization.Get(LocalizeKey.text_89), sickroomVO.m_displayName));
        m_ui.GetWidget(WidgetName.txtSortType).SetValue(Localization.Get(GameDefines.SORT_FUNC_NAME[m_sortType[m_currentSortType]]));
        m_ui.GetWidget(WidgetName.flashHireNew).SetEnable(m_pxMission.IsInHireHintMode());
    }
    /// <summary>
    /// Loader callback for one card, binding item index to HIRED_DOCTORS[index], so the list must
    /// be sorted before loading. It sets the click handler, the experience for the current sick,
    /// the toggle and the marker for the room's current doctor. It stores the index so
    /// refreshDoctors can rebind the card later.
    /// </summary>
    protected void onSetDoctor(GameObject go, int index)
    {
        DoctorCardItem doctorCard = go.GetComponent<DoctorCardItem>();
        UIToggle toggle = go.GetComponent<UIToggle>();
        UIEventTrigger eventTrigger = go.GetComponent<UIEventTrigger>();
        // Clearing first matters because items are rebound many times; without it each rebind
        // would add another onSelectChanged handler.
        eventTrigger.onClick.Clear();
        eventTrigger.onClick.Add(new EventDelegate(onSelectChanged));
        string doctorId = m_pxDoctor.HIRED_DOCTORS[index];
        DoctorVO doctorVO = m_pxDoctor.GetDoctorById(doctorId);
        doctorCard.SetDoctor(doctorVO);
        // A doctor with no m_sickExp entry for this sick shows zero experience.
        if (doctorVO.m_sickExp.ContainsKey(m_sickId))
        {
            doctorCard.SetSkillExp(true, doctorVO.m_sickExp[m_sickId], m_pxSick.GetSickById(m_sickId), doctorVO.m_skilledSick.Count > 0);
        }
        else
        {
            doctorCard.SetSkillExp(true, 0, m_pxSick.GetSickById(m_sickId), doctorVO.m_skilledSick.Count > 0);
        }
        doctorCard.SetTraining(false);
        toggle.Set(m_selectedDoctorId == doctorId, true);
        doctorCard.SetCurDoctor(doctorId == m_curSickroomDoctor);
        doctorCard.ITEM_INDEX = index;
    }

    protected void refreshDoctors()
    {
        // When the doctor count is unchanged, the existing card objects are rebound in place
        // through their stored ITEM_INDEX. A different count, as after hiring or firing, makes the
        // loader rebuild the list.
        int newCount = m_pxDoctor.HIRED_DOCTORS.Count;
        Loader loader = m_ui.GetWidget<Loader>(WidgetName.Container);
        if (newCount == loader.ITEM_LIST.Count)
        {
            foreach (GameObject go in loader.ITEM_LIST)
            {
                DoctorCardItem card = go.GetComponent<DoctorCardItem>();
                onSetDoctor(go, card.ITEM_INDEX);
            }
        }
        else
        {
            loader.Load(newCount, onSetDoctor);
        }
    }

    /// <summary>
    /// Runs on any card click and acts on the first card whose toggle is on. Clicking the already
    /// selected card opens that doctor's detail screen. Clicking another card moves the selection,
    /// refreshes the comparison texts and swaps the buttons.
    /// </summary>
    protected void onSelectChanged()
    {
        List<GameObject> itemList = m_ui.GetWidget<Loader>(WidgetName.Container).ITEM_LIST;
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].GetComponent<UIToggle>().value)
            {
                DoctorCardItem card = itemList[i].GetComponent<DoctorCardItem>();
                if (m_selectedDoctorId == card.m_doctorId)
                {
                    setCurrentDoctor(m_selectedDoctorId);
                }
                else
                {
                    AudioMgr.SharedInstance.PlayButtonClickSE();
                    m_selectedDoctorId = card.m_doctorId;
                    refreshSubInfo();
                    SendNotification("13-07");
                }
                // Sent for any non-empty selection, in both branches above.
                if (!string.IsNullOrEmpty(m_selectedDoctorId))
                    SendNotification(NotiConst.SHOW_HIRE_NEW_CARD);
                if (card.m_doctorId == m_curSickroomDoctor)
                {
                    m_ui.GetWidget(WidgetName.btnSelect).SetEnable(false);
                    m_ui.GetWidget(WidgetName.btnUnselect).SetEnable(true);
                }
                else
                {
                    m_ui.GetWidget(WidgetName.btnSelect).SetEnable(true);
                    m_ui.GetWidget(WidgetName.btnSelect).SetButtonEnable(true);
                    m_ui.GetWidget(WidgetName.btnUnselect).SetEnable(false);
                }
                break;
            }
        }
    }

    protected void onDispatch()
    {
        // A doctor reported as out working in the east is refused with a message box, and the
        // screen stays open.
        if (m_pxEastWorldMissionProxy.isOutWorkInEast(m_selectedDoctorId))
        {
            SendNotification(NotiConst.SHOW_MSGBOX, new MsgBoxInfo(Localization.Get(LocalizeKey.text_225), 
                Localization.Get(LocalizeKey.ew_35), null, null, false));
        }
        else
        {
            // An empty selection sends null as the body, the same body onSetEmpty sends; the
            // sickroom id goes as the Type.
            SendNotification(NotiConst.SICKROOM_DISPATCH_DOCTOR,
            string.IsNullOrEmpty(m_selectedDoctorId) ? null : m_pxDoctor.GetDoctorById(m_selectedDoctorId), m_sickroomId);
            onBack();
        }
    }

    /// <summary>
    /// Formats a number with up to two decimals. A whole value prints as an integer, so 4 gives
    /// "4". 3.5 formats as "3.50" and loses its single trailing zero to give "3.5", while 2.25
    /// stays "2.25".
    /// </summary>
    private string GetNumberString(float number)
    {
        int intN = Mathf.FloorToInt(number);
        if (number - intN > 0)
        {
            string floatN = number.ToString("0.00");
            if (floatN.EndsWith("0"))
            {
                floatN = floatN.Substring(0, floatN.Length - 1);
            }
            return floatN;
        }
        else
        {
            return intN.ToString();
        }
    }

    /// <summary>
    /// Values that round to zero or less, such as 0.4 or any negative, show a zero time; others are
    /// split into hours, minutes and seconds.
    /// </summary>
    private string GetTimeString(float second)
    {
        if (Mathf.RoundToInt(second) <= 0)
        {
            return GameUtils.GetTimeString(0f, 0, 0, 0);
        }
        else
        {
            int s, min, hour;
            GameUtils.SecondToTimeFormat(second, out s, out min, out hour);
            return GameUtils.GetTimeString(hour, min, s, 0);
        }

    }

    /// <summary>
    /// Rebuilds the comparison panel. Each stat shows the room's baseline and, when the picked
    /// doctor moves it by 0.01 or more, a colored sign and the size of the change. Smaller changes
    /// show the baseline alone, with empty sign and delta arguments.
    /// </summary>
    protected void refreshSubInfo()
    {
        BaseContainer ui = m_ui;
        
        // posHint and negHint are the color arguments passed into the localized templates; which
        // one a change gets depends on whether the change helps.
        string posHint = "31CC56";
        string negHint = "F86767";

        // Validation comes first because doctors can leave the hired list while this screen is
        // open. A selection that is no longer hired falls back to the room's doctor, and a room
        // doctor who is no longer hired clears both.
        if (!m_pxDoctor.HasHiredDoctor(m_selectedDoctorId))
        {
            m_selectedDoctorId = m_curSickroomDoctor;
        }
        if (!string.IsNullOrEmpty(m_curSickroomDoctor))
        {
            if (!m_pxDoctor.HasHiredDoctor(m_curSickroomDoctor))
            {
                m_curSickroomDoctor = null;
                m_selectedDoctorId = null;
            }
        }
        // Coin
        float coinIncome = m_pxSickroom.GetPerPatientIncome(m_sickroomId);
        // Example: a baseline of 10 and 12.5 with the doctor gives posHint, a plus sign and a
        // delta of "2.5".
        float coinIncomeWithDoctor = m_pxSickroom.GetPerPatientIncomeWithDoctor(m_sickroomId, m_selectedDoctorId);

        if (Mathf.Abs(coinIncomeWithDoctor - coinIncome) >= 0.01f)
        {
            bool isPos = coinIncomeWithDoctor > coinIncome;
            ui.GetWidget(WidgetName.txtIncomeCoin).SetValue(string.Format(Localization.Get(LocalizeKey.text_221), 
                                                                          GetNumberString(coinIncome),
                                                                          isPos ? posHint : negHint,
                                                                          isPos ? "+": "-",
                                                                          GetNumberString(Mathf.Abs(coinIncomeWithDoctor - coinIncome))));
        }
        else
        {
            ui.GetWidget(WidgetName.txtIncomeCoin).SetValue(string.Format(Localization.Get(LocalizeKey.text_221),
                                                                          GetNumberString(coinIncome),
                                                                          posHint, "", ""));
        }
        // Butter
        float butterIncome = m_pxSickroom.GetPerPatientButter(m_sickroomId);
        float butterIncomeWithDoctor = m_pxSickroom.GetPerPatientButterWithDoctor(m_sickroomId, m_selectedDoctorId);
        if (Mathf.Abs(butterIncomeWithDoctor - butterIncome) >= 0.01f)
        {
            bool isPos = butterIncomeWithDoctor > butterIncome;
            ui.GetWidget(WidgetName.txtIncomeButter).SetValue(string.Format(Localization.Get(LocalizeKey.text_222), 
                                                                            GetNumberString(butterIncome),
                                                                            isPos ? posHint : negHint,
                                                                            isPos ? "+" : "-",
                                                                            GetNumberString(Mathf.Abs(butterIncomeWithDoctor - butterIncome))));
        }
        else
        {
            ui.GetWidget(WidgetName.txtIncomeButter).SetValue(string.Format(Localization.Get(LocalizeKey.text_222),
                                                                            GetNumberString(butterIncome),
                                                                            posHint,
                                                                            "", ""));
        }
        // working time
        float time = m_pxSickroom.GetTheoryWorkingTime(m_sickroomId);
        // For working time, a longer value counts as positive.
        float timeWithDoctor = m_pxSickroom.GetTheoryWorkingTimeWithDoctor(m_sickroomId, m_selectedDoctorId);
        if (Mathf.Abs(timeWithDoctor - time) >= 0.01f)
        {
            bool isPos = timeWithDoctor > time;
            ui.GetWidget(WidgetName.txtWorkingTime).SetValue(string.Format(Localization.Get(LocalizeKey.text_223), 
                                                                          GetTimeString(time),
                                                                          isPos ? posHint : negHint,
                                                                          isPos ? "+" : "-",
                                                                          GetTimeString(Mathf.Abs(timeWithDoctor - time))));
        }
        else
        {
            ui.GetWidget(WidgetName.txtWorkingTime).SetValue(string.Format(Localization.Get(LocalizeKey.text_223),
                                                                          GetTimeString(time),
                                                                          posHint,
                                                                          "", ""));
        }
        
        // Unlike the other stats, the baseline here is the time with the room's current doctor,
        // not the time without a doctor. A longer time with the picked doctor gets negHint, and
        // the sign and delta are wrapped in parentheses, as "(+" plus the delta and ")".
        float tharapyTime = m_pxSickroom.GetPerPatientMinTherapyTimeWithDoctor(m_sickroomId, m_curSickroomDoctor);
        float tharapyTimeWithDoctor = m_pxSickroom.GetPerPatientMinTherapyTimeWithDoctor(m_sickroomId, m_selectedDoctorId);
        if (Mathf.Abs(tharapyTime - tharapyTimeWithDoctor) >= 0.01f)
        {
            bool isPos = tharapyTime < tharapyTimeWithDoctor;
            ui.GetWidget(WidgetName.txtMinTharapyTime).SetValue(string.Format(Localization.Get(LocalizeKey.text_223), 
                                                                              GetTimeString(tharapyTime),
                                                                              isPos ? negHint : posHint,
                                                                              isPos ? "(+" : "(-",
                                                                              GetTimeString(Mathf.Abs(tharapyTimeWithDoctor - tharapyTime)) + ")"));
        }
        else
        {
            ui.GetWidget(WidgetName.txtMinTharapyTime).SetValue(string.Format(Localization.Get(LocalizeKey.text_223),
                                                                              GetTimeString(tharapyTime),
                                                                              posHint,
                                                                              "", ""));
        }

        // The maximum therapy time is shown alone, with no comparison.
        float tharapyTimeMax = m_pxSickroom.GetPerPatientMaxTherapyTime(m_sickroomId);
        ui.GetWidget(WidgetName.txtMinTharapyTimeMax).SetValue(GameUtils.GetTimeString(tharapyTimeMax));

        // 误诊率
        float misdiagnosis = m_pxSickroom.GetSickroomStatusById(m_sickroomId).m_misdiagnosisRate;
        // Rates are fractions and are shown multiplied by 100. With no doctor in the room, only
        // the picked doctor's rate is shown, with negHint.
        float misdiagnosisouDoctor = DispatchDoctorCmd.CalculateMisdiagnosisRate(m_selectedDoctorId, m_sickId);
        if (!m_pxSickroom.HasDoctor(m_sickroomId))
        {
            ui.GetWidget(WidgetName.txtMisdiagnosisRate).SetValue(string.Format(Localization.Get(LocalizeKey.text_224), 
                                                                               GetNumberString(misdiagnosisouDoctor * 100),
                                                                               negHint,
                                                                               "",
                                                                               "",
                                                                               ""));
        }
        else
        {
            // On fractions the 0.01 threshold means a change under one percentage point shows as
            // no change. A higher rate counts as worse: a room rate of 0.05 against a doctor rate
            // of 0.03 shows 5 with posHint, a minus sign and a delta of about 2.
            if (Mathf.Abs(misdiagnosis - misdiagnosisouDoctor) >= 0.01f)
            {
                bool isPos = misdiagnosisouDoctor > misdiagnosis;
                ui.GetWidget(WidgetName.txtMisdiagnosisRate).SetValue(string.Format(Localization.Get(LocalizeKey.text_224), 
                                                                                   GetNumberString(misdiagnosis * 100),
                                                                                   isPos ? negHint : posHint,
                                                                                   isPos ? "+" : "-",
                                                                                   GetNumberString(Mathf.Abs(misdiagnosisouDoctor - misdiagnosis) * 100),
                                                                                   "%"));
            }
            else
            {
                ui.GetWidget(WidgetName.txtMisdiagnosisRate).SetValue(string.Format(Localization.Get(LocalizeKey.text_224),
                                                                                (GetNumberString(misdiagnosis * 100)),
                                                                                   posHint,
                                                                                   "",
                                                                                   "",
                                                                                   ""));
            }
        }

        // 隐藏时的info
        m_ui.GetWidget(WidgetName.txtHintValueIncomeCoin).SetValue(ui.GetWidget(WidgetName.txtIncomeCoin).GetText());
        // The hint widgets copy the texts written above, so these copies must stay after every
        // SetValue in this method.
        m_ui.GetWidget(WidgetName.txtHintValueIncomeButter).SetValue(ui.GetWidget(WidgetName.txtIncomeButter).GetText());
        m_ui.GetWidget(WidgetName.txtHintValueWorkingTime).SetValue(ui.GetWidget(WidgetName.txtWorkingTime).GetText());
        m_ui.GetWidget(WidgetName.txtHintValueTharapyTime).SetValue(ui.GetWidget(WidgetName.txtMinTharapyTime).GetText());
        m_ui.GetWidget(WidgetName.txtHintValueMisdiagnosisRate).SetValue(ui.GetWidget(WidgetName.txtMisdiagnosisRate).GetText());
        m_ui.GetWidget(WidgetName.txtHintValueTharapyTimeMax).SetValue(ui.GetWidget(WidgetName.txtMinTharapyTimeMax).GetText());
    }

    /// <summary>
    /// Hides this screen and opens the detail screen for the doctor. Passing
    /// ResConst.DispatchDoctorUI as the Type lets the detail screen pick its return action, and
    /// that return sends RESUME_UI, which this mediator handles while hidden.
    /// </summary>
    protected void setCurrentDoctor(string doctorId)
    {
        AudioMgr.SharedInstance.PlayButtonClickSE();
        DoctorVO doctorVO = m_pxDoctor.GetDoctorById(doctorId);
        hideUI();
        SendNotification(NotiConst.SHOW_DOCTOR_UI, doctorVO, ResConst.DispatchDoctorUI);
    }

    /// <summary>
    /// Steps backwards through the unlocked sickrooms, wrapping from the first to the last, until
    /// it reaches one whose status is SickStatus or SickPatient. If the current id is missing from
    /// the list, IndexOf gives -1 and the first step wraps to the last room.
    /// </summary>
    protected void onLeftSickroom()
    {
        List<string> sickrooms = m_pxSickroom.UNLOCKED_SICKROOMS;
        int index = sickrooms.IndexOf(m_sickroomId);
        SickroomStatusVO statusVO = null;
        do
        {
            index--;
            if (index < 0)
            {
                index = sickrooms.Count - 1;
            }
            m_sickroomId = sickrooms[index];
            statusVO = m_pxSickroom.GetSickroomStatusById(m_sickroomId);
        } while (statusVO.m_status != SickroomStatus.SickStatus && statusVO.m_status != SickroomStatus.SickPatient);
        // The selection is kept. The notifications below, all handled by this mediator, rebind the
        // cards, refresh the title and buttons for the new room id, and re-sort for the new sick.
        m_sickId = m_pxSickroom.GetSickroomById(m_sickroomId).m_sickName;
        m_curSickroomDoctor = m_pxSickroom.GetSickroomStatusById(m_sickroomId).m_doctor;
        SendNotification(NotiConst.REFRESH_SUBINFO, null, m_sickroomId);
        SendNotification(NotiConst.REFRESH_DISPATCH_DOCTOR_UI, null, m_sickroomId);
        refreshSubInfo();
        SendNotification(NotiConst.REFRESH_DOCTOR_CARD);
    }

    /// <summary>
    /// Mirror of onLeftSickroom going forwards and wrapping from the last room to the first; an id
    /// missing from the list makes the first step land on index 0.
    /// </summary>
    protected void onRightSickroom()
    {
        List<string> sickrooms = m_pxSickroom.UNLOCKED_SICKROOMS;
        int index = sickrooms.IndexOf(m_sickroomId);
        SickroomStatusVO statusVO = null;
        do
        {
            index++;
            if (index >= sickrooms.Count)
            {
                index = 0;
            }
            m_sickroomId = sickrooms[index];
            statusVO = m_pxSickroom.GetSickroomStatusById(m_sickroomId);
        } while (statusVO.m_status != SickroomStatus.SickStatus && statusVO.m_status != SickroomStatus.SickPatient);
        m_sickId = m_pxSickroom.GetSickroomById(m_sickroomId).m_sickName;
        m_curSickroomDoctor = m_pxSickroom.GetSickroomStatusById(m_sickroomId).m_doctor;
        SendNotification(NotiConst.REFRESH_SUBINFO, null, m_sickroomId);
        SendNotification(NotiConst.REFRESH_DISPATCH_DOCTOR_UI, null, m_sickroomId);
        refreshSubInfo();
        SendNotification(NotiConst.REFRESH_DOCTOR_CARD);
    }

    /// <summary>
    /// Leaves this screen, flags the recruit tab to open first and then shows the job fair. When
    /// the hospital map is in quick mode, it sends HOSPITAL_ENTER_GAME before that.
    /// </summary>
    protected void onHireNewDoctor()
    {
        onBack();
        m_pxBridge.SHOW_RECRUIT_TAB_FIRST = true;
        if (m_pxHospital.MAP_MODE == MapContext.QUICK)
        {
            SendNotification(NotiConst.HOSPITAL_ENTER_GAME);
        }
        SendNotification(NotiConst.SHOW_JOB_FAIR_UI);
    }

    /// <summary>
    /// Sends a null doctor for the room whatever the current selection is, then leaves.
    /// </summary>
    protected void onSetEmpty()
    {
        SendNotification(NotiConst.SICKROOM_DISPATCH_DOCTOR, null, m_sickroomId);
        onBack();
    }

    /// <summary>
    /// Cycles the sort mode backwards, wrapping from the first entry to the last;
    /// REFRESH_DOCTOR_CARD makes this mediator re-sort and rebind the cards.
    /// </summary>
    protected void onSortL()
    {
        m_currentSortType--;
        if (m_currentSortType < 0)
        {
            m_currentSortType = m_sortType.Length - 1;
        }
        SendNotification(NotiConst.REFRESH_DOCTOR_CARD);
    }

    protected void onSortR()
    {
        m_currentSortType++;
        if (m_currentSortType >= m_sortType.Length)
        {
            m_currentSortType = 0;
        }
        SendNotification(NotiConst.REFRESH_DOCTOR_CARD);
    }

    /// <summary>
    /// Advances the index 0 to 1 to 2 and back to 0. It crossfades over 0.35 seconds from the
    /// previous page to the new one and snaps the remaining page to invisible. Going to index 1
    /// fades infoPage1 out and infoPage2 in, and sets infoPage3 to 0.
    /// </summary>
    protected void onChangeInfoPage()
    {
        m_curPage++;
        if (m_curPage > 2)
        {
            m_curPage = 0;
        }

        var page1 = m_ui.GetWidget<Transform>(WidgetName.infoPage1).gameObject;
        var page2 = m_ui.GetWidget<Transform>(WidgetName.infoPage2).gameObject;
        var page3 = m_ui.GetWidget<Transform>(WidgetName.infoPage3).gameObject;
        switch (m_curPage)
        {
            case 0:
                TweenAlpha.Begin(page3, 0.35f, 0);
                TweenAlpha.Begin(page1, 0.35f, 1);

                m_ui.GetWidget(WidgetName.infoPage2).SetAlpha(0);

                break;

            case 1:
                TweenAlpha.Begin(page1, 0.35f, 0);
                TweenAlpha.Begin(page2, 0.35f, 1);

                m_ui.GetWidget(WidgetName.infoPage3).SetAlpha(0);
                break;

            case 2:
                TweenAlpha.Begin(page2, 0.35f, 0);
                TweenAlpha.Begin(page3, 0.35f, 1);

                m_ui.GetWidget(WidgetName.infoPage1).SetAlpha(0);
                break;

        }
    }
}
