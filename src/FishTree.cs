/*
 * Stores each fish tree's creation time, its normal or fake kind and its reaped flag under a
 * temp-data key built from its grid cell, and maps the elapsed time to one of six visual states.
 * onSMICreate registers the tree with the hospital mediator and calls UpdateFishTree. On its first
 * call, UpdateFishTree either restores the stored record or makes a new one; a new tree can be
 * normal only while fewer than three normal trees are counted. A static normal-tree count is
 * shared by all instances and mirrored to temp data under its own key. Clicking a grown, unreaped
 * tree marks it reaped, restarts its clock and queues the rewards.
 */
using UnityEngine;

public class FishTree : StaticMapItemGroup
{
    [SerializeField]
    protected GameObject[] treeNormal;
    [SerializeField]
    protected GameObject[] treeFake;

    protected bool m_bInit;
    protected bool m_bNormal;
    protected bool m_bReap;

    /// <summary>
    /// -1 matches no state, so the first UpdateFishTree always applies a state.
    /// </summary>
    protected int m_iTreeState = -1;

    /// <summary>
    /// Creation time, rounded before it is stored. It is reset to the reap time when the tree is
    /// reaped.
    /// </summary>
    protected double m_fTimeCreate;

    /// <summary>
    /// Static, so it is shared across all fish trees and caps normal trees at three in
    /// getIsNormalTree.
    /// </summary>
    protected static int m_iNormalTreeCount;

    public override void onSMICreate()
    {
        base.onSMICreate();

        m_bInit = false;
        m_bNormal = false;
        m_bReap = false;
        m_fTimeCreate = 0;
        m_iTreeState = -1;

        HospitalMediator MDT = GameFacade.Instance.RetrieveMediator("mediator_hospital") as HospitalMediator;
        MDT.RegistFishTree(this);

        ProfileProxy profilePRX = GameFacade.Instance.RetrieveProxy("proxy_profile") as ProfileProxy;
        UpdateFishTree(profilePRX.PROFILE_VO.m_time);
    }

    public override void onSMIDestroy()
    {
        base.onSMIDestroy();

        HospitalMediator MDT = GameFacade.Instance.RetrieveMediator("mediator_hospital") as HospitalMediator;
        MDT.UnregistFishTree(this);

        TempDataProxy tempDataPRX = GameFacade.Instance.RetrieveProxy("proxy_temp_data") as TempDataProxy;
        // Dropping the record means a tree created later at the same cell starts fresh.
        tempDataPRX.RemoveTmpData(getFishTreeDataKey());

        // Only normal trees were counted, so only they decrement the count and save it.
        if (m_bNormal) {
            m_iNormalTreeCount--;
            tempDataPRX.SaveTmpData("FishTreeCount", m_iNormalTreeCount.ToString());
        }
    }

    public void UpdateFishTree(double curTime)
    {
        if (!m_bInit) {
            string key = getFishTreeDataKey();
            TempDataProxy tempDataPRX = GameFacade.Instance.RetrieveProxy("proxy_temp_data") as TempDataProxy;
            string data = tempDataPRX.GetTmpData(key);

            // No stored record means a new tree. Its record is written at once, so a later create
            // at the same cell restores it.
            bool bNew = string.IsNullOrEmpty(data);
            if (bNew) {
                m_fTimeCreate = System.Math.Round(curTime);
                m_bNormal = getIsNormalTree();
                data = getFishTreeDataString();
                tempDataPRX.SaveTmpData(key,data);
            }
            else {
                initFishTreeByDataString(data);
                // A restored tree is already part of the stored count.
                loadNormalTreeCount();
            }

            // Counted for new trees only; onSMIDestroy undoes this.
            if (m_bNormal && bNew) {
                m_iNormalTreeCount++;
                tempDataPRX.SaveTmpData("FishTreeCount", m_iNormalTreeCount.ToString());
            }

            m_bInit = true;
        }

        // States 0-3 follow growth since creation; after reaping, states 4 and 5 follow the time
        // since the reap. For example, an unreaped tree with timePass 14400 (4h) gets state 2, and
        // a reaped one at 36000 (10h) gets state 5.
        double timePass = curTime - m_fTimeCreate;
        double hourInSecond = 3600;

        int treeState = 0;
        if (!m_bReap) {
            if (timePass < hourInSecond) {
                // ///0: <1h
                treeState = 0;
            }
            else if (timePass < 3 * hourInSecond) {
                // ///1: 1h ~ 3h
                treeState = 1;
            }
            else if (timePass < 6 * hourInSecond) {
                // /// 2: 3h ~ 6h
                treeState = 2;
            }
            else {
                // /// 3: 6h+
                treeState = 3;
            }
        }
        else {
            if (timePass < 10 * hourInSecond) {
                treeState = 4;
            }
            else {
                treeState = 5;
            }
        }

        // Redraws only on a change, so repeated calls with the same state toggle nothing.
        if (treeState != m_iTreeState) {
            setTreeState(treeState);
        }
    }

