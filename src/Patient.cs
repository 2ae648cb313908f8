/*
 * Drives a patient on the hospital map: it plays walk or idle clips by direction, mirrors the
 * figure, and swaps between a full animated look and a lite icon look. Clicks send notifications,
 * hand over a pending gift and can replace a finished emoji with a short broke effect. Emojis,
 * notations and the hand pointer are pooled objects parented to the patient or its emoji pop node.
 * The SetZOrder override keeps those children drawn in step with the patient, and the lite look
 * takes its depths from a static counter shared by all patients so that successive patients stack.
 */
using System;
using UnityEngine;

public class Patient : MutiSpriteItem
{
    public const int STATUS_MOVE = 0;
    public const int STATUS_IDLE = 0;

    public Animator m_animator;
    [HideInInspector]
    public PatientVO m_patientVO;
    [HideInInspector]
    public string m_sickroomId;
    [HideInInspector]
    public bool m_isFirstPatient;
    [HideInInspector]
    public PatientNotation m_notation;
    [HideInInspector]
    public string m_name;

    public GameObject[] m_vipNodes;
    public GameObject[] m_disVipNodes;
    public GameObject m_normalLook;
    public GameObject m_liteLook;
    public UISprite m_liteIcon;
    protected BoxCollider2D m_collider;
    protected GameObject m_clickFinger;
    protected AnimationStateSaver m_animationStateSaver;
    protected StaticItemPopEmoji m_emoji;
    [HideInInspector]
    public GameObject m_finishEmojiObject;
    [HideInInspector]
    public bool m_hasGift;
    protected BridgeProxy m_pxBridge;
    protected PatientGiftProxy m_pxPatientGift;
    protected bool m_liteMode = true;
    private bool canBroke = true;
    private static int m_liteLookBaseDrpth;
    void Awake()
    {
        // This Awake hides MoveableItem's, which would start the walk state (Init; MutiSpriteItem hides it too).
        ((MoveableItem)this).Init();
        // AlwaysAnimate keeps the animator running while off screen, so clips stay in step when
        // the patient comes back into view.
        m_animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        // Clips are played through this saver rather than the Animator directly; a new saver is
        // added on each Awake.
        m_animationStateSaver = m_animator.gameObject.AddComponent<AnimationStateSaver>();
        // The emoji component may sit on the root or on a child, or be absent.
        m_emoji = gameObject.GetComponent<StaticItemPopEmoji>();
        if (m_emoji == null)
        {
            m_emoji = gameObject.GetComponentInChildren<StaticItemPopEmoji>();
        }


        m_pxBridge = GameFacade.Instance.RetrieveProxy("proxy_bridge") as BridgeProxy;
        m_pxPatientGift = GameFacade.Instance.RetrieveProxy("proxy_patient_gift") as PatientGiftProxy;
    }

    void OnEnable()
    {
        // Reapplies the saved order each time the object is enabled, which also pushes it to the
        // notation and the finish emoji.
        SetZOrder(m_savedOrder);
    }

    public void onClk()
    {
        // The first patient sends 05-04 with its data and room id; any other patient becomes the
        // bridge's current patient. Notification 05-02 follows when there is no emoji component or
        // the component allows a pop.
        if (m_isFirstPatient)
        {
            GameFacade.Instance.SendNotification("05-04", m_patientVO, m_sickroomId);
        }
        else
        {
            m_pxBridge.CURRENT_PATIENT = this;
        }

        StaticItemPopEmoji emoji = m_emoji;
        if (emoji == null)
        {
            GameFacade.Instance.SendNotification("05-02", IS_VIP, m_sickroomId);
        }
        else
        {

            if (emoji.ALLOW_POP)
            {
                GameFacade.Instance.SendNotification("05-02", IS_VIP, m_sickroomId);
            }
        }
        // Runs on GameFacade, so deactivating this patient does not stop the coroutine.
        GameFacade.Instance.StartCoroutine(clickBrokeMood());
        if (m_hasGift)
        {
            // Cleared before sending, so a second click hands over nothing. The drop starts at the
            // patient's X and Y.
            m_hasGift = false;
            GameFacade.Instance.SendNotification("06-27", new DropInfo(0f, 0f, X, Y), m_patientVO.m_collectibleGiftID);
            m_pxPatientGift.AddGift(m_patientVO.m_collectibleGiftID, true);
        }
    }

