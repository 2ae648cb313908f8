/*
 * Switches a therapy machine between its idle and working animations through an
 * AnimationStateSaver added in Awake, and toggles the VIP and non-VIP node sets. Working and Idle
 * act only when m_isWorking changes, and the VIP flag is applied only when work starts.
 */
using UnityEngine;

public class TherapyMachine : MonoBehaviour
{
    public Animator m_animator;
	public GameObject[] VIPNodes;
    public GameObject[] DisVIPNodes;
    public Transform m_centerNode;

    protected const string IDLE_ANIMATION = "Idle";
    protected const string WORKING_ANIMATION = "Working";

    [HideInInspector]
    public bool m_isWorking = false;
    protected bool m_isVIP;


    protected AnimationStateSaver m_animationStateSaver;

    void Awake()
    {
        // AlwaysAnimate keeps the animator updating while off screen.
        m_animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        m_animationStateSaver = m_animator.gameObject.AddComponent<AnimationStateSaver>();

        IsVIP = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Working(bool isVIP)
    {
        if (!m_isWorking)
        {
            m_animationStateSaver.Play(WORKING_ANIMATION);
            m_isWorking = true;
            IsVIP = isVIP;
        }
    }

    public void Idle()
    {
        if (m_isWorking)
        {
            m_animationStateSaver.Play(IDLE_ANIMATION);
            m_isWorking = false;
        }
    }

    public bool IsVIP
    {
        get { return m_isVIP; }
        // Shows the VIP nodes and hides the others, or the reverse, then asks the
        // StaticMapItemGroup on this object to refresh its draw order, so that component must be
        // present.
        set 
		{
			foreach(GameObject vipNode in VIPNodes)
			{
				GameUtils.SetEnable(vipNode, value);
			}

            foreach (GameObject disvipNode in DisVIPNodes)
            {
                GameUtils.SetEnable(disvipNode, !value);
            }

            this.gameObject.GetComponent<StaticMapItemGroup>().RefreshZOrder();
            m_isVIP = value;
		}
    }
}
