/*
 * Runs a timed vertical jumping mini-game. The character jumps from the ground and can jump again
 * in midair only while near a moving lantern. It falls under gravity, and it wins by rising above
 * the top floor before the timer runs out. Each frame, Update advances the clock, moves, recycles
 * and spawns lanterns from a fixed pool, moves the character and scrolls the background to follow
 * it. Reaching the top or running out of time sets bComplete, which plays a finish coroutine once,
 * and GameComplete then reports the result. OnEnable resets all state, so re-enabling the object
 * restarts the game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShioController : MonoBehaviour
{

    /// <summary>
    /// Upward speed each jump sets, in local units per second.
    /// </summary>
    [SerializeField] float SHIO_SPEED = 400;
    /// <summary>
    /// Largest distance between the character and a lantern at which a midair jump is allowed.
    /// </summary>
    [SerializeField] float LANTERN_RADIO = 125;
    [SerializeField] float GRAVITY = -300;
    [SerializeField] float TIME_TO_TOP = 2;
    /// <summary>
    /// Game length in seconds; 180 shows as 3:00.
    /// </summary>
    [SerializeField] float TIME_FOR_GAME = 180;
    /// <summary>
    /// Index i of timeLantern, timeLanternDelay, speedLantern and burnPos describes one spawn slot:
    /// its interval, first-spawn delay, velocity and start position.
    /// </summary>
    [SerializeField] float[] timeLantern;
    [SerializeField] float[] timeLanternDelay;
    [SerializeField] Vector3[] speedLantern;
    [SerializeField] Vector3[] burnPos;

    [HideInInspector]
    public GameObject mShio;

    [HideInInspector]
    public Animator mAnim;

    [HideInInspector]
    public GameObject mUIback;

    [HideInInspector]
    public GameObject[] mLanterns;

    [HideInInspector]
    public GameObject mTopFloor;

    [HideInInspector]
    public UILabel mTimeCounter;

    [HideInInspector]
    public GameObject mSoon;

    /// <summary>
    /// Inactive lanterns ready for reuse; lanterns move between this list and mActiveLanterns
    /// instead of being created or destroyed.
    /// </summary>
    private List<UnityEngine.GameObject> mUnusingLantrens;

    /// <summary>
    /// Each active lantern mapped to its velocity per second.
    /// </summary>
    private Dictionary<UnityEngine.GameObject, UnityEngine.Vector3> mActiveLanterns
        = new Dictionary<UnityEngine.GameObject, UnityEngine.Vector3>();

    private UnityEngine.Vector3 mShioSpeed;
    private float[] lanternTimeElapse;
    private bool bLanternJumpEnable;
    /// <summary>
    /// Time left before another jump is accepted; each jump sets it to jumpCDMax.
    /// </summary>
    private float jumpCD = 0;
    private bool bJumpAtk;

    private bool bOnTop;
    private bool bOnGround = true;
    private float fTimeFinish;
    private float fTimeGameElapse;

    private bool bComplete;
    /// <summary>
    /// Makes sure the finish coroutine starts only once per game.
    /// </summary>
    private bool bCompleteEnm;


    private const float jumpCDMax = 0.5f;

    [ContextMenu("Walk")]
    public void Walk()
    {
        mAnim.Play("Shio_walk");
        mAnim.SetBool("Walk", true);
        mAnim.SetInteger("Jump", 0);
    }

    [ContextMenu("Idle")]
    public void Idle()
    {
        mAnim.Play("Shio_stand");
        mAnim.SetBool("Walk", false);
        mAnim.SetInteger("Jump", 0);
    }

    protected void Jump1()
    {
        mAnim.Play("Shio_fly");
        mAnim.SetInteger("Jump", 1);
        bJumpAtk = false;
    }

    protected void Jump2()
    {
        mAnim.Play("Shio_atk");
        mAnim.SetInteger("Jump", 2);
        bJumpAtk = true;
    }

    protected void JumpD()
    {
        mAnim.Play("Shio_fall");
        mAnim.SetInteger("Jump", 3);
    }

    /// <summary>
    /// 重置游戏
    /// </summary>
    protected void ResetGames()
    {   
        mSoon.SetActive(false);

        // -300 is the ground height that Update clamps landings to.
        mShio.transform.localPosition = new Vector3(-38, -300);
        mUIback.transform.localPosition = Vector3.zero;

        fTimeFinish = 0;
        fTimeGameElapse = 0;
        bOnTop = false;
        bOnGround = true;
        bJumpAtk = false;
        jumpCD = 0;
        bComplete = false;
        bCompleteEnm = false;

        mActiveLanterns.Clear();

        mUnusingLantrens = new List<GameObject>();
        for (int i = 0; i < mLanterns.Length; i++)
        {
            mUnusingLantrens.Add(mLanterns[i]);
            mLanterns[i].SetActive(false);
        }

        lanternTimeElapse = new float[timeLantern.Length];
        for (int i = 0; i < lanternTimeElapse.Length; i++)
        {
            if ((i < timeLanternDelay.Length) && (timeLanternDelay[i] != 0))
            {
                // A negative elapsed time postpones the first spawn, e.g. a delay of 3 with an
                // interval of 2 spawns first after 5 seconds.
                lanternTimeElapse[i] = -timeLanternDelay[i];
            }
        }
    }

    protected void GameComplete(bool bComplete)
    {
        AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/shio_complete", true), 1f, 1f);

        fTimeGameElapse = 0;
        bOnTop = false;
        bOnGround = true;
        bJumpAtk = false;
        mSoon.SetActive(true);

        // The result is sent after a two-second delay; only a win sends the extra notification.
        GameFacade.Instance.SendNotification("01-07", new DelayActionInfo(() =>
        {
            GameFacade.Instance.SendNotification("33-23", bComplete);
            if (bComplete)
            {
                GameFacade.Instance.SendNotification("32-15", new string[] { "202506" });
            }
        }, 2));
    }

    private GameObject CreateLantern(Vector3 posStart, Vector3 vSpeed)
    {
        // With the pool used up, the spawn is skipped instead of growing the pool.
        if (mUnusingLantrens.Count == 0)
        {
            return null;
        }

        GameObject lanternGo;
        lanternGo = mUnusingLantrens[mUnusingLantrens.Count - 1];
        mUnusingLantrens.RemoveAt(mUnusingLantrens.Count - 1);
        lanternGo.gameObject.SetActive(true);
        lanternGo.transform.localPosition = posStart;

        mActiveLanterns.Add(lanternGo, vSpeed);

        return lanternGo;
    }

    private void RemoveLantern(List<GameObject> removeLanterns)
    {
        foreach (var lanternGo in removeLanterns)
        {
            lanternGo.SetActive(false);

            if (mActiveLanterns.ContainsKey(lanternGo))
            {
                mActiveLanterns.Remove(lanternGo);
            }

            mUnusingLantrens.Add(lanternGo);
        }
    }

    void OnEnable()
    {
        ResetGames();
    }

    void Update()
    {
        fTimeGameElapse += Time.deltaTime;
        displayTime();

        if (fTimeGameElapse >= TIME_FOR_GAME)
            bComplete = true;

        bLanternJumpEnable = false;
        // Lanterns past ±400 on x are collected here and removed after the loop, because the
        // dictionary cannot change while its keys are being enumerated.
        List<GameObject> removeLanterns = new List<GameObject>();
        foreach (var lanternGo in mActiveLanterns.Keys)
        {
            lanternGo.transform.localPosition += Vector3.Scale(mActiveLanterns[lanternGo],
                                                                new Vector3(Time.deltaTime, Time.deltaTime));
            var x = lanternGo.transform.localPosition.x;
            if (x > +400 || x < -400)
            {
                removeLanterns.Add(lanternGo);
            }

            // bLanternJumpEnable is rebuilt every frame and becomes true if any lantern is within
            // reach; BeginJump reads it, and lanterns in reach are tinted.
            if (IsLanternJumpEnable(lanternGo))
            {
                lanternGo.GetComponentInChildren<UITexture>().color = new Color(0.605f, 1f, 1f);
                bLanternJumpEnable = true;
            }
            else
            {
                lanternGo.GetComponentInChildren<UITexture>().color = Color.white;
            }
        }
        RemoveLantern(removeLanterns);

        for (int i = 0; i < lanternTimeElapse.Length; i++)
        {
            lanternTimeElapse[i] += Time.deltaTime;
            // On reaching its interval a slot's timer restarts at 0, dropping any leftover time.
            // speedLantern and burnPos are read at the same index, so they need at least as many
            // entries as timeLantern.
            if (lanternTimeElapse[i] >= timeLantern[i])
            {
                lanternTimeElapse[i] = 0;
                CreateLantern(burnPos[i], speedLantern[i]);
            }
        }

        // The new height uses last frame's speed; gravity is applied to the speed afterwards.
        var shioPos = new Vector3(mShio.transform.localPosition.x,
                                   mShio.transform.localPosition.y + mShioSpeed.y * Time.deltaTime);

        if (!bOnGround && !bOnTop)
        {
            jumpCD -= Time.deltaTime;
            // An attack jump returns to the fly pose once half the cooldown has passed, i.e. 0.25
            // s of 0.5.
            if (bJumpAtk && jumpCD <= jumpCDMax / 2)
            {
                Jump1();
            }

            // Landing clamps to the ground, zeroes the speed and returns to idle.
            if (shioPos.y <= -300)
            {
                shioPos.y = -300;
                bOnGround = true;
                mShioSpeed = Vector3.zero;
                AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/shio_footstep", true), 1f, 1f);
                Idle();
            }

            mShio.transform.localPosition = new Vector3(0, shioPos.y);
            mShioSpeed += new Vector3(0, GRAVITY * UnityEngine.Time.deltaTime);

            if (mShioSpeed.y < 0)
            {
                JumpD();
            }

            // Rising above the top floor's y ends the game as a win; bOnTop then stops the physics
            // and the camera follow.
            if (shioPos.y > mTopFloor.transform.localPosition.y)
            {
                bOnTop = true;
                bComplete = true;
                AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>("Sounds/shio_footstep", true), 1f, 1f);
                Idle();
            }
        }

        // The character's height in view space, after the background's scale and offset.
        var viewPosY = shioPos.y * mUIback.transform.localScale.y + mUIback.transform.localPosition.y;
        if (!bOnTop)
        {
            if ((viewPosY > +150) || (viewPosY < -150))
            {
                const float deltaOffset = 100.0f;
                // Scroll speed grows with the distance outside the ±150 band and leads the
                // character's motion; values under 100 are zeroed. Example: viewPosY 200 with
                // speed 0 gives -300 per second.
                var offsetY = -viewPosY * 1.5f - mShioSpeed.y * 1.2f;
                if ((offsetY > -deltaOffset) && (offsetY < +deltaOffset))
                    offsetY = 0;
                mUIback.transform.localPosition += new Vector3(0, offsetY * Time.deltaTime);
            }

            // The background never goes above its starting height, so the view cannot drop below
            // the ground.
            if (mUIback.transform.localPosition.y > 0)
            {
                mUIback.transform.localPosition = new Vector3(0, 0);
            }
        }

        if (bComplete && !bCompleteEnm)
        {
            // If time runs out mid-air, neither flag is set, so the finish waits until the
            // character lands.
            if (bOnTop) StartCoroutine(TopFinishEnm());
            if (bOnGround) StartCoroutine(GroundFinishEnm());
        }
    }

    public void OnClicked()
    {
        BeginJump();
    }


    protected void displayTime()
    {
        if (bComplete)
        {
            return;
        }

        var timeRemain = TIME_FOR_GAME - fTimeGameElapse;
        var timeInt = Mathf.FloorToInt(timeRemain);
        var timeMin = timeInt / 60;
        var timeSec = timeInt - timeMin * 60;
        if (timeSec < 0)
        {
            timeSec = 0;
        }

        if (timeMin == 0 && timeSec < 30)
        {
            mTimeCounter.applyGradient = false;
            // Under 30 seconds the text pulses: fa runs from 1 down to 0 and back within each
            // second, so the colour swings between white and red.
            float fa = Mathf.Abs((timeRemain - timeInt) * 2.0f - 1.0f);
            mTimeCounter.color = new Color(1, fa, fa);
        }
        mTimeCounter.text = string.Format("{0}:{1:00}", timeMin, timeSec);
    }

    protected void BeginJump()
    {
        if (bComplete)
        {
            return;
        }

        if (jumpCD > 0)
        {
            return;
        }

        // A midair jump needs a lantern within reach; a ground jump only needs the cooldown to be
        // over.
        if (!bOnGround && !bLanternJumpEnable)
        {
            return;
        }

        if (bOnGround)
        {
            Jump1();
        }
        else
        {
            Jump2();
            int indx = UnityEngine.Random.Range(1, 4);
            var SEPath = string.Format("Sounds/shio_hitfire_0{0}", indx);
            AudioMgr.SharedInstance.PlaySound(ResourceCache.Load<AudioClip>(SEPath, true), 0.5f, 1f);
        }

        jumpCD = jumpCDMax;
        bOnGround = false;
        // Each jump resets the vertical speed instead of adding to it. Example: 400 up against
        // gravity -300 peaks after about 1.33 s, about 267 units above takeoff.
        mShioSpeed = new Vector3(0, SHIO_SPEED, 0);
    }

    protected bool IsLanternJumpEnable(GameObject lantern)
    {
        return Vector3.Distance(mShio.transform.localPosition,
                                 lantern.transform.localPosition) <= LANTERN_RADIO;
    }


    public System.Collections.IEnumerator TopFinishEnm()
    {
        bCompleteEnm = true;
        mShioSpeed = Vector3.zero;

        float fTimeFinish = 0;
        for (int i = 0; i < 25; ++i)
        {
            fTimeFinish += 0.04f;
            yield return new WaitForSeconds(0.04f);
            // Lerp with t growing from 0.04 to 1.0 over 25 steps eases the background toward a
            // view of the top floor and lands on it at the last step.
            var offsetPos = Vector3.Scale(mTopFloor.transform.localPosition, new Vector3(-1.5f, -1.5f)) + new Vector3(0, -150, 0);
            float time = fTimeFinish;
            mUIback.transform.localPosition = Vector3.Lerp(mUIback.transform.localPosition, offsetPos, time);
        }
        yield return new WaitForSeconds(0.1f);

        Jump1();
        for (int i = 0; i < 50; ++i)
        {
            // The character then rises 35 units every 0.02 s, 1750 units in total, before the win
            // is reported.
            mShio.transform.localPosition += new Vector3(0, 35, 0);
            yield return new WaitForSeconds(0.02f);
        }
        GameComplete(true);
    }

    public System.Collections.IEnumerator GroundFinishEnm()
    {
        bCompleteEnm = true;
        mShioSpeed = Vector3.zero;
        // A short pause before the loss is reported.
        yield return new WaitForSeconds(0.2f);
        GameComplete(false);
    }
}
