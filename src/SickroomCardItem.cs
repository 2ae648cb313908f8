/*
 * Renders one sickroom card from the room's status, its static data and the list-wide extremes in
 * cureData, and forwards upgrade and icon clicks by the card index. SetSickroom picks the locked
 * or unlocked layout. For staffed rooms it derives income, cost, work time and cure estimates from
 * the sickroom proxy's per-patient figures, and colors each one against the other rooms' best and
 * worst. Rooms whose id starts with "Watch" skip the stars, the level text and clicks. Parsed
 * colors are cached in a static dictionary shared by every card, and each SetSickroom call ends by
 * showing the first page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SickroomCardItem : MonoBehaviour {
    /// <summary>
    /// This is the index passed in by the last SetSickroom call, and the click events report it
    /// back.
    /// </summary>
    public int ITEM_INDEX {
        get {
            return m_itemIndex;
        }
    }

    public UISprite m_icon;
    public UILabel m_roomNumber;
    public UILabel m_roomName;
    public UILabel m_roomLevel;

    public GameObject m_star1;
    public GameObject m_star2;
    public GameObject m_star3;

    public GameObject m_upgradeNode;
    public GameObject m_levelMaxNode;

    public UILabel m_coinIncome;
    public UILabel m_rpIncome;
    public UILabel m_roomCost;
    public UILabel m_doctorName;
    public UILabel m_workTime;

    public GameObject m_leftTimeNode;
    public GameObject m_offWorkNode;

    public UILabel m_leftWorkTime;
    public UIProgressBar m_progressWorkTime;

    public UILabel m_maxCureCount;
    public UILabel m_minCureCount;
    public UILabel m_missCount;

    public UILabel m_unlockFunction;

    public GameObject m_lockedNode;
    public GameObject m_unlockedNode;

    public GameObject[] m_pages;

    protected int m_itemIndex;

    /// <summary>
    /// Listeners receive the card index. Neither event is raised for Watch rooms.
    /// </summary>
    public Action<int> EVENT_CLICK_UPGRADE;
    public Action<int> EVENT_CLICK_ICON;

    private SickroomProxy m_pxSickroom;
    private DoctorProxy m_pxDoctor;


    /// <summary>
    /// These are set during SetSickroom only for rooms with a doctor. Otherwise they keep the
    /// values from an earlier call.
    /// </summary>
    public int m_maxCureCountValue;
    public int m_minCureCountValue;
    public int m_missCountValue;

    protected bool m_iswatch = false;   //是否是乌托邦病房
    /// <summary>
    /// Needs sv and ssv to be non-null, and cureData for staffed rooms. The proxies are fetched on
    /// first use and kept afterwards.
    /// </summary>
    public void SetSickroom(int index, SickroomStatusVO ssv, SickroomVO sv, 
        SickroomListMediator.CureData cureData) {
        m_itemIndex = index;

        bool bIsWatch = sv.m_id.StartsWith("Watch");
        m_iswatch = bIsWatch;
        if (bIsWatch) {
            Debug.Log(ssv.m_status);
        }
        if (m_pxSickroom == null) {
            m_pxSickroom = GameFacade.Instance.RetrieveProxy("proxy_sickroom") as SickroomProxy;
        }

        if (m_pxDoctor == null) {
            m_pxDoctor = GameFacade.Instance.RetrieveProxy("proxy_doctor") as DoctorProxy;
        }

        if (ssv.m_status == 0) {   //病房是锁定的
            if (!m_lockedNode.activeSelf) {
                m_lockedNode.SetActive(true);
            }

            if (m_unlockedNode.activeSelf) {
                m_unlockedNode.SetActive(false);
            }

            // An unlock value outside 0 to 3 leaves the label's earlier text in place.
            switch (sv.m_unlockFunction.m_value) {
                case 0:
                    m_unlockFunction.text = Localization.Get("text_387");
                    break;
                case 1:
                    m_unlockFunction.text = Localization.Get("text_388");
                    break;
                case 2:
                    m_unlockFunction.text = Localization.Get("text_389");
                    break;
                case 3:
                    m_unlockFunction.text = Localization.Get("leo_338");
                    break;
            }

            m_icon.spriteName = "small_icon_lock";
        }
        else {
            if (m_lockedNode.activeSelf) {
                m_lockedNode.SetActive(false);
            }

            if (!m_unlockedNode.activeSelf) {
                m_unlockedNode.SetActive(true);
            }

            m_icon.spriteName = sv.m_iconSmall;

            // The room number is the digits after a fixed prefix, padded to two places:
            // "Sickroom12" gives "12" and "Sickroom3" gives "03". Watch ids skip their first nine
            // characters. A non-numeric tail makes int.Parse throw.
            if (bIsWatch) {
                m_roomNumber.text = int.Parse(sv.m_id.Substring(9)).ToString("00");
            }
            else {
                m_roomNumber.text = int.Parse(sv.m_id.Substring("Sickroom".Length)).ToString("00");
            }
            m_roomName.text = sv.m_displayName;
            // Levels are stored from zero, so m_level 4 is displayed as 5. The same value 4 is the
            // cap tested below.
            m_roomLevel.text = bIsWatch ? "" : string.Format(Localization.Get("leo_343"), ssv.m_level + 1);
            if (bIsWatch)
            {
                // Hides the stars' grandparent object, and all three stars with it.
                m_star1.transform.parent.parent.gameObject.SetActive(false);
            }
            else {
                m_star1.transform.parent.parent.gameObject.SetActive(true);
                m_star1.SetActive(m_pxSickroom.IsMissionDone(sv.m_id, 0));
                m_star2.SetActive(m_pxSickroom.IsMissionDone(sv.m_id, 1));
                m_star3.SetActive(m_pxSickroom.IsMissionDone(sv.m_id, 2));
            }


            // Statuses 5 and 7 always show the cap node, each with its own text. Statuses 3 and 4
            // show the level-max text at level 4 or above. Below that level, only status 3 offers
            // the upgrade button.
            if (ssv.m_status == 5) {
                m_upgradeNode.SetActive(false);
                m_levelMaxNode.SetActive(true);
                m_levelMaxNode.GetComponent<UILabel>().text = Localization.Get("text_382");
            }
            else if (ssv.m_status == 3) {
                if (ssv.m_level >= 4) {
                    m_upgradeNode.SetActive(false);
                    m_levelMaxNode.SetActive(true);
                    m_levelMaxNode.GetComponent<UILabel>().text = Localization.Get("text_105");
                }
                else {
                    m_upgradeNode.SetActive(true);
                    m_levelMaxNode.SetActive(false);
                }
            }else if (ssv.m_status == 7)
            {
                m_upgradeNode.SetActive(false);
                m_levelMaxNode.SetActive(true);
                m_levelMaxNode.GetComponent<UILabel>().text = Localization.Get("leo_029");
            }
            else if (ssv.m_status == 4) {  //治疗完毕
                if (ssv.m_level >= 4) {
                    m_upgradeNode.SetActive(false);
                    m_levelMaxNode.SetActive(true);
                    m_levelMaxNode.GetComponent<UILabel>().text = Localization.Get("text_105");
                }
                else {
                    m_upgradeNode.SetActive(false);
                    m_levelMaxNode.SetActive(false);
                }
            }
            else {
                m_upgradeNode.SetActive(false);
                m_levelMaxNode.SetActive(false);
            }

            // With no doctor, every figure shows a dash and the timer and off-work nodes are
            // hidden. Watch rooms show a dash in place of the doctor prompt.
            if (string.IsNullOrEmpty(ssv.m_doctor)) {
                m_coinIncome.text = "——";
                m_rpIncome.text = "——";
                m_roomCost.text = "——";
                m_doctorName.text = bIsWatch ? "——" : Localization.Get("text_383");
                m_doctorName.color = GetColor("626262");
                m_workTime.text = "——";
                m_leftTimeNode.SetActive(false);
                m_offWorkNode.SetActive(false);
                m_maxCureCount.text = "——";
                m_minCureCount.text = "——";
                m_missCount.text = "——";
            }
            else {
                bool bIsEastAsia = LocalizeMgr.SharedInstance.IsEastAsiaLanguage;
                // Coloring against the list's extremes applies only when more than one room is
                // counted. A lone room always gets the default color.
                bool bRange = cureData.m_sickroomCount > 1;
                float theoryWorkingTime = m_pxSickroom.GetTheoryWorkingTime(sv.m_id);
                // The patient count is working time divided by the mean of the min and max therapy
                // times. The cost is that count times the per-patient maintenance, rounded and
                // negated. For example, 3600 s with 100 s and 200 s per patient gives a 150 s mean
                // and 24 patients, and a maintenance of 2.5 gives a cost of -60.
                float middlePatientTherapyTime = (m_pxSickroom.GetPerPatientMinTherapyTime(sv.m_id)
                    + m_pxSickroom.GetPerPatientMaxTherapyTime(sv.m_id)) * 0.5f;
                //病患数量
                float patientCount = theoryWorkingTime / middlePatientTherapyTime;

                //单病患降温损失
                int mcost = -Mathf.RoundToInt(ssv.m_perPatientMaintenanceCost * patientCount);

                //单位损失
                if (bIsEastAsia) {
                    // East Asian languages append a unit name to the number, while others show it
                    // bare. The same split repeats for income, butter and cure counts.
                    m_roomCost.text = mcost.ToString() + GameDefines.COIN_NAME;
                }
                else {
                    m_roomCost.text = mcost.ToString();
                }

                //单病患货币收益
                int coinIncome = Mathf.RoundToInt(m_pxSickroom.GetPerPatientIncome(sv.m_id) * patientCount) + mcost;
                // Coin income already includes the negative cost. With 24 patients at 10 coins
                // each and a cost of -60, it comes to 240 - 60 = 180.
                if (bIsEastAsia) {
                    m_coinIncome.text = coinIncome.ToString() + GameDefines.COIN_NAME;
                }
                else {
                    m_coinIncome.text = coinIncome.ToString();
                }

                // Values at or above the list's maximum get one highlight color, values at or
                // below its minimum get another, and the rest get the default color. A value equal
                // to an extreme counts as that extreme.
                if (bRange && coinIncome >= cureData.m_maxCoinIncome) {
                    m_coinIncome.color = GetColor("FFFF00");
                }
                else if (bRange && coinIncome <= cureData.m_minCoinIncome) {
                    m_coinIncome.color = GetColor("FF1E1E");
                }
                else {
                    m_coinIncome.color = GetColor("ABEAFC");
                }

                //单病患王浆收益
                int butterIncome = Mathf.RoundToInt(m_pxSickroom.GetPerPatientButter(sv.m_id) * patientCount);
                // Butter income is the per-patient butter times the patient count, rounded, with
                // no cost deducted.
                if (bIsEastAsia) {
                    m_rpIncome.text = butterIncome.ToString() + GameDefines.BUTTER_UNIT_NAME;
                }
                else {
                    m_rpIncome.text = butterIncome.ToString();
                }

                if (bRange && butterIncome >= cureData.m_maxRpIncome) {
                    m_rpIncome.color = GetColor("FFFF00");
                }
                else if (bRange && butterIncome <= cureData.m_minRpIncome) {
                    m_rpIncome.color = GetColor("FF1E1E");
                }
                else {
                    m_rpIncome.color = GetColor("ABEAFC");
                }



                // Assumes the doctor id resolves to a DoctorVO. A rarity outside 0 to 4 keeps the
                // label's previous color.
                DoctorVO doctor = m_pxDoctor.GetDoctorById(ssv.m_doctor);
                m_doctorName.text = doctor.GetDisplayName();
                switch (doctor.m_rare) {
                    case 0:
                        m_doctorName.color = GetColor("C1C1C1");
                        break;
                    case 1:
                        m_doctorName.color = GetColor("10D900");
                        break;
                    case 2:
                        m_doctorName.color = GetColor("FFD800");
                        break;
                    case 3:
                        m_doctorName.color = GetColor("FF7900");
                        break;
                    case 4:
                        m_doctorName.color = GetColor("F43AFF");
                        break;
                }

                int hours;
                int mins;
                GameUtils.SecondToTimeFormat(theoryWorkingTime, out hours, out mins);
                string text = GameUtils.GetTimeString(0, mins, hours, 0);
                m_workTime.text = text;

                // Work time is compared with float.Epsilon slack, so a value equal to the list's
                // longest or shortest time still takes that extreme's color.
                if (bRange && theoryWorkingTime >= cureData.m_maxWorkTime - float.Epsilon) {
                    m_workTime.color = GetColor("FFFF00");
                }
                else if (bRange && theoryWorkingTime <= cureData.m_minWorkTime + float.Epsilon) {
                    m_workTime.color = GetColor("FF1E1E");
                }
                else {
                    m_workTime.color = GetColor("ABEAFC");
                }


                //下岗文本,工作剩余时间
                if (ssv.m_status == 4) {
                    m_leftTimeNode.SetActive(false);
                    m_offWorkNode.SetActive(true);
                    m_offWorkNode.GetComponent<UILabel>().text = Localization.Get("text_384");
                }
                else if (ssv.m_status == 3) {
                    // For status 3, the remaining time and the progress bar come from
                    // m_processTime. With 900 s done out of 3600 s, 2700 s are left, shown as 0 h
                    // 45 m, and the bar sits at 0.25.
                    m_leftTimeNode.SetActive(true);
                    m_offWorkNode.SetActive(false);
                    GameUtils.SecondToTimeFormat(theoryWorkingTime - ssv.m_processTime, out hours, out mins);
                    text = GameUtils.GetTimeString(0, mins, hours, 0);
                    m_leftWorkTime.text = text;
                    m_progressWorkTime.value = ssv.m_processTime / theoryWorkingTime;
                }
                else {
                    m_leftTimeNode.SetActive(false);
                    m_offWorkNode.SetActive(false);
                }

                //治愈数量,漏治数量,误诊数量
                float patiencount = m_pxSickroom.GetTheoryWorkingTime(sv.m_id);
                // patiencount is the same theory working time, read again. Misses use the mean
                // therapy time and the misdiagnosis rate, and both cure bounds subtract them. For
                // example, 3600 s with a 150 s mean and a rate of 0.1 gives round(2.4) = 2 misses.
                // With a fastest time of 100 s the maximum is 36 - 2 = 34, and with a slowest time
                // of 200 s the minimum is 18 - 2 = 16.
                m_missCountValue = Mathf.RoundToInt(patiencount / middlePatientTherapyTime * ssv.m_misdiagnosisRate);
                m_maxCureCountValue = Mathf.RoundToInt(patiencount / m_pxSickroom.GetPerPatientMinTherapyTime(sv.m_id)) - m_missCountValue;
                m_minCureCountValue = Mathf.RoundToInt(patiencount / m_pxSickroom.GetPerPatientMaxTherapyTime(sv.m_id)) - m_missCountValue;
                m_maxCureCount.text = m_maxCureCountValue + (bIsEastAsia ? Localization.Get("text_87") : "");
                m_minCureCount.text = m_minCureCountValue + (bIsEastAsia ? Localization.Get("text_87") : "");
                m_missCount.text = "-" + m_missCountValue + (bIsEastAsia ? Localization.Get("text_87") : "");
 

                if (bRange && m_maxCureCountValue >= cureData.m_maxMaxCureCountValue) {
                    m_maxCureCount.color = GetColor("FFFF00");
                }
                else if (bRange && m_maxCureCountValue <= cureData.m_minMaxCureCountValue) {
                    m_maxCureCount.color = GetColor("FF1E1E");
                }
                else {
                    m_maxCureCount.color = GetColor("ABEAFC");
                }

                if (bRange && m_minCureCountValue >= cureData.m_maxMinCureCountValue) {
                    m_minCureCount.color = GetColor("FFFF00");
                }
                else if (bRange && m_minCureCountValue <= cureData.m_minMinCureCountValue) {
                    m_minCureCount.color = GetColor("FF1E1E");
                }
                else {
                    m_minCureCount.color = GetColor("ABEAFC");
                }

                // For misses, the two highlight colors are swapped compared with the other
                // figures.
                if (bRange && m_missCountValue >= cureData.m_maxMissCountValue) {
                    m_missCount.color = GetColor("FF1E1E");
                }
                else if (bRange && m_missCountValue <= cureData.m_minMissCountValue) {
                    m_missCount.color = GetColor("FFFF00");
                }
                else {
                    m_missCount.color = GetColor("ABEAFC");
                }
            }
        }

        ShowPage(0);
    }

    /// <summary>
    /// Activates only the page at that index. An index outside the array hides all pages.
    /// </summary>
    public void ShowPage(int page) {
        for (int i = 0; i < m_pages.Length; i++) {
            m_pages[i].SetActive(i == page);
        }
    }




    #region UI响应
    public void onClickUpgrade() {
        // Watch rooms swallow both clicks, so no listener sees them.
        if (m_iswatch) {
            return;
        }

        if (EVENT_CLICK_UPGRADE != null) {
            EVENT_CLICK_UPGRADE.Invoke(m_itemIndex);
        }
    }

    public void onClickSickroomIcon() {
        if (m_iswatch) {
            return;
        }

        if (EVENT_CLICK_ICON != null) {
            EVENT_CLICK_ICON.Invoke(m_itemIndex);
        }
    }
    #endregion

    /// <summary>
    /// Shared by all cards, so each hex code is parsed once with NGUIText.ParseColor and reused
    /// afterwards. It is keyed by the exact string, so codes that differ only in letter case are
    /// parsed and stored separately.
    /// </summary>
    private static Dictionary<string, Color> m_colorGroup = new Dictionary<string, Color>();
    private static Color GetColor(string colorCode) {
        Color color;
        if (m_colorGroup.TryGetValue(colorCode, out color)) {
            return color;
        }

        color = NGUIText.ParseColor(colorCode);
        m_colorGroup[colorCode] = color;
        return color;
    }

}
