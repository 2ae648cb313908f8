/*
 * Runs a pill window with four tabs: a pill list with a research cooldown, a four-slot research
 * and make panel, a result panel that saves formulas, and a patient panel where owned pills are
 * fed to a patient. Notifications open the list or patient tab or bring back research and make
 * results. Button callbacks move between tabs through showWindowType, which opens the window if
 * needed and records the tab in mType. m_curSelectGift and m_curMakePill are shared across steps:
 * the result handlers rebuild the formula from the four slots, so every slot must still be filled
 * when a result notification arrives.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PureMVC.Interfaces;
using UnityEngine;
using Object = UnityEngine.Object;


public class PillBoxMediator : BaseMediator
{
    //玩家所有药丸信息
    protected List<PillVO> m_pillList;

    //当前制作药丸信息
    protected PillVO m_curMakePill;

    //玩家能使用的药丸信息
    protected List<PillVO> m_patientPillList;

    /// <summary>
    /// Copy of the tapped map item, parented under the patient panel; loadPatient destroys the
    /// previous copy before making a new one.
    /// </summary>
    protected GameObject m_curPatient;
    /// <summary>
    /// Patient ID resolved from the map item; while it is empty, pill taps and severity refreshes
    /// do nothing.
    /// </summary>
    protected string m_curPatientID;

    //当前点击掉落物的ID（UI）
    protected string m_curDropID;

    /// <summary>
    /// Tab names passed to both m_ui.ShowTab and m_ui.GetPanel, so each must match a panel name in
    /// the window.
    /// </summary>
    protected const string TAB_PILL_SELECT = "PillSelect";
    protected const string TAB_PILL_RESEARCH = "PillResearch";
    protected const string TAB_PILL_RESULT = "PillResult";
    protected const string TAB_PILL_PATIENT = "PillPatient";

    // Notification names: "05-06" from DragShop, "05-08"/"05-10"/"05-15" the pill commands in GameFacade, "05-14" (cured) from
    // PillProxy, "05-12" from a pill patient on the map (HospitalMediator), "32-15" the drop-group gifts; "05-09", "05-16" and "05-17"
    // from the pill commands.
    protected const string NOTE_SHOW_PILL_BOX_LIST = "05-06";
    protected const string NOTE_SHOW_PILL_RESEARCH = "05-08";
    protected const string NOTE_SHOW_PILL_MAKE_RESULT = "05-09";
    protected const string NOTE_SHOW_PILL_MAKE = "05-10";
    protected const string NOTE_SHOW_PATIENT_INFO = "05-12";
    protected const string NOTE_SHOW_PILL_SHOW_GIFT = "05-14";
    protected const string NOTE_SHOW_PILL_SPEED_UP = "05-15";
    protected const string NOTE_SHOW_PILL_XX = "05-16";
    protected const string NOTE_SHOW_PILL_XY = "05-17";
    protected const string NOTE_DROP_DOWN = "32-15";

    protected const string WIDGET_SCROLL_VIEW = "ScrollView";
    protected const string WIDGET_SCROLL_VIEW1 = "ScrollView1";
    protected const string WIDGET_BTN_OK = "btnOk";

    // 药物配方材料
    protected List<CollectibleGiftVO> m_giftList = new List<CollectibleGiftVO>();
    /// <summary>
    /// Four ingredient slots, where null marks an empty slot. addCurGift fills them in order, a tap
    /// on a slot clears it, and ShowPillMake fills them from a saved formula.
    /// </summary>
    protected CollectibleGiftVO[] m_curSelectGift = new CollectibleGiftVO[4];

    /// <summary>
    /// Tab last shown, or Hide before the first show; the blank-tap handler reads it to choose the
    /// return notification.
    /// </summary>
    protected UIType mType = UIType.Hide;
    public PillBoxMediator(GameObject viewComponent)
        : base("PillBoxUI", viewComponent)
    {
        m_viewObject = viewComponent;
    }
	public override IList<string> ListNotificationInterests()
	{
        // The literal "11-18" is handled together with NOTE_SHOW_PILL_XY and reopens the list when
        // the window is hidden.
        IList<string> lstNoti = new List<string>()
        {
            NOTE_SHOW_PILL_BOX_LIST,
            NOTE_SHOW_PATIENT_INFO,
            NOTE_SHOW_PILL_SHOW_GIFT,
            NOTE_SHOW_PILL_MAKE_RESULT,
            NOTE_SHOW_PILL_XX,
            NOTE_SHOW_PILL_XY,
            "11-18",

            NOTE_UI_TOUCH_OUTSIDE,
            NOTE_UI_BLANK_HIDE,
        };

		return lstNoti;
	}
	public override void HandleNotification(INotification notification)
	{
        string strNotiName = notification.Name;
		switch (strNotiName)
		{
            case NOTE_SHOW_PILL_BOX_LIST:   //显示药丸列表
                {
                    ShowPillList();
                    break;
                }

            case NOTE_SHOW_PATIENT_INFO:    //显示病人信息
                {
                    StaticMapItem smi = notification.Body as StaticMapItem;
                    ShowPillPatient(smi);
                    break;
                }


            case NOTE_SHOW_PILL_SHOW_GIFT:  //显示Gift动画
                {
                    string strPatientID = notification.Body as string;
                    showGift(strPatientID);
                    break;
                }

            case NOTE_SHOW_PILL_MAKE_RESULT:    //显示药丸制作结果
                {
                    PillVO pill = notification.Body as PillVO;
                    int nPillCount = 0;
                    // notification.Type carries the pill count as text; null or non-numeric text
                    // falls back to 1, so "3" gives 3 and null gives 1.
                    if(!int.TryParse(notification.Type,out nPillCount))
                    {
                        nPillCount = 1;
                    }
                    // The formula is read back from the slots that were sent for research, so a
                    // null slot here would throw on m_id.
                    string[] formulaNew = new string[m_curSelectGift.Length];
                    for (int i = 0; i < 4; i++)
                    {
                        formulaNew[i] = m_curSelectGift[i].m_id;
                    }
                    // A null pill shows nothing.
                    if(pill != null)
                    {
                        // If a formula is already saved for this pill, the player chooses between
                        // the old and new ones; otherwise only a save screen is shown.
                        string[] formulaOld = m_pxPill.GetPillFormula(pill.m_id);
                        if(formulaOld != null)
                        {
                            //提示用户是否将原有配方替换
                            ShowPillResultB(formulaNew, pill,nPillCount, formulaOld);
                        }
                        else
                        {
                            //直接提示用户配方已保存
                            ShowPillResultA(formulaNew, pill, nPillCount,false);
                        }
                    }
                    break;
                }

            case NOTE_SHOW_PILL_XX:
                {
                    PillVO pill = notification.Body as PillVO;
                    int nPillCount = 0;
                    if (!int.TryParse(notification.Type, out nPillCount))
                    {
                        nPillCount = 1;
                    }
                    string[] formulaNew = new string[m_curSelectGift.Length];
                    for (int i = 0; i < 4; i++)
                    {
                        formulaNew[i] = m_curSelectGift[i].m_id;
                    }
                    // Unlike the research result, this path never asks about replacing a formula
                    // and passes bMake true, which hides the top label.
                    ShowPillResultA(formulaNew, pill, nPillCount,true);
                    break;
                }
            case NOTE_SHOW_PILL_XY://new add
            case "11-18":
                {
                    // Only acts when the window is hidden, which is the state the speed-up button
                    // leaves it in; it resumes the window and reloads the list.
                    if(m_isHide)
                    {
                        resumeUI();
                        ShowPillList();
                    }
                    break;
                }

            //UI
            case NOTE_UI_BLANK_HIDE:
                {
                    // A blank tap closes the window only from the select and patient tabs; the
                    // research and result tabs ignore it. On the patient tab, a drop group stored
                    // by showGift is still sent on closing.
                    if(m_isShow)
                    {
                        if(mType == UIType.PillSelect)
                        {
                            returnUI("05-07");
                        }
                        else if(mType ==  UIType.PillPatient)
                        {
                            returnUI("05-13");
                            if(!string.IsNullOrEmpty(m_curDropID))
                            {
                                SendNotification(NOTE_DROP_DOWN, new string[] { m_curDropID });
                            }
                        }
                    }
                    break;
                }

            default:
                {
                    break;
                }
		}
	}
	public override void OnRegister()
	{
        initUI(false, true);
        // These five proxies back the profile, pill, gift, remote-config and ad calls made below.
        initProxy(
            ProfileProxy.NAME,
            "proxy_pill",
            PatientGiftProxy.NAME,
            "proxy_remote_config",
            AdProxy.NAME
        );
	}

    /// <summary>
    /// Shows the window if it is not shown, then stores the new type before switching tabs, so
    /// handlers that run later see the current tab. Hide selects no tab.
    /// </summary>
    protected void showWindowType(UIType eType)
    {
        if(!m_isShow)
        {
            showUI(true, true);
        }
        else
        {
            switch(mType)
            {
                case UIType.Hide:
                    break;
            }
        }
        
        mType = eType;
        switch(eType)
        {
            case UIType.PillSelect:
                m_ui.ShowTab(TAB_PILL_SELECT);
                break;
            case UIType.PillResearch:
                m_ui.ShowTab(TAB_PILL_RESEARCH);
                break;
            case UIType.PillResult:
                m_ui.ShowTab(TAB_PILL_RESULT);
                break;
            case UIType.PillPatient:
                m_ui.ShowTab(TAB_PILL_PATIENT);
                break;
        }
    }
    
    /// <summary>
    /// 制药疗愈中心
    /// </summary>
    public void ShowPillList()
    {
        showWindowType(UIType.PillSelect);

        // Clearing the pill being made puts the research slots back in editable mode.
        m_curMakePill = null;
        BaseContainer panel = m_ui.GetPanel(TAB_PILL_SELECT);

        m_pillList = m_pxPill.GetPillList();
        Loader loader = panel.GetWidget<Loader>(WIDGET_SCROLL_VIEW);
        // The loader calls onSetIcon once per index, from 0 to Count-1, against this m_pillList.
        loader.Load(m_pillList.Count, onSetIcon);
        loader.GetComponent<UIScrollView>().ResetPosition();

        m_ui.GetPanel(TAB_PILL_SELECT).GetWidget<UILabel>("txtButton").text = Localization.Get("pil_001");
        // Decides which of btnOk and btnInRest is shown, from the research cooldown.
        refreshInRestButton();

        panel.GetWidget(WIDGET_BTN_OK).SetButtonCallback(
            () =>
            {
                ShowPillResearch();
            }
        );

        // Hides the window and asks for a speed-up; the "05-17" or "11-18" handler brings the list
        // back while the window is hidden.
        panel.GetWidget("btnInRest").SetButtonCallback(
            () =>
            {
                hideUI();
                SendNotification(NOTE_SHOW_PILL_SPEED_UP);
            }
        );

        AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/btn_click"), 0.5f);
    }

    protected void onSetIcon(GameObject go, int index)
    {
        // The index refers to m_pillList as it was loaded, so that list must stay unchanged while
        // these items live.
        PillVO pill = m_pillList[index];
        go.GetComponent<PillBoxItem>().Init(pill);

        int pillCount = m_pxPill.GetPillCount(pill.m_id);

        UIEventTrigger trigger = go.GetComponent<UIEventTrigger>();
        trigger.onClick.Clear();
        trigger.onClick.Add(
            new EventDelegate(() =>
            {
                // Taps on a locked pill only clear the current pill; unlocked pills open the make
                // panel with their saved formula.
                if (!m_pxPill.IsPillUnlocked(pill.m_id))
                {
                    m_curMakePill = null;
                    return;
                }
                m_curMakePill = pill;
                ShowPillMake(m_curMakePill);
                AudioMgr.SharedInstance.PlayButtonClickSE();
            })
        );
    }



    //刷新“制药中心”的 倒计时
    protected void refreshInRestButton()
    {
        // Cooldown check: profile time minus the last research time is compared with the remote
        // "PillColldown" value, which defaults to 7200 seconds. For example, 10000 - 5000 = 5000
        // is below 7200, so research stays locked, 2200 seconds are formatted as the remaining
        // time, and the bar shows 5000/7200 ≈ 0.69.
        double dTime = m_pxProfile.PROFILE_VO.m_time;
        double dLastTime = m_pxPill.GetResearchTime();
        int nTimeToMake = m_pxRemoteConfig.GetNumParam1ToInt("PillColldown", 7200);
        double dOffset = dTime - dLastTime;

        if (dOffset >= nTimeToMake)
        {
            m_ui.GetWidget("btnOk").SetEnable(true);
            m_ui.GetWidget("btnInRest").SetEnable(false);
        }
        else
        {
            m_ui.GetWidget("btnOk").SetEnable(false);
            m_ui.GetWidget("btnInRest").SetEnable(true);
            int s = -1;
            int m = -1;
            GameUtils.SecondToTimeFormat((float)(nTimeToMake - dOffset), out m, out s);
            string strNeedTime = GameUtils.GetTimeString(0, s, m, 0);

            // While the cooldown runs, the free speed-up flag is shown only if a rewarded video
            // can be watched.
            bool bCanAd = m_pxAd.CanWatchVideoAd(AdProxy.AD_TYPE_VIDEO_REWARD_TRAIN, true, "ResetTraining");

            m_ui.GetWidget("txtFreeSpeedUpFlag").SetEnable(bCanAd);

            m_ui.GetWidget("txtTrainCooldownTime").SetValue(string.Format(Localization.Get("pil_016"),strNeedTime));

            m_ui.GetWidget<UISlider>("barTrainCoolfown").value = (float)dOffset / (float)nTimeToMake;
        }
    }

    /// <summary>
    /// 药物研发中心
    /// </summary>
    public void ShowPillResearch()
    {
        // A research session starts with no current pill and all four slots empty.
        m_curMakePill = null;
        BaseContainer panel = null;

        for (int i = 0; i < m_curSelectGift.Length; i++ )
        {
            m_curSelectGift[i] = null;
        }

        showWindowType(UIType.PillResearch);

        panel = m_ui.GetPanel(TAB_PILL_RESEARCH);

        // Research mode hides make and cancel and shows btnResearch; refreshPillResearchUp enables
        // btnResearch only once all four slots are filled.
        panel.GetWidget("btnMake").SetEnable(false);
        panel.GetWidget("btnCancel").SetEnable(false);

        panel.GetWidget("uiBottom").SetEnable(true);
        panel.GetWidget("uiBottom2").SetEnable(false);
        panel.GetWidget("progress").SetEnable(false);
        panel.GetWidget("btnResearch").SetEnable(true);

        panel.GetWidget("btnResearch").SetButtonCallback(
            () =>
            {
                startCoroutine(_PillResearch(false));
            }
        );

        // Lists only gifts the player owns, where the gift count is not zero.
        m_giftList.Clear();
        foreach(var item in m_pxPatientGift.m_collectibleGiftList)
        {
            int nCount = m_pxPatientGift.GetGiftCount(item.m_id);
            if(nCount != 0)
            {
                m_giftList.Add(item);
            }
        }
        LScrollView scr = panel.GetWidget<LScrollView>(WIDGET_SCROLL_VIEW1);
        scr.Load(m_giftList.Count, onSetGiftPillItem);
        scr.GetComponent<UIScrollView>().ResetPosition();

        for (int i = 1; i <= 4; i++ )
        {
            // Copies i into index because a C# for-loop variable is shared by every closure;
            // without the copy, every slot callback would see i after the loop ends, which is 5.
            int index = i - 1;
            panel.GetWidget("PillItem" + i).SetTriggerCallback(() =>
            {
                // In make mode the slots show a saved formula and cannot be cleared.
                if (m_curMakePill != null)
                {
                    //配方中的药物不可点击
                    return;
                }
                if (m_curSelectGift[index] != null)
                {
                    m_curSelectGift[index] = null;
                    refreshPillResearchUp();
                }
            });
        }

        refreshPillResearchUp();
        panel.GetWidget("btnBlank").SetButtonCallback(() =>
            {
                ShowPillList();
            });
    }

    protected void onSetGiftPillItem(GameObject go, int index)
    {
        CollectibleGiftVO gift = m_giftList[index];
        go.GetComponent<GiftPillItem>().Init(gift);
        UIEventTrigger trigger = go.GetComponent<UIEventTrigger>();
        trigger.onClick.Clear();
        trigger.onClick.Add(
            new EventDelegate(() =>
            {
                // A gift is added only while fewer copies sit in the slots than are owned. For
                // example, with 2 owned and 1 already slotted, 1 < 2 adds it and the item label
                // shows 2 - 1 - 1 = 0.
                int nMaxCount = m_pxPatientGift.GetGiftCount(gift.m_id);
                int nCurCount = checkCurGiftCount(gift);
                if (nCurCount < nMaxCount)
                {
                    addCurGift(gift);
                    refreshPillResearchUp();
                    var tempPillItem = go.GetComponent<GiftPillItem>();
                    int nRemain = nMaxCount - nCurCount - 1;
                    tempPillItem.num.text = nRemain.ToString();
                    AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Di"), 0.5f);
                }
            })
        );
    }

    protected void refreshPillResearchUp()
    {
        var panel = m_ui.GetPanel(TAB_PILL_RESEARCH);
        // Per-slot count labels are shown only in make mode; empty slots always hide theirs.
        bool bMake = m_curMakePill != null;
        int nCurSelectCount = 0;
        for (int i = 0; i < m_curSelectGift.Length; i++)
        {
            int index = i + 1;
            panel.GetWidget("LabelNum" + index).SetEnable(bMake);
            if (m_curSelectGift[i] == null)
            {
                panel.GetWidget<UISprite>("pillSprite" + index).spriteName = "";
                panel.GetWidget("LabelNum" + index).SetEnable(false);
            }
            else
            {
                panel.GetWidget<UISprite>("pillSprite" + index).spriteName = m_curSelectGift[i].m_icon;
                nCurSelectCount++;
                if(bMake)
                {
                    // Shows the owned count through "pil_011" and tints it red when the formula
                    // uses more copies than are owned, such as two slots of a gift owned once.
                    int nMaxGiftCount = m_pxPatientGift.GetGiftCount(m_curSelectGift[i].m_id);
                    int nMyGiftCount = checkCurGiftCount(m_curSelectGift[i]);
                    //玩家当前配方数 + 剩余数
                    string strNum = string.Format(Localization.Get("pil_011"), (nMaxGiftCount));

                    if(nMaxGiftCount < nMyGiftCount)
                    {
                        strNum = string.Format("[ff3333]{0}[-]", strNum);
                    }
                    panel.GetWidget<UILabel>("LabelNum" + index).text = strNum;
                }
            }
        }
        // Shows "(n/4)"; research is allowed only when n reaches 4.
        panel.GetWidget("formulaNumber").SetValue(string.Format("({0}/4)", nCurSelectCount));
        if (nCurSelectCount == 4)
        {
            panel.GetWidget("btnResearch").SetButtonEnable(true);
        }
        else
        {
            panel.GetWidget("btnResearch").SetButtonEnable(false);
        }
    }

    /// <summary>
    /// Puts the gift in the first empty slot; if all four are full, the call does nothing.
    /// </summary>
    protected void addCurGift(CollectibleGiftVO gift)
    {
        for(int i = 0; i < 4; i++)
        {
            if(m_curSelectGift[i] == null)
            {
                m_curSelectGift[i] = gift;
                break;
            }
        }
    }
    /// <summary>
    /// Counts slots holding the same gift by m_id rather than by reference, so separate objects
    /// with one id count together.
    /// </summary>
    protected int checkCurGiftCount(CollectibleGiftVO gift)
    {
        int nCount = 0;
        for (int i = 0; i < m_curSelectGift.Length; i++)
        {
            if (m_curSelectGift[i] != null
                && m_curSelectGift[i].m_id == gift.m_id)
            {
                nCount++;
            }
        }
        return nCount;
    }

    //用药丸配方生产药丸
    public void ShowPillMake(PillVO pill)
    {
        // The tab and current pill are set before the formula check, so a pill with no saved
        // formula leaves the research tab open with its widgets untouched.
        showWindowType(UIType.PillResearch);
        var panel = m_ui.GetPanel(TAB_PILL_RESEARCH);

        m_curMakePill = pill;
        string[] formula = m_pxPill.GetPillFormula(pill.m_id);
        if (formula == null)
        {
            return;
        }
        panel.GetWidget("btnResearch").SetEnable(false);
        panel.GetWidget("btnMake").SetEnable(true);
        panel.GetWidget("btnMake").SetButtonEnable(true);
        panel.GetWidget("btnCancel").SetEnable(true);

        panel.GetWidget("uiBottom").SetEnable(false);
        panel.GetWidget("uiBottom2").SetEnable(true);
        panel.GetWidget("progress").SetEnable(false);
        panel.GetWidget("btnInRest").SetEnable(false);

        panel.GetWidget("btnMake").SetButtonCallback(
            () =>
            {
                startCoroutine(_PillResearch(true));
            }
        );
        panel.GetWidget("btnCancel").SetButtonCallback(
            () =>
            {
                ShowPillList();
            }
        );

        // Slot i takes formula entry i, replacing whatever research selection was there.
        for (int i = 0; i < formula.Length; i++)
        {
            var giftItem = m_pxPatientGift.GetCollectibleGiftById(formula[i]);
            m_curSelectGift[i] = giftItem;
        }
        // Make stays disabled if any ingredient is needed more times than it is owned.
        foreach (var giftItem in m_curSelectGift)
        {
            int nMaxGiftCount = m_pxPatientGift.GetGiftCount(giftItem.m_id);

            int nCurCount = checkCurGiftCount(giftItem);
            if (nCurCount > nMaxGiftCount)
            {
                panel.GetWidget("btnMake").SetButtonEnable(false);
            }
        }

        refreshPillResearchUp();


        panel.GetWidget<UISprite>("pillSprite").spriteName = pill.m_icon;
        panel.GetWidget<UILabel>("pillName").text = pill.m_name;
        panel.GetWidget<UILabel>("pillDesc").text = pill.m_desc;
    }






    /// <summary>
    /// Hides the action buttons and fills the progress bar over about 2 seconds in 0.03-second
    /// steps, setting the bar to elapsed/2 and stopping once elapsed passes 2.0, which is roughly
    /// 67 steps. After a further 0.1 seconds it sends the make request with the current pill, or
    /// the research request with the slot array itself.
    /// </summary>
    public IEnumerator _PillResearch(bool bMake)
    {
        var panel = m_ui.GetPanel(TAB_PILL_RESEARCH);
        panel.GetWidget("btnResearch").SetEnable(false);
        panel.GetWidget("btnMake").SetEnable(false);
        panel.GetWidget("btnCancel").SetEnable(false);
        panel.GetWidget("progress").SetEnable(true);

        bool b3sDone = false;
        float fTimeElaspe = 0;
        UIProgressBar slide = panel.GetWidget<UIProgressBar>("progress");

        AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Heal4"), 0.5f);
        slide.value = 0;
        while (!b3sDone)
        {
            yield return new WaitForSeconds(0.03f);
            fTimeElaspe += 0.03f;
            slide.value = fTimeElaspe / 2.0f;

            if (fTimeElaspe > 2.0f)
            {
                b3sDone = true;
                break;
            }
        }
        yield return new WaitForSeconds(0.1f);

        AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Bell3"), 0.65f);

        if(bMake)
        {
            GameFacade.Instance.SendNotification(NOTE_SHOW_PILL_MAKE, m_curMakePill);
        }
        else
        {
            GameFacade.Instance.SendNotification(NOTE_SHOW_PILL_RESEARCH, m_curSelectGift);
        }
    }

    /// <summary>
    /// 制药制作成功界面
    /// </summary>
    public void ShowPillResultA(string[] formula, PillVO pill,int pillCount,bool bMake)
    {
        // Both the formula and the pill must be present, or no tab is shown.
        if (formula == null || pill == null)
        {
            return;
        }
        showWindowType(UIType.PillResult);
        var panel = m_ui.GetPanel(TAB_PILL_RESULT);

        // Only the save button is offered; the top label is shown for research results and hidden
        // for make results.
        panel.GetWidget("btnSave").SetEnable(true);
        panel.GetWidget("btnNew").SetEnable(false);
        panel.GetWidget("btnOld").SetEnable(false);

        panel.GetWidget("uiBottom").SetEnable(false);

        string strTxt = string.Format("[FFFF44]{0}[-]", Localization.Get("pil_015"));

        panel.GetWidget<UILabel>("labelTop").text = strTxt;

        panel.GetWidget("labelTop").SetEnable(!bMake);

        // A formula id with no matching gift leaves that slot's sprite as it was.
        for (int i = 0; i < formula.Length; i++)
        {
            var giftItem = m_pxPatientGift.GetCollectibleGiftById(formula[i]);
            if (giftItem != null)
            {
                int index = i + 1;
                panel.GetWidget<UISprite>("pillSpriteT" + index).spriteName = giftItem.m_icon;
            }

        }
        panel.GetWidget<UISprite>("pillSprite").spriteName = pill.m_icon;
        panel.GetWidget<UILabel>("pillName").text = pill.m_name;

        panel.GetWidget<UILabel>("labelNum").text = pillCount.ToString();
        // Saving and tapping blank both store the formula before returning to the list, so closing
        // this screen also saves.
        panel.GetWidget("btnSave").SetButtonCallback(
            () =>
            {
                m_pxPill.SavePillFormula(pill.m_id, formula);
                ShowPillList();
            }
        );
        panel.GetWidget("btnBlank").SetButtonCallback(
            () =>
            {
                m_pxPill.SavePillFormula(pill.m_id, formula);
                ShowPillList();
            }
        );
    }

    /// <summary>
    /// 药物配方保存成功后（覆盖）界面
    /// </summary>
    public void ShowPillResultB(string[] formulaNew, PillVO pill, int pillCount, string[] formulaOld)
    {
        // All three arrays must be present, or no tab is shown.
        if (formulaNew == null || pill == null || formulaOld == null)
        {
            return;
        }
        showWindowType(UIType.PillResult);
        var panel = m_ui.GetPanel(TAB_PILL_RESULT);

        panel.GetWidget("btnSave").SetEnable(false);
        panel.GetWidget("btnNew").SetEnable(true);
        panel.GetWidget("btnOld").SetEnable(true);

        panel.GetWidget("uiBottom").SetEnable(true);

        panel.GetWidget<UILabel>("labelTop").text = Localization.Get("pil_005");

        for (int i = 0; i < formulaNew.Length; i++)
        {
            var giftItem = m_pxPatientGift.GetCollectibleGiftById(formulaNew[i]);
            if (giftItem != null)
            {
                int index = i + 1;
                panel.GetWidget<UISprite>("pillSpriteT" + index).spriteName = giftItem.m_icon;
            }
        }
        for (int i = 0; i < formulaOld.Length; i++)
        {
            var giftItem = m_pxPatientGift.GetCollectibleGiftById(formulaOld[i]);
            if (giftItem != null)
            {
                int index = i + 1;
                panel.GetWidget<UISprite>("pillSpriteB" + index).spriteName = giftItem.m_icon;
            }

        }

        panel.GetWidget<UISprite>("pillSprite").spriteName = pill.m_icon;
        panel.GetWidget<UILabel>("pillName").text = pill.m_name;

        panel.GetWidget<UILabel>("labelNum").text = pillCount.ToString();
        // btnNew overwrites the saved formula with the new one; btnOld and a blank tap return to
        // the list and keep the old one.
        panel.GetWidget("btnNew").SetButtonCallback(
            () =>
            {
                m_pxPill.SavePillFormula(pill.m_id, formulaNew);
                ShowPillList();
            }
        );
        panel.GetWidget("btnOld").SetButtonCallback(
            () =>
            {
                ShowPillList();
            }
        );
        panel.GetWidget("btnBlank").SetButtonCallback(
            () =>
            {
                ShowPillList();
            }
        );
    }

    //加载病人
    protected GameObject loadPatient(StaticMapItem smi)
    {
        // A null map item returns null, and the caller then leaves the patient panel without a
        // patient.
        if(smi == null)
        {
            return null;
        }

        if(m_curPatient != null)
        {
            Object.Destroy(m_curPatient);
        }
        //实例化，不然 父节点不对时 会粘贴到 UI上 导致误删
        var tempSMI = Object.Instantiate(smi.gameObject);

        return tempSMI;
    }
    /// <summary>
    /// 病人信息界面
    /// </summary>
    protected void ShowPillPatient(StaticMapItem smi)
    {
        // Cleared so that a blank tap sends a drop only after showGift has set an ID for this
        // visit.
        m_curDropID = "";
        showWindowType(UIType.PillPatient);
        var panel = m_ui.GetPanel(TAB_PILL_PATIENT);

        // If the map item maps to no patient, the method returns after the tab is shown, with the
        // talk text and pill list left as they were.
        m_curPatientID = m_pxPill.GetPatientIDBySMI(smi);//new add
        if (string.IsNullOrEmpty(m_curPatientID))
        {
            return;
        }

        m_curPatient = loadPatient(smi);
        if (m_curPatient == null)
        {
            return;
        }

        int nLayerValue = panel.gameObject.layer;
        // Passing true includes inactive children, so every part of the copy takes the panel's
        // layer.
        foreach (var child in m_curPatient.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = nLayerValue;
        }


        m_curPatient.transform.SetParent(panel.transform, false);
        // Fixed placement inside the panel, with a raised sort order for the copied item.
        m_curPatient.transform.localPosition = new Vector3(220, -85);
        m_curPatient.transform.localScale = new Vector3(1.2f, 1.2f, 1);
        m_curPatient.GetComponent<StaticMapItemGroup>().SetZOrder(10000);

        var statific = m_curPatient.GetComponent<StaticItemPopEmoji>();
        // The copied item's emoji popup node is hidden in the panel.
        if(statific!=null)
            statific.m_popNode.gameObject.SetActive(false);

        panel.GetWidget<UILabel>("LabelTalk").text = m_pxPill.GetRandomPillPatientTalk(m_curPatientID);
        panel.GetWidget("Gift").SetEnable(false);

        //加载药丸列表
        m_pillList = m_pxPill.GetPillList();
        // Only pills with a non-zero count can be given to the patient.
        m_patientPillList = new List<PillVO>();
        foreach (var item in m_pillList)
        {
            int nCount = m_pxPill.GetPillCount(item.m_id);
            if (nCount != 0)
            {
                m_patientPillList.Add(item);
            }
        }
        LScrollView scr = panel.GetWidget<LScrollView>(WIDGET_SCROLL_VIEW1);
        scr.Load(m_patientPillList.Count, onSetPillPatientItem);
        scr.GetComponent<UIScrollView>().ResetPosition();
     
        refreshPatientUI();
    }
    protected void onSetPillPatientItem(GameObject go, int index)
    {
        var pill = m_patientPillList[index];
        var giftItem = go.GetComponent<GiftPillItem>();
        giftItem.Init(pill);
        UIEventTrigger trigger = go.GetComponent<UIEventTrigger>();
        trigger.onClick.Clear();
        trigger.onClick.Add(
            new EventDelegate(() =>
            {
                // A pill is used only when a patient is set, at least one is owned, and severity
                // is still below 1.0.
                if (string.IsNullOrEmpty(m_curPatientID))
                {
                    return;
                }
                int nCurCount = m_pxPill.GetPillCount(pill.m_id);
                if (nCurCount <= 0)
                {
                    return;
                }
                if (m_pxPill.GetSeverity(m_curPatientID) >= 1.0f)
                {
                    return;
                }


                // UsePill returns the amount shown as "+n"; the item label is updated by counting
                // down locally rather than reading the count again.
                int nFinalCount = m_pxPill.UsePill(pill ,m_curPatientID);

                nCurCount--;
                giftItem.num.text = nCurCount.ToString();
                refreshPatientUI();

                var panel = m_ui.GetPanel(TAB_PILL_PATIENT);
                panel.GetWidget<UISprite>("pillTex").spriteName = pill.m_icon;
                panel.GetWidget<UILabel>("healNumber").text = string.Format("+{0}", nFinalCount);

                PlayPillAnimation();

                AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/Item2"), 0.5f);
            })
        );
    }

    protected void refreshPatientUI()
    {
        if(string.IsNullOrEmpty(m_curPatientID))
        {
            return;
        }
        var panel = m_ui.GetPanel(TAB_PILL_PATIENT);
        // Severity is written straight to the slider, the same value the use check compares with
        // 1.0.
        float fsheverityValue = m_pxPill.GetSeverity(m_curPatientID);
        panel.GetWidget<UISlider>("slide2").value = fsheverityValue;
    }

    /// <summary>
    /// 播放Gift动画
    /// </summary>
    protected void showGift(string patientID)
    {
        if(string.IsNullOrEmpty(patientID))
        {
            return;
        }
        //播放宝箱动画
        
        var nowPatientVo = m_pxPill.GetPillPatientVOByPatientID(patientID);
        // Stores the patient's drop group ID so either a tap on the gift or a blank tap sends it
        // with NOTE_DROP_DOWN.
        m_curDropID = nowPatientVo.m_dropGroupID;
        var panel = m_ui.GetPanel(TAB_PILL_PATIENT);
        panel.GetWidget("Gift").SetEnable(true);
        // Tapping the gift returns with "05-13" and sends the stored drop group.
        panel.GetWidget("Gift").SetTriggerCallback(() =>
            {
                returnUI("05-13");
                SendNotification(NOTE_DROP_DOWN, new string[] { m_curDropID });
            });
    }

    protected void PlayPillAnimation()
    {
        var panel = m_ui.GetPanel(TAB_PILL_PATIENT);
        panel.GetWidget("pillTex").SetEnable(true);
        panel.GetWidget("NPC").SetEnable(true);
        // Shows the pill and NPC widgets and restarts the panel Animator's "Play" state on each
        // use.
        panel.GetComponent<Animator>().Play("Play");
    }

    /// <summary>
    /// Hide is -1 and the four tabs follow as 0 to 3; showWindowType maps each tab to its TAB_
    /// name.
    /// </summary>
    protected enum UIType
    {
        Hide = -1,
        PillSelect,     //制药中心  药物列表
        PillResearch,   //药物研发  用于制药 制药成功 查看药丸配方 查看药丸来源
        PillResult,     //制药制作 保存配方 替换或不替换药丸配方
        PillPatient,    //病人信息
    }
	
}
