/*
 * Builds the daily doctor awards. Set1 sets up each summary row for an award index from 0 to 4: it
 * sorts a copy of the doctor list by that award's statistic, largest first, and shows the leader.
 * Opening a row's details, or paging with the panel's left and right buttons, re-sorts the list by
 * the award in the static mindex and loads up to 30 ranking rows into Container2. Set2 fills each
 * ranking row and gives equal values a shared rank. The same component serves as both summary row
 * and ranking row, and Set1 and Set2 toggle which objects show.
 */
using System.Collections.Generic;
using UnityEngine;


public class TodayStarItem : MonoBehaviour {
    public UILabel prizeName;
    public UILabel prizeDetail;
    public UILabel doctorName;
    public UILabel doctorIndex;

    public UILabel doctorName2;
    public UILabel prizeDetai2;

    public UISprite detailIcon;//奖励的块
    public UISprite bg;

    public GameObject detailObj;
    public GameObject bestObj;
    public GameObject nameObj;
    public GameObject nameObj2;

    public UIButton detailBtn;

    public DoctorUI doctorUI;

    /// <summary>
    /// Shared by every instance. It holds the award whose ranking list is open, from 0 to bignum.
    /// </summary>
    public static int mindex = 0;
    private TabPanel tempm_ui;

    /// <summary>
    /// Each row's own copy of the doctor list. Ranking rows are filled from the copy of whichever
    /// row's handler loaded them.
    /// </summary>
    List<DoctorVO> mDoctorList = new List<DoctorVO>();
    /// <summary>
    /// The highest award index. Paging wraps between 0 and this value.
    /// </summary>
    private int bignum = 4;

    /// <summary>
    /// Expects an index from 0 to 4 and at least one doctor, because the leader is read at position
    /// 0 after sorting.
    /// </summary>
    public void Set1(int index, TabPanel m_ui) {
        tempm_ui = m_ui;
        DoctorProxy pxDoctor = GameFacade.Instance.RetrieveProxy("proxy_doctor") as DoctorProxy;
        mDoctorList.Clear();
        mDoctorList.AddRange(pxDoctor.DOCTOR_LIST);
        //先id排序
        mDoctorList.Sort(delegate (DoctorVO x, DoctorVO y) {
            return x.m_id.CompareTo(y.m_id);
        });

        // Award text keys are offset by four: award 0 reads lzl_4 and award 4 reads lzl_8.
        prizeName.text = Localization.Get("lzl_" + (index + 4));
        detailObj.SetActive(true);
        bestObj.SetActive(true);
        nameObj.SetActive(true);
        nameObj2.SetActive(false);

        doctorIndex.gameObject.SetActive(false);
        prizeDetai2.gameObject.SetActive(false);

        detailBtn.onClick.Clear();
        // The details handler captures this row's index, so it opens this award's ranking no
        // matter which row last set the paging buttons.
        detailBtn.onClick.Add(new EventDelegate(delegate () {
            AudioMgr.SharedInstance.PlayButtonClickSE();
            m_ui.ShowTab("Bg2");
            mindex = index;
            SetAllDoctorList(m_ui);
        }));

        // The paging buttons are panel widgets shared by all award rows. The last row to run Set1
        // owns their handlers; mindex is static, so they step from the row last opened.
        m_ui.GetWidget<UIButton>("btnLeftOne").onClick.Clear();
        m_ui.GetWidget<UIButton>("btnLeftOne").onClick.Add(new EventDelegate(delegate () {
            AudioMgr.SharedInstance.PlayButtonClickSE();
            // Stepping left from 0 wraps to 4, and stepping right from 4 wraps to 0.
            mindex--;
            if (mindex == -1) {
                mindex = bignum;
            }
            SetAllDoctorList(m_ui);
        }));

        m_ui.GetWidget<UIButton>("btnRightOne").onClick.Clear();
        m_ui.GetWidget<UIButton>("btnRightOne").onClick.Add(new EventDelegate(delegate () {
            AudioMgr.SharedInstance.PlayButtonClickSE();
            mindex++;
            if (mindex == bignum + 1) {
                mindex = 0;
            }
            SetAllDoctorList(m_ui);
        }));


        switch (index) {
            case 0:
                detailIcon.spriteName = "DailyStar_mifeng";
                // Each award sorts in descending order by its own field by negating CompareTo. It
                // then shows the top value between the award's prefix and suffix texts, with coin
                // and butter incomes cast to int for display.
                mDoctorList.Sort(delegate (DoctorVO x, DoctorVO y) {
                    return (x.m_workingTime.CompareTo(y.m_workingTime)) * (-1);
                });

                int hours, mins;
                GameUtils.SecondToTimeFormat(mDoctorList[0].m_workingTime, out hours, out mins);
                string text = GameUtils.GetTimeString(0f, mins, hours, 0);

                prizeDetail.text = Localization.Get("lzl_15") + text;
                break;
            case 1:
                detailIcon.spriteName = "DailyStar_workr";
                mDoctorList.Sort(delegate (DoctorVO x, DoctorVO y) {
                    return (x.m_finishPatient.CompareTo(y.m_finishPatient)) * (-1);
                });
                prizeDetail.text = Localization.Get("lzl_16") + mDoctorList[0].m_finishPatient + Localization.Get("lzl_19");
                break;
            case 2:
                detailIcon.spriteName = "DailyStar_coin";

                mDoctorList.Sort(delegate (DoctorVO x, DoctorVO y) {
                    return (x.m_incomeCoin.CompareTo(y.m_incomeCoin)) * (-1);
                });
                prizeDetail.text = Localization.Get("lzl_17") + (int)mDoctorList[0].m_incomeCoin + Localization.Get("text_305");
                break;
            case 3:
                detailIcon.spriteName = "DailyStar_genius";
                mDoctorList.Sort(delegate (DoctorVO x, DoctorVO y) {
                    return (x.m_incomeButter.CompareTo(y.m_incomeButter)) * (-1);
                });
                prizeDetail.text = Localization.Get("lzl_17") + (int)mDoctorList[0].m_incomeButter + Localization.Get("text_307");
                break;
            case 4:
                detailIcon.spriteName = "DailyStar_bug";
                mDoctorList.Sort(delegate (DoctorVO x, DoctorVO y) {
                    return (x.m_misdiagnose.CompareTo(y.m_misdiagnose)) * (-1);
                });
                prizeDetail.text = Localization.Get("lzl_18") + mDoctorList[0].m_misdiagnose + Localization.Get("lzl_19");
                break;
        }
        detailIcon.MakePixelPerfect();

        // The leader's name, rarity color and avatar go into the summary row.
        setDoctorAbout(mDoctorList[0], doctorName);
    }

