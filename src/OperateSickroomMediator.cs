/*
 * Drives the operation panel for whichever sickroom the hospital proxy marks as current: one
 * notification shows and fully fills it, several others redraw parts of it, and "02-05" hides it.
 * Button callbacks are bound once, on the first show after registration, and turn taps into
 * outgoing notifications that carry the current sickroom id or related data. Every refresh reads
 * state fresh from the proxies, keyed by CURRENT_SICKROOM and the room's numeric status. The
 * mediator keeps two flags of its own: whether callbacks are bound, and a cached ad-availability
 * result. Because refreshUI reads that cached result, it must be recomputed before refreshUI is
 * called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using DG.Tweening;

public class OperateSickroomMediator : BaseMediator
{
    private DateTime m_lastCacheVideoAdTime = new DateTime(1000, 1, 1);

    /// <summary>
    /// Set once setEventCalbacks has bound the buttons, and reset in OnRegister, so binding happens
    /// on the first show after each registration.
    /// </summary>
    protected bool m_initCallback = false;

    /// <summary>
    /// Cached result of CanWatchVideoAd. refreshUI reads it for the free speed-up flag, so it only
    /// changes when "11-27" or "18-11" recompute it.
    /// </summary>
    protected bool m_hasVedioAd = false;

    /// <summary>
    /// Registers under "OperateSickroomUI", the same string onDispatchDoctor passes as the
    /// notification type.
    /// </summary>
    public OperateSickroomMediator(GameObject viewComponent)
        : base("OperateSickroomUI", viewComponent)
    {
        this.m_viewObject = viewComponent;
    }

    /// <summary>
    /// Only these names reach HandleNotification.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {
            "11-27",
            "10-03",
            "06-09",
            "01-05",
            "02-05",
            "18-11",
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "11-27":
                // The braced block below is plain scoping; this return only skips the show while
                // the east-world flag is set.
                if (this.m_pxEastWorldMissionProxy.m_isInEastWorld) return;
                {
                    this.showUI(true);
                    // Callbacks are bound after showUI and before the refreshes, and the ad flag
                    // is computed before refreshUI because refreshUI reads it.
                    this.setEventCalbacks();
                    this.m_hasVedioAd = this.m_pxAd.CanWatchVideoAd(1, true, "OperateSpeedUp");
                    this.refreshUI();
                    // Only this path passes true, which also retweens the room name; every other
                    // case leaves the name as it is.
                    this.refreshPanelInfo(true);
                    this.refreshStarHintInfo();
                    m_pxMission.RefreshMissionStatus();
                }
                break;
            case "10-03":
                {
                    if (this.m_pxHospital.MAP_MODE != 2) return;
                    // The notification type carries a sickroom id, so updates about any room other
                    // than the current one are ignored.
                    if (notification.Type != this.m_pxHospital.CURRENT_SICKROOM) return;
                    this.refreshUI();
                    this.refreshPanelInfo(false);
                    this.refreshStarHintInfo();
                }
                break;
            case "06-09":
                if (this.m_isShow == false) return;
                // Redraws only progress, the room name stays, and stars; buttons and star hints
                // keep their state.
                this.refreshPanelInfo(false);
                break;
            case "01-05":
                if (this.m_isShow == false) return;
                {
                    // Besides being shown, the panel must be in map mode 2 before buttons and
                    // progress are redrawn.
                    if (this.m_pxHospital.MAP_MODE != 2) return;
                    this.refreshUI();
                    this.refreshPanelInfo(false);
                }
                break;
            case "02-05":
                if (this.m_isShow == false) return;
                // onSendAd sends this same notification, so the panel closes before the ad flow
                // starts.
                this.showUI(false);
                break;
            case "18-11":
                if (this.m_isShow)
                {
                    // Re-queries ad availability, then redraws only the buttons so the free
                    // speed-up flag matches.
                    this.m_hasVedioAd = this.m_pxAd.CanWatchVideoAd(1, true, "OperateSpeedUp");
                    this.refreshUI();
                }
                break;
        }
    }

    public override void OnRegister()
    {
        this.initUI(false);
        // Passes the names of every proxy this mediator reads.
        this.initProxy(new string[] {
            "proxy_profile", 
            "proxy_sickroom", 
            "proxy_hospital", 
            "proxy_ad", 
            "proxy_sick", 
            "proxy_doctor", 
            "proxy_promotion", 
            "proxy_mission",
            "proxy_eastworld_mission",
        });
        this.m_initCallback = false;
    }

    protected void setEventCalbacks()
    {
        // Guards against binding the same button callbacks twice across repeated shows.
        if (this.m_initCallback) return;

        this.m_ui.GetWidget("btnLeft").SetButtonCallback(onLeftSickroom);
        this.m_ui.GetWidget("btnRight").SetButtonCallback(onRightSickroom);
        this.m_ui.GetWidget("btnSpeedUp").SetButtonCallback(onSpeedCurrentSickroom);
        this.m_ui.GetWidget("btnSickroomOption").SetButtonCallback(onOptionCurrentSickroom);
        this.m_ui.GetWidget("btnBuilding").SetButtonCallback(onBuildingSickroom);
        this.m_ui.GetWidget("btnDispatchDoctor").SetButtonCallback(onDispatchDoctor);
        this.m_ui.GetWidget("btnGotoRecruit").SetButtonCallback(onGotoRecruit);
        this.m_ui.GetWidget("btnSendAd").SetButtonCallback(onSendAd);

        this.m_initCallback = true;
    }

    /// <summary>
    /// Lights the three hint stars from IsMissionDone indexes 0 to 2 and labels missions A, B and
    /// C. It shows a progress slider only for an unfinished type-4 mission, then writes a time or
    /// state line chosen by the room status.
    /// </summary>
    protected void refreshStarHintInfo()
    {
        // 更新星星是否点亮
        this.m_ui.GetWidget("starHintLight1").SetEnable(this.m_pxSickroom.IsMissionDone(this.m_pxHospital.CURRENT_SICKROOM, 0));
        this.m_ui.GetWidget("starHintLight2").SetEnable(this.m_pxSickroom.IsMissionDone(this.m_pxHospital.CURRENT_SICKROOM, 1));
        this.m_ui.GetWidget("starHintLight3").SetEnable(this.m_pxSickroom.IsMissionDone(this.m_pxHospital.CURRENT_SICKROOM, 2));

        SickroomVO sickroomVO = this.m_pxSickroom.GetSickroomById(this.m_pxHospital.CURRENT_SICKROOM);
        this.setMissionLabel(sickroomVO.m_missionA, "txtStarHintDesc1");
        this.setMissionLabel(sickroomVO.m_missionB, "txtStarHintDesc2");
        this.setMissionLabel(sickroomVO.m_missionC, "txtStarHintDesc3");

        SickroomStatusVO sickroomStatusVO = this.m_pxSickroom.GetSickroomStatusById(this.m_pxHospital.CURRENT_SICKROOM);
        if (sickroomVO.m_missionA.m_missionType == 4 && !this.m_pxSickroom.IsMissionDone(this.m_pxHospital.CURRENT_SICKROOM, 0))
        {
            this.m_ui.GetWidget("Slide1").SetEnable(true);
            // The float cast avoids integer division, so 3 finished against a target of 10 gives
            // 0.3 and not 0. A target of 0 gives infinity or NaN rather than an exception.
            float num = ((float)sickroomStatusVO.m_sickmanFinish) / sickroomVO.m_missionA.m_value;
            this.m_ui.GetWidget<UISlider>("Slide1").value = num;
            this.m_ui.GetWidget("txtCount1").SetValue(ChineseNumberConvert.Convert(sickroomStatusVO.m_sickmanFinish) + "/" + ChineseNumberConvert.Convert(sickroomVO.m_missionA.m_value));
        }
        else
        {
            this.m_ui.GetWidget("Slide1").SetEnable(false);
        }

        // All three missions measure against the same m_sickmanFinish counter, so two type-4
        // missions show the same count with different targets.
        if (sickroomVO.m_missionB.m_missionType == 4 && !this.m_pxSickroom.IsMissionDone(this.m_pxHospital.CURRENT_SICKROOM, 1))
        {
            this.m_ui.GetWidget("Slide2").SetEnable(true);
            float num = ((float)sickroomStatusVO.m_sickmanFinish) / sickroomVO.m_missionB.m_value;
            this.m_ui.GetWidget<UISlider>("Slide2").value = num;
            this.m_ui.GetWidget("txtCount2").SetValue(ChineseNumberConvert.Convert(sickroomStatusVO.m_sickmanFinish) + "/" + ChineseNumberConvert.Convert(sickroomVO.m_missionB.m_value));
        }
        else
        {
            this.m_ui.GetWidget("Slide2").SetEnable(false);
        }

        if (sickroomVO.m_missionC.m_missionType == 4 && !this.m_pxSickroom.IsMissionDone(this.m_pxHospital.CURRENT_SICKROOM, 2))
        {
            this.m_ui.GetWidget("Slide3").SetEnable(true);
            float num = ((float)sickroomStatusVO.m_sickmanFinish) / sickroomVO.m_missionC.m_value;
            this.m_ui.GetWidget<UISlider>("Slide3").value = num;
            this.m_ui.GetWidget("txtCount3").SetValue(ChineseNumberConvert.Convert(sickroomStatusVO.m_sickmanFinish) + "/" + ChineseNumberConvert.Convert(sickroomVO.m_missionC.m_value));
        }
        else
        {
            this.m_ui.GetWidget("Slide3").SetEnable(false);
        }

        // Status 3 with a doctor shows remaining time; status 3 or 4 without a doctor both fall
        // back to text_365.
        if (sickroomStatusVO.m_status == 3)
        {
            if (string.IsNullOrEmpty(sickroomStatusVO.m_doctor) == false)
            {
                int m;
                int s;
                // Remaining seconds are the theoretical working time minus m_processTime, for
                // example 600 − 150 = 450. They are split into the m and s values that
                // GetTimeString receives.
                GameUtils.SecondToTimeFormat(this.m_pxSickroom.GetTheoryWorkingTime(this.m_pxHospital.CURRENT_SICKROOM) - sickroomStatusVO.m_processTime, out m, out s);
                string text = GameUtils.GetTimeString(0, s, m, 0);
                this.m_ui.GetWidget("txtStarHintTime").SetValue(string.Format(Localization.Get("text_360"), text));
            }
            else
            {
                this.m_ui.GetWidget("txtStarHintTime").SetValue(Localization.Get("text_365"));
            }
        }
        else if (sickroomStatusVO.m_status == 4)
        {
            if (string.IsNullOrEmpty(sickroomStatusVO.m_doctor) == false)
            {
                this.m_ui.GetWidget("txtStarHintTime").SetValue(Localization.Get("text_361"));
            }
            else
            {
                this.m_ui.GetWidget("txtStarHintTime").SetValue(Localization.Get("text_365"));
            }
        }
        else if (sickroomStatusVO.m_status == 2 ||
            sickroomStatusVO.m_status == 5)
        {
            // This fetches the same status object already held in sickroomStatusVO.
            SickroomStatusVO status = this.m_pxSickroom.GetSickroomStatusById(this.m_pxHospital.CURRENT_SICKROOM);

            float process = this.m_pxSickroom.GetSickroomProgress(status.m_id);
            float restSeconds = status.m_processTime;
            if (process > 0)
            {
                // m_processTime is extrapolated by the progress fraction: at 0.25 progress and 60
                // s, the rest is 0.75 × 60 / 0.25 = 180 s. At zero progress the raw m_processTime
                // is used, avoiding a division by zero.
                restSeconds = (1 - process) * status.m_processTime / process;
            }

            // Each unit is a whole-number total of the same seconds, not a remainder; the formats
            // below subtract to get the leftover part. For example, 3725 s gives hours 1 and
            // minutes 62, which prints "1h 2m".
            int days = Mathf.FloorToInt(restSeconds / 86400f);
            int hours = Mathf.FloorToInt(restSeconds / 3600f);
            int minutes = Mathf.FloorToInt(restSeconds / 60f);
            int seconds = Mathf.FloorToInt(restSeconds);

            string content = "";
            // Strictly more than one day is needed, so 90000 s (days 1, hours 25) prints "25h 0m"
            // rather than a day count.
            if (days > 1)
            {
                content = days.ToString() + " days";
            }
            else if (hours > 0)
            {
                content = string.Format("{0}h {1}m", hours, minutes - hours * 60);
            }
            else if (minutes > 0)
            {
                // For example, 125 s gives minutes 2 and seconds 125, which prints "2m 5s".
                content = string.Format("{0}m {1}s", minutes, seconds - minutes * 60);
            }
            else
            {
                content = string.Format("{0}s", seconds);
            }

            // Statuses 2 and 5 share the duration text and differ only in the localized template
            // that wraps it.
            this.m_ui.GetWidget("txtStarHintTime").SetValue(string.Format(Localization.Get(sickroomStatusVO.m_status == 2 ? "text_362" : "text_363"), content));
        }
        else if (sickroomStatusVO.m_status == 6 ||
            sickroomStatusVO.m_status == 7)
        {
            // Statuses 6 and 7 share one message; 0, 1 and any unlisted status fall to text_364
            // below.
            this.m_ui.GetWidget("txtStarHintTime").SetValue(Localization.Get("leo_032"));
        }
        else
        {
            this.m_ui.GetWidget("txtStarHintTime").SetValue(Localization.Get("text_364"));
        }
    }

    /// <summary>
    /// Sets each action button's visibility from the current room's status and doctor, then the ad
    /// and promotion flags and the three-star tutorial hint. It then asks the button table to lay
    /// out again.
    /// </summary>
    protected void refreshUI()
    {
        SickroomStatusVO sickroom = this.m_pxSickroom.GetSickroomStatusById(this.m_pxHospital.CURRENT_SICKROOM);

        // 选择招募按钮
        if ((sickroom.m_status == 3 || sickroom.m_status == 4) && string.IsNullOrEmpty(sickroom.m_doctor))
        {
            this.m_ui.GetWidget("btnGotoRecruit").SetEnable(true);
            // The flash is only set inside this branch.
            this.m_ui.GetWidget("flashGotoRecruit").SetEnable(this.m_pxMission.IsInHireHintMode());
        }
        else
        {
            this.m_ui.GetWidget("btnGotoRecruit").SetEnable(false);
        }

        // 移动建造按钮
        if (sickroom.m_status == 1)
        {
            this.m_ui.GetWidget("btnBuilding").SetEnable(true);
        }
        else
        {
            this.m_ui.GetWidget("btnBuilding").SetEnable(false);
        }
        
        // 移动加速按钮
        if (sickroom.m_status == 2)
        {
            this.m_ui.GetWidget("btnSpeedUp").SetEnable(true);
        }
        else if (sickroom.m_status == 3)
        {
            this.m_ui.GetWidget("btnSpeedUp").SetEnable(!string.IsNullOrEmpty(sickroom.m_doctor));
        }
        else if (sickroom.m_status == 5)
        {
            // In status 5, speed-up is offered only while the room level is below 4.
            this.m_ui.GetWidget("btnSpeedUp").SetEnable(sickroom.m_level < 4);
        }
        else
        {
            this.m_ui.GetWidget("btnSpeedUp").SetEnable(false);
        }

        if ((sickroom.m_status == 3 || sickroom.m_status == 2 || sickroom.m_status == 5))
        {
            // The free flag follows the cached ad result only in statuses 2, 3 and 5, where some
            // speed-up branch exists.
            this.m_ui.GetWidget("txtFreeSpeedUpFlag").SetEnable(this.m_hasVedioAd);
        }
        else
        {
            this.m_ui.GetWidget("txtFreeSpeedUpFlag").SetEnable(false);
        }

        if (sickroom.m_status == 3 ||
            sickroom.m_status == 4)
        {
            this.m_ui.GetWidget("btnSickroomOption").SetEnable(true);
        }
        else
        {
            this.m_ui.GetWidget("btnSickroomOption").SetEnable(false);
        }

        if (sickroom.m_status == 3 ||
            sickroom.m_status == 4)
        {
            this.m_ui.GetWidget("btnDispatchDoctor").SetEnable(true);
        }
        else
        {
            this.m_ui.GetWidget("btnDispatchDoctor").SetEnable(false);
        }

        // Statuses 0, 1, 2 and 6 never allow sending an ad; otherwise the channel's AllowShare
        // setting decides.
        if (sickroom.m_status == 0 ||
            sickroom.m_status == 1 ||
            sickroom.m_status == 2 ||
            sickroom.m_status == 6)
        {
            this.m_ui.GetWidget("btnSendAd").SetEnable(false);
        }
        else if (!GameChannelMgr.SharedInstance.AllowShare)
        {
            this.m_ui.GetWidget("btnSendAd").SetEnable(false);
        }
        else
        {
            this.m_ui.GetWidget("btnSendAd").SetEnable(true);
        }

        SickroomVO sickroomVO = this.m_pxSickroom.GetSickroomById(this.m_pxHospital.CURRENT_SICKROOM);
        // The room's m_sickName is used as the key into the sick proxy.
        SickVO sickVO = this.m_pxSick.GetSickById(sickroomVO.m_sickName);

        {
            // The double-buff flag shows when IsFirstAd is true for this sick id.
            this.m_ui.GetWidget("txtDoubleBuffFlag").SetEnable(this.m_pxPromotion.IsFirstAd(sickVO.m_id));
        }

        // The dispatch text and flash are written only in statuses 3 and 4; other statuses keep
        // whatever was written last.
        if (sickroom.m_status == 3 || sickroom.m_status == 4)
        {
            if (string.IsNullOrEmpty(sickroom.m_doctor))
            {
                this.m_ui.GetWidget("btnDispatchDoctorFlash").SetEnable(true);
                this.m_ui.GetWidget("txtDispatchDoctor").SetValue(Localization.Get("text_67"));
            }
            else
            {
                this.m_ui.GetWidget("btnDispatchDoctorFlash").SetEnable(false);
                this.m_ui.GetWidget("txtDispatchDoctor").SetValue(Localization.Get("text_68"));
            }
        }

        {
            string sickName = this.m_pxSickroom.GetSickroomById(this.m_pxHospital.CURRENT_SICKROOM).m_sickName;
            bool hasAd = false;
            // Linear scan of the current sick ads, stopping at the first whose m_sickId matches
            // this room's sick name.
            foreach (SickAdVO adVO in this.m_pxPromotion.CUR_SICK_ADS)
            {
                if (adVO.m_sickId == sickName)
                {
                    hasAd = true;
                    break;
                }
            }
            this.m_ui.GetWidget("btnADBuff").SetEnable(hasAd);
        }

        
        // Set after all the enable changes so the table repositions around the buttons that are
        // now visible.
        this.m_ui.GetWidget<UITable>("btnTable").repositionNow = true;

        // 判断是否要显示3星提示
        if (this.m_pxSickroom.GetSickroomStatusById("Sickroom3").m_status != 0)
        {
            this.m_ui.GetWidget("First3StarHint").SetEnable(!this.m_pxProfile.PROFILE_VO.m_learnt3StarTutorial);

            // Holding the star-hint button marks the tutorial as learnt. The hint widget's
            // visibility is recalculated only on the next refreshUI, which also reassigns this
            // callback each time.
            this.m_ui.GetWidget<UIButtonHold>("btnStarHint").SetShowEvent(
                () =>
                {
                    if (this.m_pxProfile.PROFILE_VO.m_learnt3StarTutorial == false)
                    {
                        this.m_pxProfile.PROFILE_VO.m_learnt3StarTutorial = true;
                    }
                });
        }
        else
        {
            this.m_ui.GetWidget("First3StarHint").SetEnable(false);
        }
    }

    protected void refreshStars()
    {
        // Same three IsMissionDone checks as the hint stars, but for the panel's own star widgets.
        // refreshPanelInfo calls this at its end.
        this.m_ui.GetWidget("starLight1").SetEnable(this.m_pxSickroom.IsMissionDone(this.m_pxHospital.CURRENT_SICKROOM, 0));
        this.m_ui.GetWidget("starLight2").SetEnable(this.m_pxSickroom.IsMissionDone(this.m_pxHospital.CURRENT_SICKROOM, 1));
        this.m_ui.GetWidget("starLight3").SetEnable(this.m_pxSickroom.IsMissionDone(this.m_pxHospital.CURRENT_SICKROOM, 2));
    }

    /// <summary>
    /// Sets the progress bar and time text from the room status, optionally retweens the room
    /// title, then refreshes the stars.
    /// </summary>
    protected void refreshPanelInfo(bool init)
    {
        SickroomStatusVO sickroom = this.m_pxSickroom.GetSickroomStatusById(this.m_pxHospital.CURRENT_SICKROOM);
        // 治疗进度
        if (sickroom.m_status == 3 && !string.IsNullOrEmpty(sickroom.m_doctor))
        {
            this.m_ui.GetWidget("progressWorkTime").SetEnable(true);
            float theoryTime =  this.m_pxSickroom.GetTheoryWorkingTime(this.m_pxHospital.CURRENT_SICKROOM);
            int m;
            int s;
            GameUtils.SecondToTimeFormat(theoryTime - sickroom.m_processTime, out m, out s);
            // Clamped because m_processTime can exceed the theoretical time, which would give a
            // negative remainder.
            if (m < 0)
            {
                m = 0;
            }
            if (s < 0)
            {
                s = 0;
            }
            string text = GameUtils.GetTimeString(0, s, m,0);
            this.m_ui.GetWidget("txtWorkTime").SetValue(text);
            // The bar tweens over 0.25 s to m_processTime / theoryTime, for example 150 / 600 =
            // 0.25.
            TweenProgress.Begin(this.m_ui.GetWidget<Transform>("progressWorkTime").gameObject, 0.25f, sickroom.m_processTime / theoryTime);
        }
        else if (sickroom.m_status == 4)
        {
            this.m_ui.GetWidget("progressWorkTime").SetEnable(true);
            this.m_ui.GetWidget("txtWorkTime").SetValue(Localization.Get("text_316"));
            // Status 4 shows a fixed text and a full bar.
            TweenProgress.Begin(this.m_ui.GetWidget<Transform>("progressWorkTime").gameObject, 0.25f, 1f);
        }
        else if (sickroom.m_status == 2 || sickroom.m_status == 5)
        {
            this.m_ui.GetWidget("progressWorkTime").SetEnable(true);
            
            SickroomStatusVO status = this.m_pxSickroom.GetSickroomStatusById(this.m_pxHospital.CURRENT_SICKROOM);

            float process = this.m_pxSickroom.GetSickroomProgress(status.m_id);
            float restSeconds = status.m_processTime;
            if (process > 0)
            {
                // Same extrapolation as in refreshStarHintInfo, for example 0.25 progress over 60
                // s leaves 180 s.
                restSeconds = (1 - process) * status.m_processTime / process;
            }

            int d;
            int m;
            int s;
            GameUtils.SecondToTimeFormat(restSeconds, out m, out s);
            // Integer division splits the first out value into multiples of 24 and a remainder: 50
            // becomes d 2 and m 2.
            d = m / 24;
            m = m - d * 24;
            string text = GameUtils.GetTimeString(0, s, m, d);
            this.m_ui.GetWidget("txtWorkTime").SetValue(text);
            TweenProgress.Begin(this.m_ui.GetWidget<Transform>("progressWorkTime").gameObject, 0.25f, process);
        }
        else
        {
            this.m_ui.GetWidget("progressWorkTime").SetEnable(false);
        }

        // 如果是初始化，需要刷新病房号码和描述
        if (init)
        {
            SickroomVO room = this.m_pxSickroom.GetSickroomById(this.m_pxHospital.CURRENT_SICKROOM);
            // "Sickroom" is eight characters, so "Sickroom3" yields 3. An id whose tail is not
            // digits makes int.Parse throw. The level is shown plus one, so level 0 reads as 1.
            this.m_ui.GetWidget("txtSickroomName").TweenText(int.Parse(room.m_id.Substring(8)) + "." + room.m_displayName + " " + string.Format(Localization.Get("leo_343"), sickroom.m_level + 1), 0.25f);
        }

        // 刷新星星显示
        refreshStars();
    }

    protected void setMissionLabel(SickroomMissionVO mission, string label)
    {
        // Types 3 and 4 format the mission's m_value into their text; types 0 to 2 use fixed text,
        // and any other type leaves the label unchanged.
        switch (mission.m_missionType)
        {
            case 2:
                {
                    this.m_ui.GetWidget(label).SetValue(Localization.Get("text_106"));
                }
                break;
            case 0:
                {
                    this.m_ui.GetWidget(label).SetValue(Localization.Get("text_107"));
                }
                break;
            case 1:
                {
                    this.m_ui.GetWidget(label).SetValue(Localization.Get("text_108"));
                }
                break;
            case 4:
                {
                    this.m_ui.GetWidget(label).SetValue(string.Format(Localization.Get("text_109"), mission.m_value));
                }
                break;
            case 3:
                {
                    this.m_ui.GetWidget(label).SetValue(string.Format(Localization.Get("text_110"), mission.m_value));
                }
                break;
        }
    }

    protected void onLeftSickroom()
    {
        List<string> unlockedSickrooms = this.m_pxSickroom.UNLOCKED_SICKROOMS;
        // Cycles backwards through the unlocked rooms. If the current id is absent, IndexOf gives
        // −1, which becomes −2 and wraps to the last room. An empty list makes the index −1 and
        // throws.
        int currentIndex = unlockedSickrooms.IndexOf(this.m_pxHospital.CURRENT_SICKROOM);
        currentIndex--;

        if (currentIndex < 0)
        {
            currentIndex = unlockedSickrooms.Count - 1;
        }
        // Sends the target id as the notification type; this method does not change
        // CURRENT_SICKROOM itself.
        this.SendNotification("02-01", null, unlockedSickrooms[currentIndex]);
    }

    protected void onRightSickroom()
    {
        List<string> unlockedSickrooms = this.m_pxSickroom.UNLOCKED_SICKROOMS;
        // Cycles forwards with wrap to the first room; an absent current id (−1) becomes 0, also
        // the first room.
        int currentIndex = unlockedSickrooms.IndexOf(this.m_pxHospital.CURRENT_SICKROOM);
        currentIndex++;

        if (currentIndex >= unlockedSickrooms.Count)
        {
            currentIndex = 0;
        }
        this.SendNotification("02-01", null, unlockedSickrooms[currentIndex]);
    }

    protected void onSpeedCurrentSickroom()
    {
        SickroomStatusVO sickroomStatus = this.m_pxSickroom.GetSickroomStatusById(this.m_pxHospital.CURRENT_SICKROOM);
        // Sends one notification per status, matching the statuses where refreshUI can show the
        // button; any other status sends nothing.
        if (sickroomStatus.m_status == 2)
        {
            this.SendNotification("06-03", null, this.m_pxHospital.CURRENT_SICKROOM);
        }
        else if (sickroomStatus.m_status == 3)
        {
            this.SendNotification("06-04", null, this.m_pxHospital.CURRENT_SICKROOM);
        }
        else if (sickroomStatus.m_status == 5)
        {
            this.SendNotification("06-14", null, this.m_pxHospital.CURRENT_SICKROOM);
        }
    }

    protected void onOptionCurrentSickroom()
    {
        this.SendNotification("11-07", null, this.m_pxHospital.CURRENT_SICKROOM);
    }

    protected void onBuildingSickroom()
    {
        // 建造病房
        SickroomVO sv = this.m_pxSickroom.GetSickroomById(this.m_pxHospital.CURRENT_SICKROOM);
        // The confirm text holds the building cost rounded to an int, the coin name and the sick's
        // display name. Confirming sends "06-02" with the room id captured in sv, and cancelling
        // does nothing.
        MsgBoxInfo info = new MsgBoxInfo(Localization.Get("text_216"), string.Format(Localization.Get("text_217"), Mathf.RoundToInt(sv.m_buildingCoin), GameDefines.COIN_NAME, this.m_pxSick.GetSickById(sv.m_sickName).m_displayName), () =>
        {
            SendNotification("06-02", null, sv.m_id);
        }, () =>
        {
        }, false, false);
        info.SetButtonsText(Localization.Get("text_218"), Localization.Get("text_62"));
        // The built box is sent out as the notification body.
        this.SendNotification("11-17", info);
    }

    protected void onDispatchDoctor()
    {
        // 派遣医生
        SickroomStatusVO sickroom = m_pxSickroom.GetSickroomStatusById(this.m_pxHospital.CURRENT_SICKROOM);
        // With no doctor it sends the room id for dispatch. Otherwise it sends the assigned doctor
        // as the body, typed with this mediator's name.
        if (string.IsNullOrEmpty(sickroom.m_doctor))
        {
            // 派遣
            this.SendNotification("11-09", null, this.m_pxHospital.CURRENT_SICKROOM);
        }
        else
        {
            // 查看医生
            this.SendNotification("11-56", m_pxDoctor.GetDoctorById(sickroom.m_doctor), "OperateSickroomUI");
        }
    }

    protected void onGotoRecruit()
    {
        // Set before sending, so the flag is already in place when the notification is handled.
        m_pxBridge.SHOW_RECRUIT_TAB_FIRST = true;
        this.SendNotification("02-09");
    }

    private void onSendAd()
    {
        // Hides this panel first, through its own "02-05" case if it is shown. It then sends the
        // current room's sick VO, followed by "11-68".
        this.SendNotification("02-05");
        SickroomVO room = this.m_pxSickroom.GetSickroomById(m_pxHospital.CURRENT_SICKROOM);
        SickVO sick = this.m_pxSick.GetSickById(room.m_sickName);
        this.SendNotification("23-01", sick);
        this.SendNotification("11-68");
    }
}
