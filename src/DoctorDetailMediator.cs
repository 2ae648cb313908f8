/*
 * Shows one hired doctor's details and offers fire, training, instant cooldown, skill book,
 * clothing and lock actions. SHOW_DOCTOR_UI brings the DoctorVO as its body and, as its Type, the
 * screen it was opened from. That value decides the return action, its label and whether left and
 * right browsing is offered. UPDATE_COUNTER keeps the training cooldown display current while the
 * screen is visible. Actions that open another screen hide this one, so a later notification
 * resumes it.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class DoctorDetailMediator : BaseMediator
{
    /// <summary>
    /// Name of the screen that opened this one, compared against ResConst values.
    /// </summary>
    protected string m_lastUI;

    /// <summary>
    /// Doctor on display; the lock toggles write to it directly, and browsing replaces it.
    /// </summary>
    protected DoctorVO m_doctorVO;

    public DoctorDetailMediator(GameObject viewComponent) : base(Resource.UI.DoctorDetailUI, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>{  NotiConst.SHOW_DOCTOR_UI,
                                  "11-22",
                                  NotiConst.HIDE_UI,
                                  NotiConst.UPDATE_COUNTER,
                                  NotiConst.REFRESH_BY_TEXT_CHANGE,
                                  NotiConst.REFRESH_BY_SKILLBOOK,
                                  NotiConst.REFRESH_BY_CLOTHING
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotiConst.SHOW_DOCTOR_UI:
                showUI();

                m_ui.GetWidget(WidgetName.btnLeftOne).SetButtonCallback(onLeftDoctor);
                m_ui.GetWidget(WidgetName.btnRightOne).SetButtonCallback(onRightDoctor);

                // Body and Type must be stored before registerEvent and refreshUI, which read
                // both.
                m_doctorVO = notification.Body as DoctorVO;
                m_lastUI = notification.Type;
                refreshTrainingButton();
                // Callbacks are set again on each show, because the return action depends on the
                // new m_lastUI.
                registerEvent();
                refreshUI();
                break;
            // These two act only while hidden, bringing the screen back with fresh data.
            case "11-22":
            case NotiConst.REFRESH_BY_TEXT_CHANGE:
                if (m_isHide)
                {
                    resumeUI();
                    refreshTrainingButton();
                    refreshUI();
                }
                break;
            case NotiConst.UPDATE_COUNTER:
                if (m_isShow && !m_isHide)
                {
                    // Runs on each tick so the remaining cooldown and its bar advance.
                    refreshTrainingButton();
                }
                break;
            case NotiConst.HIDE_UI:
                if (m_isShow && !m_isHide)
                {
                    onReturn();
                }
                break;
            case NotiConst.REFRESH_BY_SKILLBOOK:
            case NotiConst.REFRESH_BY_CLOTHING:
                // Unlike the cases above, these resume whenever the screen is shown, hidden or
                // not.
                if (m_isShow)
                {
                    resumeUI();
                    refreshUI();
                }
                break;
        }
    }

    public override void OnRegister()
    {
        initUI();
        initProxy(ProxyName.ProfileProxy,
                    ProxyName.SickroomProxy,
                    ProxyName.HospitalProxy,
                    ProxyName.DoctorProxy,
                    ProxyName.AdProxy,
                    ProxyName.EastWorldMissionProxy);
    }

    protected void onReturn()
    {
        returnUI(NotiConst.RESUME_UI, true);
    }

    protected void registerEvent()
    {
        m_ui.GetWidget(WidgetName.btnFire).SetButtonCallback(delegate
        {
            onFire();
        });
        m_ui.GetWidget(WidgetName.btnTraining).SetButtonCallback(delegate
        {
            onTraining();
        });
        m_ui.GetWidget(WidgetName.btnInRest).SetButtonCallback(delegate
        {
            onInstantTraining();
        });
        m_ui.GetWidget(WidgetName.btnAdd).SetButtonCallback(onShowStudyBookUI);
        // From the job fair, dispatch or east mission state screens, return resumes the previous
        // screen. From anywhere else, it goes to the dispatch screen for the hospital's current
        // sickroom.
        if (m_lastUI == ResConst.JobFairUI || m_lastUI == ResConst.DispatchDoctorUI || m_lastUI == ResConst.EastMissionStateUI)
        {
            m_ui.GetWidget(WidgetName.btnReturn).SetButtonCallback(delegate
            {
                onReturn();
            });
        }
        else
        {
            m_ui.GetWidget(WidgetName.btnReturn).SetButtonCallback(onShowDispatchUI);
        }

        // The lock and unlock widgets are two faces of one toggle, with exactly one visible. Each
        // flips m_isLock and swaps which one shows, and onFire checks that flag before anything
        // else.
        m_ui.GetWidget(WidgetName.lockDoctor).SetTriggerCallback(() =>
        {
            AudioMgr.SharedInstance.PlayButtonClickSE();
            m_doctorVO.m_isLock = !m_doctorVO.m_isLock;
            m_ui.GetWidget(WidgetName.lockDoctor).SetEnable(!m_doctorVO.m_isLock);
            m_ui.GetWidget(WidgetName.unlockDoctor).SetEnable(m_doctorVO.m_isLock);
        });
        m_ui.GetWidget(WidgetName.unlockDoctor).SetTriggerCallback(() =>
        {
            AudioMgr.SharedInstance.PlayButtonClickSE();
            m_doctorVO.m_isLock = !m_doctorVO.m_isLock;
            m_ui.GetWidget(WidgetName.lockDoctor).SetEnable(!m_doctorVO.m_isLock);
            m_ui.GetWidget(WidgetName.unlockDoctor).SetEnable(m_doctorVO.m_isLock);
        });
    }


    protected void refreshUI()
    {
        // Browsing left and right through the hired doctors is offered only when the screen was
        // opened from the job fair.
        bool leftRight = (m_lastUI == ResConst.JobFairUI);
        m_ui.GetWidget(WidgetName.btnLeftOne).SetEnable(leftRight);
        m_ui.GetWidget(WidgetName.btnRightOne).SetEnable(leftRight);
        UICommonMethod.SetDoctorInfos(m_ui, m_doctorVO);

        SkilledField skillField = m_ui.GetWidget<SkilledField>(WidgetName.SkilledField);
        if(skillField != null) {
            skillField.SetDoctorSkill(m_doctorVO);
        }

        PropertyField pptField = m_ui.GetWidget<PropertyField>(WidgetName.PropertyField);
        if(pptField != null) {
            pptField.SetDoctorProperty(m_doctorVO);
        }

        Doctor doctor = m_ui.GetWidget<Doctor>(WidgetName.Doctor);
        if(doctor != null) {
            doctor.SetAvatar(m_doctorVO);
        }
        
        // avatar
        if(m_doctorVO.m_id == m_pxProfile.PROFILE_VO.m_avatarDoctor || (string.IsNullOrEmpty(m_doctorVO.m_device) && m_pxProfile.PROFILE_VO.m_clothingDoctorTicket > 0)) {
            // Clothes can be changed for the doctor that is already the avatar, or for one with no
            // m_device while the profile holds at least one ticket. Otherwise the button is
            // disabled and its click handlers are cleared, so no earlier handler stays attached.
            m_ui.GetWidget(WidgetName.btnChangeClothes).SetButtonEnable(true);
            m_ui.GetWidget(WidgetName.btnChangeClothes).SetButtonCallback(delegate() {
                SendNotification(NotiConst.SHOW_CLOTHING_UI, m_doctorVO.m_id);
                hideUI();
            });
        } else {
            m_ui.GetWidget(WidgetName.btnChangeClothes).SetButtonEnable(false);
            m_ui.GetWidget<UIButton>(WidgetName.btnChangeClothes).onClick.Clear();
        }

        // 变装券info
        if(m_doctorVO.m_id == m_pxProfile.PROFILE_VO.m_avatarDoctor) {
            // 变装中
            m_ui.GetWidget(WidgetName.ticketDot).SetEnable(false);
            // The avatar doctor shows the clothes marker in place of the ticket dot and sprite.
            m_ui.GetWidget(WidgetName.ticketSpr).SetEnable(false);
            m_ui.GetWidget(WidgetName.ticketClothes).SetEnable(true);
        } else {
            m_ui.GetWidget(WidgetName.ticketDot).SetEnable(true);
            m_ui.GetWidget(WidgetName.ticketSpr).SetEnable(true);
            m_ui.GetWidget(WidgetName.ticketClothes).SetEnable(false);
        }
        m_ui.GetWidget(WidgetName.ticketNum).SetValue(m_pxProfile.PROFILE_VO.m_clothingDoctorTicket.ToString());


        // Other opening screens leave the label text as it was.
        if (m_lastUI == ResConst.JobFairUI)
        {
            m_ui.GetWidget(WidgetName.txtReturn).SetValue(Localization.Get(LocalizeKey.leo_322));
        } else if (m_lastUI == ResConst.DispatchDoctorUI)
        {
            m_ui.GetWidget(WidgetName.txtReturn).SetValue(Localization.Get(LocalizeKey.leo_106));
        } else if (m_lastUI == ResConst.EastMissionStateUI)
        {
            m_ui.GetWidget(WidgetName.txtReturn).SetValue(Localization.Get(LocalizeKey.text_235));
        }
    }

    protected void onTraining()
    {
        hideUI();
        SendNotification(NotiConst.SHOW_DOCTOR_TRAINING_UI, null, m_doctorVO.m_id);
    }

    protected void onInstantTraining()
    {
        hideUI();
        SendNotification(NotiConst.SHOW_QUICK_COOLDOWN_UI, null, m_doctorVO.m_id);
    }

    /// <summary>
    /// hideUI comes first because every branch shows a message box. The lock check wins over the
    /// east-work check, and only the confirm path fires the doctor before resuming and returning.
    /// </summary>
    protected void onFire()
    {
        hideUI();
        if (m_doctorVO.m_isLock)
        {
            SendNotification(NotiConst.SHOW_MSGBOX, new MsgBoxInfo(Localization.Get(LocalizeKey.text_188), 
                Localization.Get(LocalizeKey.leo_357), delegate ()
            {
                resumeUI();
            }));
        }
        else if (m_pxEastWorldMissionProxy.isOutWorkInEast(m_doctorVO.m_id))
        {
            SendNotification(NotiConst.SHOW_MSGBOX, new MsgBoxInfo(Localization.Get(LocalizeKey.text_188), 
                Localization.Get(LocalizeKey.ew_leo_2), delegate ()
            {
                resumeUI();
            }));
        }
        else
        {
            SendNotification(NotiConst.SHOW_MSGBOX, new MsgBoxInfo(Localization.Get(LocalizeKey.text_188), 
                Localization.Get(LocalizeKey.text_215),
            delegate ()
            {
                SendNotification(NotiConst.DOCTOR_FIRE, null, m_doctorVO.m_id);
                resumeUI();
                onReturn();
            },
            delegate ()
            {
                resumeUI();
            }).SetButtonsText(Localization.Get(LocalizeKey.text_32), Localization.Get(LocalizeKey.text_62)));
        }
    }

    protected void refreshTrainingButton()
    {
        // The avatar doctor cannot be fired.
        if (m_pxProfile.PROFILE_VO.m_avatarDoctor == m_doctorVO.m_id)
        {
            m_ui.GetWidget(WidgetName.btnFire).SetButtonEnable(false);
        } else
        {
            m_ui.GetWidget(WidgetName.btnFire).SetButtonEnable(true);
        }
        
        // Example: a cooldown of 600 with 150 seconds passed leaves 450 seconds to format and sets
        // the bar to 0.25. Once 600 have passed, the training button replaces the rest button.
        double passTime = m_pxProfile.PROFILE_VO.m_time - m_doctorVO.m_lastTrainingTime;
        float trainingCooldown = m_pxDoctor.GetTrainingCooldown(m_doctorVO.m_id);
        if (passTime >= trainingCooldown)
        {
            m_ui.GetWidget(WidgetName.btnTraining).SetEnable(true);
            m_ui.GetWidget(WidgetName.btnInRest).SetEnable(false);
        }
        else
        {
            int second, min;
            // The hour argument passed to GetTimeString is 0; only the minute and second values
            // from the split are used.
            GameUtils.SecondToTimeFormat((float)(trainingCooldown - passTime), out second, out min);
            string timeString = GameUtils.GetTimeString(0, min, second, 0);
            m_ui.GetWidget(WidgetName.btnTraining).SetEnable(false);
            m_ui.GetWidget(WidgetName.btnInRest).SetEnable(true);
            m_ui.GetWidget(WidgetName.txtFreeSpeedUpFlag).SetEnable(m_pxAd.CanWatchVideoAd(2, true, "ResetTraining"));
            m_ui.GetWidget(WidgetName.txtTrainCooldownTime).SetValue(string.Format(Localization.Get(LocalizeKey.text_95), timeString));
            m_ui.GetWidget<UISlider>(WidgetName.barTrainCoolfown).value = (float)passTime / trainingCooldown;
        }
    }

    /// <summary>
    /// Closes this screen, then asks for the dispatch screen with the hospital's current sickroom
    /// id as the Type, which is where DispatchDoctorMediator reads the room id.
    /// </summary>
    protected void onShowDispatchUI()
    {
        onReturn();
        SendNotification(NotiConst.SHOW_DISPATCH_DOCTOR_UI, null, m_pxHospital.CURRENT_SICKROOM);
    }

    /// <summary>
    /// Finds the current doctor's index in HIRED_DOCTORS and steps back with wraparound. A doctor
    /// missing from the list leaves the index at 0, so the step lands on the last doctor. A null
    /// lookup keeps the current doctor.
    /// </summary>
    protected void onLeftDoctor()
    {
        List<string> doctors = m_pxDoctor.HIRED_DOCTORS;
        int index = 0;
        for (int i = 0; i < doctors.Count; i++)
        {
            if (doctors[i] == m_doctorVO.m_id)
            {
                index = i;
                break;
            }
        }
        index--;
        if (index < 0)
        {
            index = doctors.Count - 1;
        }
        DoctorVO doctor = m_pxDoctor.GetDoctorById(doctors[index]);
        if (doctor == null)
        {
            return;
        }
        m_doctorVO = doctor;
        refreshTrainingButton();
        refreshUI();
    }

    /// <summary>
    /// Forward counterpart: the last doctor wraps to the first. A doctor missing from the list
    /// leads to index 1, or to 0 when only one doctor is hired.
    /// </summary>
    protected void onRightDoctor()
    {
        List<string> doctors = m_pxDoctor.HIRED_DOCTORS;
        int index = 0;
        for (int i = 0; i < doctors.Count; i++)
        {
            if (doctors[i] == m_doctorVO.m_id)
            {
                index = i;
                break;
            }
        }
        index++;
        if (index > doctors.Count - 1)
        {
            index = 0;
        }
        DoctorVO doctor = m_pxDoctor.GetDoctorById(doctors[index]);
        if (doctor == null)
        {
            return;
        }
        m_doctorVO = doctor;
        refreshTrainingButton();
        refreshUI();
    }

    /// <summary>
    /// Hides this screen and passes the DoctorVO to the skill book confirmation;
    /// REFRESH_BY_SKILLBOOK later redraws this screen.
    /// </summary>
    protected void onShowStudyBookUI()
    {
        hideUI();
        SendNotification(NotiConst.SHOW_SKILLBOOK_CONFIRM_UI, m_doctorVO);
    }

}