    System.Collections.IEnumerator clickBrokeMood()
    {
        // Acts only while a finish emoji is showing, and canBroke blocks re-entry during the one
        // second the effect lives. The emoji is replaced by the broke effect on the pop node, the
        // profile's click counter goes up once and a sound plays.
        if (canBroke && m_finishEmojiObject != null)
        {
            canBroke = false;
            ObjectPool.SharedInstance.DestroyGO(m_finishEmojiObject, "");
            m_finishEmojiObject = null;
            GameObject brokeEffect = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/CureBroke", "Hospital", null, true);
            brokeEffect.transform.parent = m_emoji.m_popNode;
            brokeEffect.transform.localScale = Vector3.one;
            brokeEffect.transform.localPosition = Vector3.zero;
            ProfileProxy pb = GameFacade.Instance.RetrieveProxy("proxy_profile") as ProfileProxy;
            pb.PROFILE_VO.m_clickMoodPatient++;
            AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/kill_spy", true), 0.5f, 1f);
            yield return new WaitForSeconds(1.0f);
            ObjectPool.SharedInstance.DestroyGO(brokeEffect, "");
            canBroke = true;
        }
    }

    /// <summary>
    /// Returns the notation and the hand pointer to the pool and clears both references; either one
    /// that is null is skipped.
    /// </summary>
    public void CleanNotation()
    {
        if (m_notation != null)
        {
            ObjectPool.SharedInstance.DestroyGO(m_notation.gameObject, "");
            m_notation = null;
        }
        if (m_clickFinger != null)
        {
            ObjectPool.SharedInstance.DestroyGO(m_clickFinger, "");
            m_clickFinger = null;
        }
    }

    public void ShowHappyEffect()
    {
        // The action is wrapped with 0.5 in a DelayActionInfo and sent as 01-07. When it runs, it
        // skips a patient whose first child renderer is off screen. The effect is parented to the
        // patient's parent at the same local position, so it does not follow the patient or take
        // its mirroring.
        GameFacade.Instance.SendNotification("01-07", new DelayActionInfo(() =>
        {
            Renderer rend = gameObject.GetComponentInChildren<Renderer>();
            if (rend != null && !rend.isVisible)
                return;
            GameObject go = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/AddHappyEffect", "Hospital", null, true);
            go.transform.parent = this.transform.parent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = this.transform.localPosition;

        }, 0.5f));

    }

    public void ShowMissEffect()
    {
        GameFacade.Instance.SendNotification("01-07", new DelayActionInfo(() =>
        {
            Renderer rend = gameObject.GetComponentInChildren<Renderer>();
            if (rend != null && !rend.isVisible)
                return;
            GameObject go = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/AddMiss", "Hospital", null, true);
            go.transform.parent = this.transform.parent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = this.transform.localPosition;
        }, 0.5f));
    }

    /// <summary>
    /// Any previous finish or gift emoji goes back to the pool first. The new one sits at the pop
    /// node with order m_savedOrder + 30, so it draws above the patient. The gift flag is cleared
    /// even without an emoji component.
    /// </summary>
    public void AddFinishEmoji(bool isHappy)
    {
        if (m_finishEmojiObject != null)
        {
            ObjectPool.SharedInstance.DestroyGO(m_finishEmojiObject, "");
            m_finishEmojiObject = null;
        }
        StaticItemPopEmoji emoji = m_emoji;
        if (emoji != null)
        {
            GameObject go = ObjectPool.SharedInstance.CreateGO(isHappy ? "Prefabs/Effect/CureGood" : "Prefabs/Effect/CureBad", "Hospital", null, true);
            go.transform.parent = emoji.m_popNode;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.GetComponent<StaticMapItemGroup>().SetZOrder(m_savedOrder + 30);
            m_finishEmojiObject = go;
        }
        m_hasGift = false;
    }