    /// <summary>
    /// Colors the label by rarity 0 to 4, leaving any other rarity at the label's current color. It
    /// then writes the name and sets the avatar on this row's doctorUI.
    /// </summary>
    void setDoctorAbout(DoctorVO _doctorVO, UILabel doctorName)
    {
        if (_doctorVO.m_rare == 0) {
            doctorName.color = NGUIText.ParseColor("C1C1C1", 0);
        }
        else if (_doctorVO.m_rare == 1) {
            doctorName.color = NGUIText.ParseColor("10D900", 0);
        }
        else if (_doctorVO.m_rare == 2) {
            doctorName.color = NGUIText.ParseColor("FFD800", 0);
        }
        else if (_doctorVO.m_rare == 3) {
            doctorName.color = NGUIText.ParseColor("FF7900", 0);
        }
        else if (_doctorVO.m_rare == 4) {
            doctorName.color = NGUIText.ParseColor("F43AFF", 0);
        }
        doctorName.text = _doctorVO.GetDisplayName();

        doctorUI.SetAvatar(_doctorVO);
    }

    void SetAllDoctorList(TabPanel m_ui) {
        // Sorts by id first, then re-sorts by the field for the current mindex. A mindex outside 0
        // to 4 leaves the list in id order and the icon unchanged.
        mDoctorList.Sort(delegate (DoctorVO x, DoctorVO y) {
            return x.m_id.CompareTo(y.m_id);
        });
        switch (mindex) {
            case 0:
                mDoctorList.Sort(delegate (DoctorVO x, DoctorVO y) {
                    return (x.m_workingTime.CompareTo(y.m_workingTime)) * (-1);
                });
                break;
            case 1:
                mDoctorList.Sort(delegate (DoctorVO x, DoctorVO y) {
                    return (x.m_finishPatient.CompareTo(y.m_finishPatient)) * (-1);
                });
                break;
            case 2:
                mDoctorList.Sort(delegate (DoctorVO x, DoctorVO y) {
                    return (x.m_incomeCoin.CompareTo(y.m_incomeCoin)) * (-1);
                });
                break;
            case 3:
                mDoctorList.Sort(delegate (DoctorVO x, DoctorVO y) {
                    return (x.m_incomeButter.CompareTo(y.m_incomeButter)) * (-1);
                });
                break;
            case 4:
                mDoctorList.Sort(delegate (DoctorVO x, DoctorVO y) {
                    return (x.m_misdiagnose.CompareTo(y.m_misdiagnose)) * (-1);
                });
                break;
        }


        // The panel's title and icon follow mindex the same way the summary row follows its index.
        m_ui.GetWidget("prizenamebar").SetValue(Localization.Get("lzl_" + (mindex + 4)));

        UISprite detailIcon1 = m_ui.GetWidget<UISprite>("detailprizeIcon");

        switch (mindex) {
            case 0:
                detailIcon1.spriteName = "DailyStar_mifeng";
                break;
            case 1:
                detailIcon1.spriteName = "DailyStar_workr";
                break;
            case 2:
                detailIcon1.spriteName = "DailyStar_coin";
                break;
            case 3:
                detailIcon1.spriteName = "DailyStar_genius";
                break;
            case 4:
                detailIcon1.spriteName = "DailyStar_bug";
                break;
        }

        detailIcon1.MakePixelPerfect();

        // At most 30 ranking rows are loaded. With 45 doctors, the list shows the first 30 after
        // sorting.
        m_ui.GetWidget<Loader>("Container2").Load(mDoctorList.Count < 30 ? mDoctorList.Count : 30, onSetToday2);
    }

