/*
 * Drives a status bubble over a sickroom. ShowBubble turns the bubble on and lights the node that
 * matches the status code, and HideBubble turns it off. The last shown status is remembered, so a
 * repeated call with the same code returns early. Hiding resets that stored status to -1, so the
 * next ShowBubble always redraws.
 */
using UnityEngine;

public class SickroomCenter : MonoBehaviour {
    public GameObject m_bubble;
    public GameObject m_nodeNotReserch;
    public GameObject m_nodeFinishReserch;
    public GameObject m_nodeFinishUpgrade;
    public GameObject m_nodeHasMission;
    public GameObject m_nodeHarvest;
    public GameObject m_nodeNeedDoctor;

    /// <summary>
    /// A value of -1 means no status is on display. It is the value HideBubble restores.
    /// </summary>
    private int m_currentStatus = -1;

    void Start() {
        HideBubble();
    }

    void Update()
    {

    }
    /// <summary>
    /// Reflects whether the bubble object is active, not the stored status.
    /// </summary>
    public bool IS_BUBBLE_ENABLE {
        get {
            return m_bubble.activeSelf;
        }
    }

    public void HideBubble() {
        if (m_bubble.activeSelf) {
            m_bubble.SetActive(false);
        }
        m_currentStatus = -1;
    }

    public void ShowBubble(SickroomStatusVO status) {
        // Checking before any change keeps repeated calls with an unchanged status from rewriting
        // every node.
        if (m_currentStatus == status.m_status) {
            return;
        }

        // The bubble is turned on before the status check. A status with no case below hides it
        // again, so no node of the previous status stays lit.
        if (!m_bubble.activeSelf) {
            m_bubble.SetActive(true);
        }

        m_currentStatus = status.m_status;
        // Statuses 1, 3, 4, 6 and 7 each light exactly one node and turn the other five off. Every
        // case leaves the mission node off.
        switch (m_currentStatus) {
            case 1:
                m_nodeNotReserch.SetActive(true);
                m_nodeFinishReserch.SetActive(false);
                m_nodeFinishUpgrade.SetActive(false);
                m_nodeHasMission.SetActive(false);
                m_nodeHarvest.SetActive(false);
                m_nodeNeedDoctor.SetActive(false);
                break;
            case 4:
                m_nodeNotReserch.SetActive(false);
                m_nodeFinishReserch.SetActive(false);
                m_nodeFinishUpgrade.SetActive(false);
                m_nodeHasMission.SetActive(false);
                m_nodeHarvest.SetActive(true);
                m_nodeNeedDoctor.SetActive(false);
                break;
            case 6:
                m_nodeNotReserch.SetActive(false);
                m_nodeFinishReserch.SetActive(true);
                m_nodeFinishUpgrade.SetActive(false);
                m_nodeHasMission.SetActive(false);
                m_nodeHarvest.SetActive(false);
                m_nodeNeedDoctor.SetActive(false);
                break;
            case 7:
                m_nodeNotReserch.SetActive(false);
                m_nodeFinishReserch.SetActive(false);
                m_nodeFinishUpgrade.SetActive(true);
                m_nodeHasMission.SetActive(false);
                m_nodeHarvest.SetActive(false);
                m_nodeNeedDoctor.SetActive(false);
                break;
            case 3:
                m_nodeNotReserch.SetActive(false);
                m_nodeFinishReserch.SetActive(false);
                m_nodeFinishUpgrade.SetActive(false);
                m_nodeHasMission.SetActive(false);
                m_nodeHarvest.SetActive(false);
                m_nodeNeedDoctor.SetActive(true);
                break;
            default:
                // HideBubble also resets the stored status, so a repeated unhandled status runs
                // through this switch again on each call.
                HideBubble();
                break;
        }
    }
}