    /// <summary>
    /// Hides every normal and fake variant, then shows the one at the state's index, so the array
    /// in use needs an entry for each state 0-5. Only state 3 enables the collider, so only a grown
    /// tree takes clicks.
    /// </summary>
    protected void setTreeState(int iTreeState)
    {
        m_iTreeState = iTreeState;

        for (int i = 0; i < treeNormal.Length; i++) {
            treeNormal[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < treeFake.Length; i++) {
            treeFake[i].gameObject.SetActive(false);
        }

        if (m_bNormal) {
            treeNormal[iTreeState].gameObject.SetActive(true);
        } 
        else {
            treeFake[iTreeState].gameObject.SetActive(true);
        }

        gameObject.GetComponent<BoxCollider2D>().enabled = iTreeState == 3;
    }

    /// <summary>
    /// Reads the stored count only while the static count is still zero. If nothing is stored, it
    /// writes 0; otherwise it parses the stored number.
    /// </summary>
    private void loadNormalTreeCount()
    {
        TempDataProxy tempDataProxy = GameFacade.Instance.RetrieveProxy("proxy_temp_data") as TempDataProxy;
        if (m_iNormalTreeCount == 0) {
            string treeCount = tempDataProxy.GetTmpData("FishTreeCount");
            if (string.IsNullOrEmpty(treeCount)) {
                tempDataProxy.SaveTmpData("FishTreeCount", m_iNormalTreeCount.ToString());
            }
            else {
                m_iNormalTreeCount = int.Parse(treeCount);
            }
        }
    }

    protected bool getIsNormalTree()
    {
        loadNormalTreeCount();

        // At three or more normal trees every new tree is fake; below that, one in four is normal.
        if (m_iNormalTreeCount >= 3) {
            return false;
        }

        if (Random.Range(0f, 1f) < 0.25f) {
            return true;
        }

        return false;
    }

    protected void initFishTreeByDataString(string dataString)
    {
        // Expects time#normal#reap as written by getFishTreeDataString. Any other part count
        // leaves the fields as onSMICreate reset them.
        string[] splits = dataString.Split('#');

        if (splits.Length != 3) {
            return;
        }

        m_fTimeCreate = double.Parse(splits[0]);
        m_bNormal = bool.Parse(splits[1]);
        m_bReap = bool.Parse(splits[2]);
    }

    protected string getFishTreeDataString()
    {
        // For example, creation time 1000, normal and unreaped gives "1000#True#False", which
        // bool.Parse reads back.
        return string.Format("{0}#{1}#{2}", m_fTimeCreate, m_bNormal, m_bReap);
    }

    protected string getFishTreeDataKey()
    {
        // One record per grid cell, for example FishTree_4_7 for GRID_X 4 and GRID_Y 7.
        return string.Format("FishTree_{0}_{1}", GRID_X, GRID_Y);
    }

    public override void onClick()
    {
        base.onClick();

        // Only a grown, unreaped tree can be reaped. The record is saved before the rewards, so
        // the reaped flag survives a reload.
        if (m_iTreeState == 3 && !m_bReap) {
            ProfileProxy profilePRX = GameFacade.Instance.RetrieveProxy("proxy_profile") as ProfileProxy;
            m_fTimeCreate = System.Math.Round(profilePRX.PROFILE_VO.m_time);
            m_bReap = true;

            TempDataProxy tempDataPRX = GameFacade.Instance.RetrieveProxy("proxy_temp_data") as TempDataProxy;
            tempDataPRX.SaveTmpData(getFishTreeDataKey(),getFishTreeDataString());

            setTreeState(4);

            // The rewards are built inside a delegate that goes, with 0.2f, into a DelayActionInfo
            // for the 01-07 notification, and are then sent as 07-02. A normal tree gives one item
            // and 10 gems; a fake tree gives a different item and 1 cash.
            GameFacade.Instance.SendNotification("01-07", new DelayActionInfo(delegate {
                RewardVO[] rewards = new RewardVO[2];
                if (m_bNormal) {
                    rewards[0] = new RewardVO((int)RewardVO.RewardType.ALIEN_ITEM, 1, Localization.Get("leo_364"));
                    rewards[1] = new RewardVO((int)RewardVO.RewardType.GEM, 10, null);
                } 
                else {
                    rewards[0] = new RewardVO((int)RewardVO.RewardType.ALIEN_ITEM, 1, Localization.Get("leo_365"));
                    rewards[1] = new RewardVO((int)RewardVO.RewardType.CASH, 1, null);
                }

                GameFacade.Instance.SendNotification("07-02", rewards);
            }, 0.2f));
        }
    }
}
