/*
 * Drives a map door as a four-state machine (closed, opening, opened, closing) that opens while it
 * holds moving items whose route crosses it and closes once none remain. It also shows up to three
 * stars for a sickroom's finished missions. The tile map calls onInstallToMap first to fix the
 * door line, then onMoveableItemEnter and onMoveableItemLeave as items pass. Update advances the
 * state by timers, and items that enter before the door is open stay paused until the opening time
 * has run out. Stars are refreshed once per second by polling the sickroom proxy, and LateUpdate
 * restarts the star light tweens whenever a star sprite changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Door : MonoBehaviour, IMapNodeHook
{
    /// <summary>
    /// Seconds spent in the opening and closing states, counted down in Update before the next
    /// state is entered.
    /// </summary>
    public const float OPENING_TIME = 0.7f;
    public const float CLOSING_TIME = 0.5f;

    /// <summary>
    /// Values of m_status; only these four are ever assigned.
    /// </summary>
    public const int STATUS_CLOSED = 0;    
    public const int STATUS_OPENING = 1;
    public const int STATUS_OPENED = 2;
    public const int STATUS_CLOSING = 3;

    public enum DoorDir {
        eAxisXDoor = 0,
        eAxisYDoor = 1
    }

    public Animator m_animator;
    public DoorDir m_doorDir;

    protected TileMap m_tileMap;
    protected List<MoveableItem> m_moveableItems = new List<MoveableItem>();
    protected int m_status;
    /// <summary>
    /// Grid coordinate, on x or y by m_doorDir, of the line between the door's two halves. It is
    /// set by onInstallToMap and compared against route points in willCrossDoor.
    /// </summary>
    protected float m_doorLine;
    protected float m_openingTimer;
    protected float m_closingTimer;

    public UILabel m_doorIDLabel;
    public Sprite LightStarSprite;
    public Sprite DarkStarSprite;  
    public SpriteRenderer[] Stars;
    public GameObject[] StarLights;

    /// <summary>
    /// Room id from STATIC_ITEM_REF; while it is empty, no star is lit.
    /// </summary>
    private string SICKROOMVOID {
        get;
        set;
    } 

    private SickroomProxy SICKROOM_PROXY {
        get;
        set;
    }
    private bool STAR_STATE_CHANGED { 
        get;
        set;
    }

    void Awake()
    {
        // Starts true so LateUpdate plays the star light tweens on the first frame. The repeating
        // refresh fires at once and then every second.
        STAR_STATE_CHANGED = true;
        InvokeRepeating ("RefreshStarState", 0f, 1f);
    }

    void Update()
    {
        // Each branch returns right after a transition, so at most one state change happens per
        // frame.
        if (m_status == STATUS_OPENED)
        {
            if (m_moveableItems.Count == 0)
            {
                m_animator.Play("Close");
                m_status = STATUS_CLOSING;
                m_closingTimer = CLOSING_TIME;
                return;
            }
        }
        else if (m_status == STATUS_CLOSED)
        {
            // Covers a door that is closed while it still holds registered items.
            if (m_moveableItems.Count > 0)
            {
                m_animator.Play("Open");
                m_status = STATUS_OPENING;
                m_openingTimer = OPENING_TIME;
                return;
            }
        }
        else if (m_status == STATUS_OPENING)
        {
            // Items that entered meanwhile stay paused until this timer reaches zero and
            // onDoorOpenDone runs.
            m_openingTimer -= Time.deltaTime;
            if (m_openingTimer <= 0)
            {
                onDoorOpenDone();
                return;
            }
        }
        else if (m_status == STATUS_CLOSING)
        {
            m_closingTimer -= Time.deltaTime;
            if (m_closingTimer <= 0)
            {
                onDoorCloseDone();
                return;
            }
        }
    }

    void LateUpdate() {
        if (STAR_STATE_CHANGED) {
            STAR_STATE_CHANGED = false;
            // Every light tween is restarted from its start, not only the one for the star that
            // changed, so all lights pulse together.
            foreach(var obj in StarLights) {
                var tween = obj.GetComponent<UITweener>();
                tween.Sample(0, false);
                tween.ResetToBeginning();
                tween.PlayForward();
            }
        }
    }

    public void onInstallToMap(TileMap tileMap, IStaticMapItem smi)
    {
        m_tileMap = tileMap;
        // With WIDTH 2 at GRID_X 5 the line is 5 + (2 - 1) / 2 = 5.5, between cells 5 and 6. An
        // odd size along the door's axis throws.
        if (m_doorDir == DoorDir.eAxisXDoor)
        {
            if (smi.WIDTH % 2 != 0)
                throw new Exception(String.Format("[Door]: onInstallToMap, error door size with direction. x:{0} y:{1}",
                    smi.GRID_X, smi.GRID_Y));
            else
                m_doorLine = (float)smi.GRID_X + ((float)smi.WIDTH - 1) / 2.0f;
        }
        else
        {
          if (smi.HEIGHT % 2 != 0)
                throw new Exception(String.Format("[Door]: onInstallToMap, error door size with direction. x:{0} y:{1}",
                    smi.GRID_X, smi.GRID_Y));
            else
                m_doorLine = (float)smi.GRID_Y + ((float)smi.HEIGHT - 1) / 2.0f;
        }
    }

    /// <summary>
    /// Items are ignored when the door is inactive or when their next few route steps do not cross
    /// the door line. A new item is paused unless the door is already open, and a closing door
    /// turns straight back to opening with a fresh timer. A repeated call for the same item changes
    /// nothing.
    /// </summary>
    public void onMoveableItemEnter(MoveableItem mi)
    {
        if (!gameObject.activeSelf)
            return;
        if (!willCrossDoor(mi))
            return;

        if (!m_moveableItems.Contains(mi))
        {
            m_moveableItems.Add(mi);
            if (m_status != STATUS_OPENED)
            {
                mi.PAUSE = true;
            }

            if (m_status == STATUS_CLOSED || m_status == STATUS_CLOSING)
            {
                m_animator.Play("Open");
                m_status = STATUS_OPENING;
                m_openingTimer = OPENING_TIME;
            }
        }
    }

    /// <summary>
    /// Only removes the item; Update closes the door on a later frame once the list is empty, and
    /// the item's pause flag is not touched here.
    /// </summary>
    public void onMoveableItemLeave(MoveableItem mi)
    {
        if (m_moveableItems.Contains(mi))
        {
            m_moveableItems.Remove(mi);
        }
    }

    public void onOpenDone()
    {
        
    }

    public void onCloseDone()
    {

    }   

    protected void onDoorOpenDone()
    {
        // Releases every item that was paused while the door was opening.
        for (int i = 0; i < m_moveableItems.Count; i++)
        {
            m_moveableItems[i].PAUSE = false;
        }
        m_status = STATUS_OPENED;
    }

    protected void onDoorCloseDone()
    {
        m_status = STATUS_CLOSED;
    }

    /// <summary>
    /// Looks at most three route steps ahead: with checkLen 4 and CUR_ROUTE_INDEX 10 it tests the
    /// segments 10→11, 11→12 and 12→13, stopping early at the end of the path. A step counts only
    /// when its two points lie strictly on opposite sides of m_doorLine, such as x 5 to 6 across
    /// 5.5.
    /// </summary>
    protected bool willCrossDoor(MoveableItem mi)
    {
        PathInfo path = mi.ROUTE;
        int curIndex = mi.CUR_ROUTE_INDEX;
        int checkLen = 4;
        if (m_doorDir == DoorDir.eAxisXDoor)
        {
            for (int i = curIndex + 1; (i < curIndex + checkLen) && (i < path.Count); i++)
            {
                if ((path[i - 1]._x < m_doorLine && path[i]._x > m_doorLine) ||
                    (path[i]._x < m_doorLine && path[i - 1]._x > m_doorLine))
                {
                    return true;
                }
            }
        }
        else
        {
            for (int i = curIndex + 1; (i < curIndex + checkLen) && (i < path.Count); i++)
            {
                if ((path[i - 1]._y < m_doorLine && path[i]._y > m_doorLine) ||
                    (path[i]._y < m_doorLine && path[i - 1]._y > m_doorLine))
                {
                    return true;
                }
            }  
        }
        return false;
    }

    public StaticItemVO STATIC_ITEM_REF
    {
        set {
            SICKROOMVOID = value.m_roomID;
            if (m_doorIDLabel != null)
            {
                // The room id from index 8 on must parse as an integer, or int.Parse throws. The
                // round trip drops leading zeros, so a suffix "007" shows as "7".
                m_doorIDLabel.text = int.Parse (value.m_roomID.Substring (8)).ToString ();
            }
        }
    }

    /// <summary>
    /// starID above 2 throws, and nothing happens when either array is empty. STAR_STATE_CHANGED is
    /// raised only when a sprite really changes, so repeated polls with the same result do not
    /// restart the tweens.
    /// </summary>
    public void SetStarState(int starID, bool enable) {
        if (starID >2)
            throw new Exception("The starID was wrong");
        if (Stars.Length == 0 || StarLights.Length == 0)
            return;
        if (enable) {
            if (Stars[starID].sprite != LightStarSprite) {
                STAR_STATE_CHANGED = true;
                Stars[starID].sprite = LightStarSprite;
            }
            if (!StarLights[starID].activeInHierarchy) {
                StarLights[starID].SetActive(true);
            }
        } else {
            if (Stars[starID].sprite != DarkStarSprite) {
                STAR_STATE_CHANGED = true;
                Stars[starID].sprite = DarkStarSprite;
            }
            if (StarLights[starID].activeInHierarchy) {
                StarLights[starID].SetActive(false);
            }
        }
    }

    private void RefreshStarState()
    {
        if (string.IsNullOrEmpty(SICKROOMVOID))
        {
            SetStarState(0, false);
            SetStarState(1, false);
            SetStarState(2, false);
            return;
        }

        // Fetched lazily on the first poll that has a room id.
        if (SICKROOM_PROXY == null)
        {
            SICKROOM_PROXY = GameFacade.Instance.RetrieveProxy("proxy_sickroom") as SickroomProxy;
        }

        // Stars are lit by count, not by which mission is done: if missions 0 and 2 are done the
        // count is 2, which lights stars 0 and 1.
        int currentMissionNum = 0;
        if (SICKROOM_PROXY.IsMissionDone(SICKROOMVOID, 0))
        {
            currentMissionNum++;
        }
        if (SICKROOM_PROXY.IsMissionDone(SICKROOMVOID, 1))
        {
            currentMissionNum++;
        }
        if (SICKROOM_PROXY.IsMissionDone(SICKROOMVOID, 2))
        {
            currentMissionNum++;
        }

        SetStarState(0, currentMissionNum >= 1);
        SetStarState(1, currentMissionNum >= 2);
        SetStarState(2, currentMissionNum >= 3);
    }
}