    /// <summary>
    /// Placed like AddFinishEmoji but with the gift prefab. It sets the gift flag that onClk
    /// consumes and appends this patient to the gift proxy's cure list, creating the list on first
    /// use.
    /// </summary>
    public void AddGiftEmoji()
    {
        if (m_finishEmojiObject != null)
        {
            ObjectPool.SharedInstance.DestroyGO(m_finishEmojiObject, "");
            m_finishEmojiObject = null;
        }
        StaticItemPopEmoji emoji = m_emoji;
        if (emoji != null)
        {
            GameObject popEmoji = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/CureGift", "Hospital", null, true);
            popEmoji.transform.parent = emoji.m_popNode;
            popEmoji.transform.localScale = Vector3.one;
            popEmoji.transform.localPosition = Vector3.zero;
            popEmoji.GetComponent<StaticMapItemGroup>().SetZOrder(m_savedOrder + 30);
            m_finishEmojiObject = popEmoji;
        }
        m_hasGift = true;
        if (m_pxPatientGift.m_curePatient == null)
        {
            m_pxPatientGift.m_curePatient = new System.Collections.Generic.List<Patient>();
        }
        m_pxPatientGift.m_curePatient.Add(this);
    }

    /// <summary>
    /// The old notation is always removed, and the new one is skipped for an off-screen patient
    /// unless force is set. emojs must hold at least one name, since integer Random.Range(0, n)
    /// returns 0 to n - 1.
    /// </summary>
    public void ShowNotation(bool force, params string[] emojs)
    {
        CleanNotation();
        Renderer rend = gameObject.GetComponentInChildren<Renderer>();
        if (!force && rend != null && !rend.isVisible)
            return;
        GameObject go = ObjectPool.SharedInstance.CreateGO("Prefabs/Patient/PatientNotation", "Hospital", null, true);
        go.transform.parent = this.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        m_notation = go.GetComponent<PatientNotation>();
        m_notation.SetZOrder(m_savedOrder);
        StaticItemPopEmoji emoji = m_emoji;
        if (emoji != null)
        {
            // The notation sits 50 units below the pop node, or at the patient's origin when there
            // is no emoji component.
            Vector3 posOffset = emoji.m_popNode.localPosition + new Vector3(0f, -50f, 0f);
            m_notation.transform.localPosition = posOffset;
        }
        else
        {
            m_notation.transform.localPosition = Vector3.zero;
        }
        m_notation.SetEmoj(emojs[UnityEngine.Random.Range(0, emojs.Length)]);
    }

