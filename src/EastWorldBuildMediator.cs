/*
 * Runs the East World city build dialog as a PureMVC mediator, switching one screen between three
 * modes: asking to build, a build in progress, and a cooldown after an application. A "32-17"
 * notification supplies the CityInfoVO and picks the mode from the mission proxy's state, and
 * "01-05" refreshes the countdown bars. The ask mode either starts a two-second application
 * coroutine that draws a free build, or opens a paid page whose confirm spends coin and butter.
 * Each path works on the first construction of the city not yet in m_roadStatus, and every exit
 * goes through OnReturn, which clears the city and sends "32-18".
 */
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EastWorldBuildMediator : BaseMediator
{

    /// <summary>
    /// The city the screen is showing. OnReturn sets it to null, so handlers that run after the
    /// screen closes check it first.
    /// </summary>
    protected CityInfoVO n_cityInfo;           //城市信息
    /// <summary>
    /// Set by Init and cleared by FreeBuild. While it is false, "01-05" does not refresh the
    /// countdowns, including during and after the free-build draw.
    /// </summary>
    protected Boolean canShow = false;

    public EastWorldBuildMediator(GameObject viewComponent):base("EastWorldBuildUI",viewComponent)
    {
        this.m_viewObject = viewComponent;

    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>(){
            "32-17",
            "01-08",
            "01-05",
            "33-13"
        };
    }

    override public void OnRegister()
    {   
        initUI();
        // These proxy keys are passed to the base class. The fields used below (the mission proxy,
        // m_pxProfile, m_pxDoctor, m_pxAd) are read through it.
        initProxy(new string[] { "proxy_save_data", "proxy_eastworld_mission", "proxy_profile", "proxy_doctor", "proxy_ad"});
    }

    override public void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "32-17":
                {
                    n_cityInfo = notification.Body as CityInfoVO;
                    // The mode is chosen in this order: a running build for this city comes first,
                    // then the shared cooldown, and only if neither applies does the ask page
                    // show. A city under construction never shows the cooldown view, even while a
                    // cooldown is running.
                    if (m_pxEastWorldMissionProxy.isBuildStatus(n_cityInfo.m_ID))
                    {
                        Init("2");
                    }
                    else if (m_pxEastWorldMissionProxy.isBuildCD())
                    {
                        Init("3");
                    }
                    else
                    {
                        Init("1");
                    }
                    // Both refresh methods return early when their state does not apply, so
                    // calling both is harmless whichever mode was picked.
                    RefreshBuildingTime();
                    RefreshCDTime();
                    showUI(true);
                    break;
                }
            case "01-08":
                {
                    OnReturn();
                    break;
                }

            case "01-05":
                {
                    // Only the countdown that matches the current state is redrawn. Nothing is
                    // redrawn before a city has arrived, or after FreeBuild has cleared canShow.
                    if (n_cityInfo != null && canShow)
                    {
                        if (m_pxEastWorldMissionProxy.isBuildStatus(n_cityInfo.m_ID))
                        {
                            RefreshBuildingTime();
                        }
                        if (m_pxEastWorldMissionProxy.isBuildCD())
                        {
                            RefreshCDTime();
                        }
                    }
                    break;
                }
            case "33-13":
            {
                    // The screen closes when the build status that changed belongs to the city on
                    // screen, or when any cooldown changes. Other cities' build updates are
                    // ignored.
                    if (m_isShow)
                    {
                        if (notification.Type == "buildStatus")
                        {
                            if((notification.Body as EastWorldBuildStatusVO).m_cityID == n_cityInfo.m_ID)
                            {
                                OnReturn();
                            }
                        }else if(notification.Type == "buildCD")
                        {
                            OnReturn();
                        }
                    }
                    break;
            }

        }
    }

    protected void OnReturn()
    {
        n_cityInfo = null;
        returnUI("32-18");
    }

    /// <summary>
    /// 1.申请
    /// 2.建设
    /// 3.CD
    /// </summary>
    /// <param name="_type"></param>
    protected void Init(string _type)
    {
        Debug.Log(_type);
        canShow = true;
        // Each mode first turns on exactly one of the four panels (buildAsk, buildMoney,
        // buildBuilding, buildApply) and then rebinds its buttons. Rebinding replaces the
        // callbacks left over from the previous mode.
        if (_type == "1")
        {
            m_ui.GetWidget("buildAsk").SetEnable(true);
            m_ui.GetWidget("buildMoney").SetEnable(false);
            m_ui.GetWidget("buildBuilding").SetEnable(false);
            m_ui.GetWidget("buildApply").SetEnable(false);
            m_ui.GetWidget("btnOk").SetButtonCallback(() =>
            {
                // The application is a coroutine because it animates the progress bar over about
                // two seconds before the draw.
                GameFacade.Instance.StartCoroutine(startApply());
            });
            m_ui.GetWidget("btnMoney").SetButtonCallback(() =>
            {
                btnMoney();
            });
            return;
        }
        if (_type == "2")//正在盖房子
        {
            m_ui.GetWidget("buildAsk").SetEnable(false);
            m_ui.GetWidget("buildMoney").SetEnable(false);
            m_ui.GetWidget("buildBuilding").SetEnable(true);
            m_ui.GetWidget("buildApply").SetEnable(false);
            m_ui.GetWidget("btnOk3").SetButtonCallback(() =>
            {
                hideUI();
                // The instant-finish price comes from the time left on the first unbuilt
                // construction. For example, with m_ConstructTime 3600 and 1000 seconds elapsed,
                // t_restTime is 2600 and GetTimeCost(2600) gives the diamond amount. If every
                // construction is built, the price stays 0 and t_restTime stays 0.
                EastWorldBuildStatusVO t_pxEastWorldBuildStatusVO = m_pxEastWorldMissionProxy.GetBuildStatusById(n_cityInfo.m_ID);

                Price t_instBuildPrice = new Price(0, PriceType.DIAMOND);
                float t_restTime = 0;
                for (int t_i = 0; t_i < n_cityInfo.m_Construction.Length; t_i++)
                {
                    if (!m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_roadStatus.Contains(n_cityInfo.m_Construction[t_i]))
                    {
                        double t_chaTime = m_pxProfile.PROFILE_VO.m_time - t_pxEastWorldBuildStatusVO.m_startTime;
                        t_restTime = n_cityInfo.m_ConstructTime[t_i] - (int)t_chaTime;
                        t_instBuildPrice._value = m_pxProfile.GetTimeCost(t_restTime);
                        break;
                    }
                }

                SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"), string.Format(Localization.Get("ew_143"), t_instBuildPrice._value), () =>
                {
                    m_pxProfile.SpendMoney(t_instBuildPrice);
                    // Moving m_startTime back by the remaining time makes the elapsed time equal
                    // the construction time, so the build counts as finished as of the profile
                    // time.
                    t_pxEastWorldBuildStatusVO.m_startTime -= t_restTime;
                    resumeUI();
                    OnReturn();
                }, () =>
                {
                    resumeUI();
                }).SetButtonsText(Localization.Get("text_63"), Localization.Get("text_62")));
            });

            // The speed button is shown only when the channel allows video ads. It is clickable
            // only when the ad proxy says an ad can be watched under the "EwAdBuildSpeedUp" key.
            m_ui.GetWidget("btnSpeed1").SetEnable(GameChannelMgr.SharedInstance.AllowVideoAD);
            m_ui.GetWidget("btnSpeed1").SetButtonEnable(m_pxAd.CanWatchVideoAd(0, true, "EwAdBuildSpeedUp"));

            m_ui.GetWidget("btnSpeed1").SetButtonCallback(() =>
            {
                m_pxAd.ShowVideoAd(() =>
                {
                    // The build is checked again after the ad, because it may have ended while the
                    // ad was playing. Subtracting 7200 seconds from the start time moves elapsed
                    // progress two hours forward.
                    if (m_pxEastWorldMissionProxy.isBuildStatus(n_cityInfo.m_ID))
                    {
                        m_pxEastWorldMissionProxy.GetBuildStatusById(n_cityInfo.m_ID).m_startTime -= 2 * 60 * 60;
                        SendNotification("17-01", new EventsInfo("AD=>EastWorld", "buildCD"));
                    }
                });
            });

            // The confirm button moves to x = -213 to sit beside a visible speed button, and is
            // centred at x = 0 when the speed button is hidden.
            if (m_ui.GetWidget<Transform>("btnSpeed1").gameObject.activeSelf)
            {
                m_ui.GetWidget<Transform>("btnOk3").transform.localPosition = new Vector3(-213, -422, 0);
            }
            else
            {
                m_ui.GetWidget<Transform>("btnOk3").transform.localPosition = new Vector3(0, -422, 0);
            }
            return;
        }
        if (_type == "3")
        {
            m_ui.GetWidget("buildAsk").SetEnable(false);
            m_ui.GetWidget("buildMoney").SetEnable(false);
            m_ui.GetWidget("buildBuilding").SetEnable(false);
            m_ui.GetWidget("buildApply").SetEnable(true);
            m_ui.GetWidget("applyInfo").SetEnable(true);
            // Cooldown mode reuses the apply panel. It shows the cooldown text and the status
            // slider, hides the doctor avatar, and points btnOk4 at the paid-build page so the
            // player can pay instead of waiting.
            m_ui.GetWidget("applyInfo").SetValue(Localization.Get("ew_18"));
            m_ui.GetWidget("slideIcon").SetEnable(true);
            m_ui.GetWidget("btnOk4").SetEnable(true);
            m_ui.GetWidget("Doctor").SetEnable(false);
            m_ui.GetWidget("txtButton4").SetValue(Localization.Get("ew_11"));

            m_ui.GetWidget("btnOk4").SetButtonCallback(() =>
            {
                btnMoney();
            });
            //cd时间
            m_ui.GetWidget("slideLabel2").SetEnable(true);

            m_ui.GetWidget("btnSpeed2").SetEnable(true); ;
            m_ui.GetWidget("btnSpeed2").SetEnable(GameChannelMgr.SharedInstance.AllowVideoAD);
            m_ui.GetWidget("btnSpeed2").SetButtonEnable(m_pxAd.CanWatchVideoAd(0, true, "EwAdBuildSpeedUp"));

            m_ui.GetWidget("btnSpeed2").SetButtonCallback(() =>
            {
                m_pxAd.ShowVideoAd(() =>
                {
                    if (m_pxEastWorldMissionProxy.isBuildCD())
                    {
                        // This works like the build speed-up but moves the shared cooldown's start
                        // time, again by two hours.
                        m_pxEastWorldMissionProxy.GetBuildCD().m_startTime -= 2 * 60 * 60;
                        SendNotification("17-01", new EventsInfo("AD=>EastWorld", "sleepCD"));
                    }
                });
            });
            if (m_ui.GetWidget<Transform>("btnSpeed2").gameObject.activeSelf)
            {
                m_ui.GetWidget<Transform>("btnOk4").transform.localPosition = new Vector3(-213, -422, 0);
            }
            else
            {
                m_ui.GetWidget<Transform>("btnOk4").transform.localPosition = new Vector3(0, -422, 0);
            }
            return;
        }

    }

    private IEnumerator btnMoneyIE()
    {
        // Acting after a 0.01 second wait lets the button callback that started this coroutine
        // finish before the panels are switched.
        yield return new WaitForSeconds(0.01f);
        Init("3");
    }

    private IEnumerator btnReturnIE()
    {
        yield return new WaitForSeconds(0.01f);
        OnReturn();
    }


    private IEnumerator startApply()
    {
        m_ui.GetWidget("buildAsk").SetEnable(false);
        m_ui.GetWidget("buildMoney").SetEnable(false);
        m_ui.GetWidget("buildBuilding").SetEnable(false);
        m_ui.GetWidget("buildApply").SetEnable(true);
        // The city is captured here because OnReturn may replace or clear n_cityInfo during the
        // two-second animation.
        CityInfoVO t_city = n_cityInfo;

        m_ui.GetWidget("applyInfo").SetEnable(false);
        m_ui.GetWidget("slideIcon").SetEnable(false);
        m_ui.GetWidget("btnOk4").SetEnable(false);
        m_ui.GetWidget("txtButton4").SetValue(Localization.Get("text_63"));

        m_ui.GetWidget<UISlider>("slide2").value = 0;
        m_ui.GetWidget("slideLabel2").SetEnable(true);
        m_ui.GetWidget("slideLabel2").SetValue(Localization.Get("ew_17"));

        //设置相关医生
        DoctorVO t_Dv = m_pxDoctor.GetDoctorById(m_pxProfile.PROFILE_VO.m_avatarDoctor);
        m_ui.GetWidget<Doctor>("Doctor").SetAvatar(t_Dv);
        m_ui.GetWidget("Doctor").SetEnable(true);


        // The speed button is hidden just before, so the activeSelf check lines btnOk4 up at x =
        // 0.
        m_ui.GetWidget("btnSpeed2").SetEnable(false);
        if (m_ui.GetWidget<Transform>("btnSpeed2").gameObject.activeSelf)
        {
            m_ui.GetWidget<Transform>("btnOk4").transform.localPosition = new Vector3(-213, -422, 0);
        }
        else
        {
            m_ui.GetWidget<Transform>("btnOk4").transform.localPosition = new Vector3(0, -422, 0);
        }


        //匹配进度条
        float time = 2f;
        float t = 0.03f;
        // With time 2 and t 0.03, count is (int)66.67 = 66 steps. Each step adds 1/66 to the
        // slider and waits 2/66 seconds, so the bar reaches about 1 after about two seconds.
        int count = (int)(time / t);
        float all = 0;
        for (int i = 0; i < count; i++)
        {
            all += 1.0f / count;
            m_ui.GetWidget<UISlider>("slide2").value = all;
            yield return new WaitForSeconds(time / count);
        }
        m_ui.GetWidget("slideLabel2").SetEnable(false);

        // The draw is made for the city the lottery started with, even if the screen was closed meanwhile.
        CityInfoVO t_current = n_cityInfo;
        // The real field is swapped for the duration of the call and put back afterwards, so a
        // null left by OnReturn stays null once FreeBuild ends.
        n_cityInfo = t_city;
        FreeBuild();
        n_cityInfo = t_current;
    }




    /// <summary>
    /// 20180123  引入PXEastWorldMissionProxy调用免费建立房子
    /// </summary>
    protected void FreeBuild()
    {
        // Clearing canShow stops "01-05" from drawing countdowns over the result panel.
        canShow = false;
        for (int i = 0; i < n_cityInfo.m_Construction.Length; i++)
        {
            // Only the first construction not yet in m_roadStatus is drawn. Both outcomes start
            // the cooldown and return, so at most one draw happens per application.
            if (!m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_roadStatus.Contains(n_cityInfo.m_Construction[i]))
            {
                //看看是否是免费修建
                if (UnityEngine.Random.Range(1, 1000001) <= n_cityInfo.m_FreeProbability[i])
                {
                    //建立房子
                    GameObject go = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/TrainingSuccessEffect", "GameUI");
                    // The success effect is attached under the doctor avatar and reset to local
                    // origin, identity rotation and unit scale, so it plays on the avatar. It is
                    // destroyed after two seconds.
                    go.transform.parent = m_ui.GetWidget<Transform>("Doctor");
                    go.transform.localRotation = Quaternion.identity;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    GameObject.Destroy(go, 2f);


                    m_ui.GetWidget("applyInfo").SetEnable(true);
                    m_ui.GetWidget("applyInfo").SetValue(Localization.Get("ew_19"));
                    // Zero prices make StartBuild spend nothing for a free build.
                    // StartBuild(false) keeps the result panel open until the player presses
                    // btnOk4.
                    coin_car = new Price(0);
                    butter_car = new Price(0, PriceType.BUTTER);

                    StartBuild(false);

                    m_ui.GetWidget("btnOk4").SetEnable(true);
                    m_ui.GetWidget("btnOk4").SetButtonCallback(() =>
                    {
                        GameFacade.Instance.StartCoroutine(btnReturnIE());
                    });
                }
                //开始CD
                else
                {

                    // The fail effect is placed the same way as the success effect. Pressing
                    // btnOk4 then leads to the cooldown view through btnMoneyIE.
                    GameObject go = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/TrainingFailEffect", "GameUI");
                    go.transform.parent = m_ui.GetWidget<Transform>("Doctor");
                    go.transform.localRotation = Quaternion.identity;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    GameObject.Destroy(go, 2f);


                    m_ui.GetWidget("applyInfo").SetEnable(true);
                    m_ui.GetWidget("applyInfo").SetValue(Localization.Get("ew_20"));
                    m_ui.GetWidget("btnOk4").SetEnable(true);
                    m_ui.GetWidget("btnOk4").SetButtonCallback(() =>
                    {
                        GameFacade.Instance.StartCoroutine(btnMoneyIE());
                    });
                }
                // The cooldown starts on success as well as on failure.
                m_pxEastWorldMissionProxy.StartBuildCD();
                return;
            }
        }
    }




    /// <summary>
    /// These hold the cost set by btnMoney, or the zero cost set by a free build. StartBuild spends
    /// them, so one of those must run first.
    /// </summary>
    private Price coin_car;
    private Price butter_car;
    /// <summary>
    /// 20180123  引入PXEastWorldMissionProxy调用StartBuildStatus方法生成BuildStatus
    /// </summary>
    /// <param name="isReturn"></param>
    protected void StartBuild(bool isReturn = true)
    {
        // The build status for this city is created before payment. Butter is taken through
        // UpdateButter with a negated value, while coin goes through SpendMoney.
        m_pxEastWorldMissionProxy.StartBuildStatus(n_cityInfo.m_ID);
        m_pxProfile.SpendMoney(coin_car);
        m_pxProfile.UpdateButter(-(float)butter_car._value);

        // The event carries the city id and both amounts as strings. It is sent as "17-01",
        // followed by a bare "33-12".
        EventsInfo t_EventsInfo = new EventsInfo("EastBuild", n_cityInfo.m_ID);
        t_EventsInfo.m_param["cityId"] = n_cityInfo.m_ID;
        t_EventsInfo.m_param["CoinCount"] = coin_car._value.ToString();
        t_EventsInfo.m_param["ButterCount"] = butter_car._value.ToString();

        SendNotification("17-01", t_EventsInfo);
        SendNotification("33-12");
        if (isReturn)
        {
            OnReturn();
        }
    }

    protected void btnMoney()
    {
        m_ui.GetWidget("buildAsk").SetEnable(false);
        m_ui.GetWidget("buildMoney").SetEnable(true);
        m_ui.GetWidget("buildBuilding").SetEnable(false);
        m_ui.GetWidget("buildApply").SetEnable(false);

        //设置时间，花费
        for (int i = 0; i < n_cityInfo.m_Construction.Length; i++)
        {
            if (!m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_roadStatus.Contains(n_cityInfo.m_Construction[i]))
            {
                m_ui.GetWidget<UILabel>("butterLabel").text = ChineseNumberConvert.ToNumber(n_cityInfo.m_ButterCost[i], 0);
                m_ui.GetWidget<UILabel>("moneyLabel").text = ChineseNumberConvert.ToNumber(n_cityInfo.m_CoinCost[i], 0);

                int timeHour;
                int timeMinute;
                int timeSecond;

                // The construction time in seconds is split into hours, minutes and seconds for
                // the label. For example, 5400 gives 1, 30 and 0.
                GameUtils.SecondToTimeFormat(n_cityInfo.m_ConstructTime[i], out timeHour, out timeMinute, out timeSecond);
                string wholeTimeString = GameUtils.GetTimeString(timeSecond, timeMinute, timeHour);
                m_ui.GetWidget("timeLabel").SetValue(wholeTimeString);

                bool isEnable = true;
                // Coin is compared against m_coin and butter against m_researchPoint. A shortfall
                // in either turns that label red and disables btnOk2, so StartBuild cannot be
                // reached without both amounts.
                if (n_cityInfo.m_CoinCost[i] <= m_pxProfile.PROFILE_VO.m_coin)
                {
                    m_ui.GetWidget<UILabel>("moneyLabel").color = Color.white;
                }
                else
                {
                    m_ui.GetWidget<UILabel>("moneyLabel").color = Color.red;
                    isEnable = false;
                }
                if (n_cityInfo.m_ButterCost[i] <= m_pxProfile.PROFILE_VO.m_researchPoint)
                {
                    m_ui.GetWidget<UILabel>("butterLabel").color = Color.white;
                }
                else
                {
                    m_ui.GetWidget<UILabel>("butterLabel").color = Color.red;
                    isEnable = false;
                }

                m_ui.GetWidget("btnOk2").SetButtonEnable(isEnable);

                coin_car = new Price(n_cityInfo.m_CoinCost[i]);
                butter_car = new Price(n_cityInfo.m_ButterCost[i], PriceType.BUTTER);
                break;
            }

        }

        //设置按钮
        m_ui.GetWidget("btnOk2").SetButtonCallback(() =>
        {
            // StartBuild is called with its default isReturn of true, so a paid build closes the
            // screen straight away.
            StartBuild();
        });
        m_ui.GetWidget("btnCancel").SetButtonCallback(() =>
        {
            OnReturn();
        });

    }

    protected void RefreshBuildingTime()
    {
        if (n_cityInfo == null) return;
        if (!m_pxEastWorldMissionProxy.isBuildStatus(n_cityInfo.m_ID)) return;
        if (m_pxEastWorldMissionProxy.isBuildStatus(n_cityInfo.m_ID))
        {
            EastWorldBuildStatusVO t_pxEastWorldBuildStatusVO = m_pxEastWorldMissionProxy.GetBuildStatusById(n_cityInfo.m_ID);
            
            for (int i = 0; i < n_cityInfo.m_Construction.Length; i++)
            {
                if (!m_pxEastWorldMissionProxy.EASTWORLDSAVE.m_roadStatus.Contains(n_cityInfo.m_Construction[i]))
                {
                    // Elapsed time is the profile's m_time minus the build start. For example,
                    // with m_ConstructTime 3600 and 900 seconds elapsed, the label shows 45
                    // minutes left and the slider shows 0.25.
                    double t_chaTime = m_pxProfile.PROFILE_VO.m_time - t_pxEastWorldBuildStatusVO.m_startTime;

                    int timeHour;
                    int timeMinute;
                    int timeSecond;

                    GameUtils.SecondToTimeFormat(n_cityInfo.m_ConstructTime[i] - (int)t_chaTime, out timeHour, out timeMinute, out timeSecond);
                    string wholeTimeString = GameUtils.GetTimeString(timeSecond, timeMinute, timeHour);

                    m_ui.GetWidget("slideLabel").SetValue(wholeTimeString);

           
                    // The fraction is not clamped here, so its range depends on how the slider
                    // handles values outside 0 to 1.
                    m_ui.GetWidget<UISlider>("slide").value = (float)t_chaTime / n_cityInfo.m_ConstructTime[i];

                    return;
                }
            }

        }
    }

    protected void RefreshCDTime()
    {

        if (n_cityInfo == null) return;
        if (!m_pxEastWorldMissionProxy.isBuildCD()) return;
        // One cooldown is shared by all cities, so this does not look at n_cityInfo beyond the
        // null check above.
        EastWorldBuildStatusVO t_pxEastWorldBuildStatusVO = m_pxEastWorldMissionProxy.GetBuildCD();

        double t_chaTime = m_pxProfile.PROFILE_VO.m_time - t_pxEastWorldBuildStatusVO.m_startTime;
        int timeHour;
        int timeMinute;
        int timeSecond;
        // The cooldown length is fixed at 6 × 3600 = 21600 seconds. For example, 5400 seconds
        // elapsed gives 16200 left (4h 30m) and a slider value of 0.25.
        int THE_CD_TIME = 6 * 3600;
        GameUtils.SecondToTimeFormat(THE_CD_TIME - (int)t_chaTime, out timeHour, out timeMinute, out timeSecond);
        string wholeTimeString = GameUtils.GetTimeString(timeSecond, timeMinute, timeHour);

        m_ui.GetWidget("slideLabel2").SetValue(wholeTimeString);

        m_ui.GetWidget<UISlider>("slide2").value = (float)t_chaTime / THE_CD_TIME;
    }
}