    /// <summary>
    /// Each spawned row gets this list and the current mindex, so it ranks within the same sort.
    /// </summary>
    protected void onSetToday2(GameObject go, int index) {
        go.GetComponent<TodayStarItem>().Set2(index, mDoctorList, mindex);
    }

    /// <summary>
    /// Switches the row into the ranking layout. Expects _mDoctorList to be sorted by the award in
    /// _mindex, and index to be inside the list.
    /// </summary>
    public void Set2(int index, List<DoctorVO> _mDoctorList, int _mindex) {
        detailObj.SetActive(false);
        bestObj.SetActive(false);
        nameObj.SetActive(false);
        nameObj2.SetActive(true);
        doctorIndex.gameObject.SetActive(true);

        prizeName.gameObject.SetActive(false);
        prizeDetail.gameObject.SetActive(false);

        setDoctorAbout(_mDoctorList[index], doctorName2);

        prizeDetai2.gameObject.SetActive(true);

        // The rank starts at 1 and rises by one each time a value differs from the one above it,
        // so equal values share a rank without gaps. For example, values 10, 10, 8, 8, 5 get ranks
        // 1, 1, 2, 2, 3.
        int tempindex = 1;
        switch (_mindex) {
            case 0:
                int hours, mins;
                GameUtils.SecondToTimeFormat(_mDoctorList[index].m_workingTime, out hours, out mins);
                string text = GameUtils.GetTimeString(0f, mins, hours, 0);
                prizeDetai2.text = Localization.Get("lzl_15") + text;
                for (int i = 1; i <= index; i++) {
                    // Working time, coin and butter are compared after casting to int, so values
                    // that differ only in their fractional part share a rank.
                    if ((int)_mDoctorList[i].m_workingTime != (int)_mDoctorList[i - 1].m_workingTime) {
                        tempindex++;
                    }
                }
                break;
            case 1:
                prizeDetai2.text = Localization.Get("lzl_16") + _mDoctorList[index].m_finishPatient + Localization.Get("lzl_19");
                for (int i = 1; i <= index; i++) {
                    if (_mDoctorList[i].m_finishPatient != _mDoctorList[i - 1].m_finishPatient) {
                        tempindex++;
                    }
                }
                break;
            case 2:
                prizeDetai2.text = Localization.Get("lzl_17") + (int)_mDoctorList[index].m_incomeCoin + Localization.Get("text_305");
                for (int i = 1; i <= index; i++) {
                    if ((int)_mDoctorList[i].m_incomeCoin != (int)_mDoctorList[i - 1].m_incomeCoin) {
                        tempindex++;
                    }
                }
                break;
            case 3:
                prizeDetai2.text = Localization.Get("lzl_17") + (int)_mDoctorList[index].m_incomeButter + Localization.Get("text_307");
                for (int i = 1; i <= index; i++) {
                    if ((int)_mDoctorList[i].m_incomeButter != (int)_mDoctorList[i - 1].m_incomeButter) {
                        tempindex++;
                    }
                }
                break;
            case 4:
                prizeDetai2.text = Localization.Get("lzl_18") + _mDoctorList[index].m_misdiagnose + Localization.Get("lzl_19");
                for (int i = 1; i <= index; i++) {
                    if (_mDoctorList[i].m_misdiagnose != _mDoctorList[i - 1].m_misdiagnose) {
                        tempindex++;
                    }
                }
                break;
        }





        // The rank is recounted from the top for every row, so each row walks the list down to its
        // own position.
        doctorIndex.text = tempindex.ToString();
    }
}