    public void ShowClickFinger()
    {
        m_clickFinger = ObjectPool.SharedInstance.CreateGO("Prefabs/HandClick", "Hospital", null, true);
        m_clickFinger.transform.parent = this.transform;
        m_clickFinger.transform.localPosition = Vector3.zero;
        m_clickFinger.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Pushes the new order to the notation, and to the finish emoji as m_savedOrder + 30, the same
    /// offset it was created with.
    /// </summary>
    public override void SetZOrder(int z)
    {
        base.SetZOrder(z);
        if (m_notation != null)
        {
            m_notation.SetZOrder(z);
        }
        if (m_finishEmojiObject != null)
        {
            m_finishEmojiObject.GetComponent<StaticMapItemGroup>().SetZOrder(m_savedOrder + 30);
        }
    }

    public override void onMove()
    {
        // In lite mode no clip plays, but the flip still updates. Directions 1 and 3 use the down
        // clip and all others the up clip.
        if (!m_liteMode)
        {
            string strAnim = "";
            if (DIRECTION == 1 || DIRECTION == 3)
            {
                strAnim = m_patientVO.m_animWalkDown;
            }
            else
            {
                strAnim = m_patientVO.m_animWalkUp;
            }
            m_animationStateSaver.Play(strAnim);
        }
        refreshFlip();
    }

    public override void onIdle()
    {
        if (!m_liteMode)
        {
            string strAnim = "";
            if (DIRECTION == 1 || DIRECTION == 3)
            {
                strAnim = m_patientVO.m_animIdleDown;
            }
            else
            {
                strAnim = m_patientVO.m_animIdleUp;
            }
            m_animationStateSaver.Play(strAnim);
        }

        refreshFlip();
    }
    /// <summary>
    /// Waiting shares the idle clips.
    /// </summary>
    public override void onWaitting()
    { onIdle(); }

    /// <summary>
    /// A turn replays the walk clip for the new direction.
    /// </summary>
    public override void onDirectionChanged(int dir)
    {
        onMove();
    }

    protected void refreshFlip()
    {
        // Directions 1 and 7 face m_defaultFace and the rest are mirrored; with m_defaultFace 1,
        // direction 3 gives an x scale of -1.
        if (DIRECTION == 1 || DIRECTION == 7)
        {
            transform.localScale = new Vector3(m_patientVO.m_defaultFace, 1f, 1f);
        }
        else
        {
            transform.localScale = new Vector3(-1 * m_patientVO.m_defaultFace, 1f, 1f);
        }
    }

    /// <summary>
    /// True shows the VIP nodes and hides the non-VIP nodes; false does the reverse.
    /// </summary>
    public bool showVIP
    {
        set
        {
            GameObject[] m_vipNodes = this.m_vipNodes;
            foreach (GameObject obj in m_vipNodes)
            {
                GameUtils.SetEnable(obj, value);
            }

            GameObject[] m_disVipNodes = this.m_disVipNodes;
            foreach (GameObject obj in m_disVipNodes)
            {
                GameUtils.SetEnable(obj, !value);
            }
        }
    }

    public void EnableCollider(bool enable)
    {
        // The collider is looked up on first use.
        if (m_collider == null)
        {
            m_collider = gameObject.GetComponent<BoxCollider2D>();
        }
        m_collider.enabled = enable;
    }

    public bool LITE_MODE
    {
        get { return m_liteMode; }
        set
        {
            m_liteMode = value;
            GameUtils.SetEnable(m_normalLook, !m_liteMode);
            GameUtils.SetEnable(m_liteLook, m_liteMode);
            if (m_liteMode)
            {
                if (IS_VIP)
                {
                    m_liteIcon.spriteName = m_patientVO.m_liteHeadVIP;
                }
                else
                {
                    m_liteIcon.spriteName = m_patientVO.m_liteHead;
                }

                // Each switch into lite mode raises the shared counter by 2, and the counter
                // resets to 0 once it goes above 50. From 48 the depths are 108 and 109 and the
                // counter becomes 50; the next call uses 110 and 111, and the counter becomes 52
                // and then 0. The icon always sits one above its background.
                m_liteLook.transform.Find("background").GetComponent<UIWidget>().depth = m_liteLookBaseDrpth + 60;
                m_liteLook.transform.Find("node/icon").GetComponent<UIWidget>().depth = m_liteLookBaseDrpth + 61;

                m_liteLookBaseDrpth += 2;
                if (m_liteLookBaseDrpth > 50)
                {
                    m_liteLookBaseDrpth = 0;
                }
            }
            else
            {
                // Leaving lite mode restarts a clip only if a controller is assigned. Status 2
                // picks the walk clip and any other value the idle clip, by the same direction
                // rule as onMove.
                if (m_animator.runtimeAnimatorController != null)
                {
                    if (m_status == 2)
                    {
                        string strAnim = "";
                        if (DIRECTION == 1 || DIRECTION == 3)
                        {
                            strAnim = m_patientVO.m_animWalkDown;
                        }
                        else
                        {
                            strAnim = m_patientVO.m_animWalkUp;
                        }
                        m_animationStateSaver.Play(strAnim);
                    }
                    else
                    {
                        string strAnim = "";
                        if (DIRECTION == 1 || DIRECTION == 3)
                        {
                            strAnim = m_patientVO.m_animIdleDown;
                        }
                        else
                        {
                            strAnim = m_patientVO.m_animIdleUp;
                        }
                        m_animationStateSaver.Play(strAnim);
                    }
                }
            }
            // The emoji pop node is shown only in normal mode. Skipped when there is no emoji component.
            if (m_emoji != null)
            {
                GameUtils.SetEnable(m_emoji.m_popNode, !m_liteMode);
            }
        }
    }
}
