/*
 * Walks an item along tile-map routes through a per-frame state machine. IDLE takes the first
 * queued destination, gets a grid path from PathCache and turns it into a polyline of map
 * coordinates, then switches to MOVE. MOVE places the item at distance elapsed time × velocity
 * along that polyline and updates its grid cell each frame. On arrival the item switches to WAIT
 * for the destination's waiting time and then returns to IDLE. The reached destination becomes the
 * source for the next leg. Subclasses react through the virtual on* hooks and SetZOrder.
 */
using UnityEngine;
using System.Collections.Generic ;

public class MoveableItem : MonoBehaviour {

    // status
    private const int STATUS_IDLE = 1;
    private const int STATUS_MOVE = 2;
    private const int STATUS_WAIT = 3;

    // direction values
    private const int DIR_DOWN_LEFT = 1;
    private const int DIR_DOWN_RIGHT = 3;
    private const int DIR_UP_LEFT = 7;
    private const int DIR_UP_RIGHT = 9;

    // basic properties
    public float m_velocity = 100f;   // velocity of Item (pix / sec); the prefabs' value (they are not in the project)
    public TileMap m_tileMap;
    protected int m_status;

    // postion
    protected int m_x;
    protected int m_y;
    protected List<Vector2> m_route;
    protected List<float> m_routeMagnitude;
    protected int m_curRouteNode;   
    protected float m_curAccuDis;   // store distance alreay passed (used in moving calculation)

    // state relative
    protected PathInfo m_gridRoute;
    protected List<WaittingArea> m_destList = new List<WaittingArea>();
    protected float m_timer;    // store cost time | route time = x
    protected float m_routeTime;    // routeTime is how long this object needed to finish route
    protected float m_routeLength;
    protected int m_curRouteIndex;
    protected WaittingArea m_curDest;
    protected WaittingArea m_curSrc;
    protected float m_waittingTime;

    // stop walk
    protected bool m_stopWalk;
    protected float m_stopWalkTime;

    // direction
    public int DIRECTION { get; set; }

    public bool IDLE_IS_DEATH { get; set; }

    public bool PAUSE { get; set; }

    // 医护人员记录
    public bool IS_VIP { get; set; }

    private void Awake() {
        Init();
    }

    private void Update() {
        // StopWalk freezes all the logic below, m_timer and the wait countdown included, for its
        // delay. It is checked before PAUSE, so the delay still counts down while paused.
        if (m_stopWalk) {
            m_stopWalkTime -= Time.deltaTime;
            if (m_stopWalkTime <= 0.0f)
            {
                m_stopWalk = false;
            }

            return;
        }

        if (PAUSE) {
            return;
        }

        switch (m_status) {
            // Moving
            case STATUS_MOVE: {
                // moveWithRoute returns false on the frame the route end is reached. The reached
                // destination leaves m_destList only now, so while walking it is still
                // m_destList[0].
                if (!moveWithRoute()) {
                    if (m_curDest != null) {
                        // to waitting satus
                        m_curSrc = m_curDest;
                        m_destList.Remove(m_curDest);
                        m_waittingTime = m_curDest._waittingTime;
                        m_curDest = null;
                        m_status = STATUS_WAIT;
                        onWaitting() ;
                    } else {
                        m_status = STATUS_IDLE;
                        onIdle();
                    }
                }
                break;
            }
            case STATUS_WAIT: {
                m_waittingTime -= Time.deltaTime;
                if (m_waittingTime <= 0) {
                    m_status = STATUS_IDLE;
                    onIdle();
                }
                break;
            }
            case STATUS_IDLE: {
                // Destinations are taken in the order AddDest queued them. An item with
                // IDLE_IS_DEATH set is destroyed only once its list is empty.
                if (m_destList.Count > 0) {
                    // Which one next
                    m_curDest = m_destList[0];
                    // goto next
                    gotoArea(m_curSrc, m_curDest);
                } else if(IDLE_IS_DEATH) {
                    DestroySelf();
                }
                break;
            }
        }
    }
    
    public virtual void Init() {
        m_status = STATUS_IDLE;
        DIRECTION = DIR_DOWN_RIGHT;
        IDLE_IS_DEATH = false;
        PAUSE = false;
    }

    /// <summary>
    /// Set position of moveableItem
    /// </summary>
    /// <param name="gridX"></param>
    /// <param name="gridY"></param>
    public void SetGridPosition(int gridX, int gridY, int zOffset = 0) {
        // The item leaves its old node before joining the new one, and the new node then sets its
        // Z order. Before any call m_x and m_y are 0, so the first move leaves cell (0,0), where
        // RemoveMoveableItem returns early if the item is absent.
        if (gridX == m_x && gridY == m_y) {
            return;
        }

        // Grid
        m_tileMap.GetNode(m_x, m_y).RemoveMoveableItem(this);
        m_x = gridX;
        m_y = gridY;
        m_tileMap.GetNode(gridX, gridY).AddMoveableItem(this, zOffset);
    }

    /// <summary>
    /// Add destination
    /// </summary>
    public void AddDest(WaittingArea wa) {
        m_destList.Add(wa);
    }

    public void SetSrc(WaittingArea wa) {
        m_curSrc = wa;
    }

    public virtual void SetZOrder(int z) {

    }

    /// <summary>
    /// Event
    /// </summary>
    public virtual void onMove() {

    }

    public virtual void onIdle() {

    }

    public virtual void onWaitting() {

    }

    public virtual void onDirectionChanged (int dir) {

    }

    public int X {
        get { return m_x; }
    }

    public int Y {
        get { return m_y; }
    }

    public PathInfo ROUTE {
        get { return m_gridRoute; }
    }

    public int CUR_ROUTE_INDEX {
        get { return m_curRouteIndex; }
    }

    public WaittingArea CUR_DEST {
        get { return m_curDest; }
    }

    public WaittingArea CUR_SRC {
        get { return m_curSrc; }
    }

    /// <summary>
    /// Destroy myself
    /// </summary>
    public void DestroySelf() {
        m_tileMap.GetNode(m_x, m_y).RemoveMoveableItem(this);
        m_tileMap.RemoveMoveableItem(this);

        ObjectPool.SharedInstance.DestroyGO(gameObject, "");
    }

    public void StopWalk(float delayTime = 2f) {
        m_stopWalk = true;
        m_stopWalkTime = delayTime;
    }

    /// <summary>
    /// Goto 
    /// </summary>
    protected void gotoArea(WaittingArea src, WaittingArea dst) {
        // find path
        m_gridRoute = null ;
        // An empty path raises an exception instead of leaving the item idle.
        m_gridRoute = PathCache.Inst.GetCache(m_tileMap, src, dst);
        if (m_gridRoute.Count <= 0) {
            throw new System.Exception("[MoveableItem]:gotoGrid, path finding fail.");
        }

        // prepare cache
        m_routeLength = 0;
        m_route = new List<Vector2>();
        m_routeMagnitude = new List<float>();
        // m_curRouteNode and m_curAccuDis cache the first unfinished segment and the distance
        // before it. Segment i runs from m_route[i-1] to m_route[i], so the cache starts at 1.
        m_curRouteNode = 1;
        m_curAccuDis = 0;
        for (int i = 0; i < m_gridRoute.Count; ++i) {
            Vector2i currGrid = m_gridRoute[i];
            float x ;
            float y;
            m_tileMap.GridToCoordinate(currGrid._x, currGrid._y, out x, out y) ;
            m_route.Add(new Vector2(x, y));

            // record magnitude
            if (i > 0) {
                var magn = (m_route[i] - m_route[i - 1]).magnitude;
                m_routeLength += magn;
                m_routeMagnitude.Add(magn);
            } else {
                // Entry 0 is a zero placeholder so that m_routeMagnitude[i] is the length of the
                // segment ending at m_route[i].
                m_routeMagnitude.Add(0);
            }
        }
        // Example: a 300-pixel route at 100 pixels per second gives m_routeTime 3 seconds.
        m_routeTime = m_routeLength / m_velocity;
        
        // change anim and state
        m_curRouteIndex = 0;
        m_timer = 0;
        m_status = STATUS_MOVE;
        onMove();
    }

    /// <summary>
    /// Move with route
    /// return is still staying in world or not
    /// </summary>
    /// <returns></returns>
    protected bool moveWithRoute() {
        // cacl moved distance by costTime and route time
        float destX ;
        float destY ;
        int gridX;
        int gridY;

        bool shouldArrive = false;

        // increment
        m_timer += Time.deltaTime;

        // cacl grid position and direction
        float timeRatio = m_timer * m_velocity;
        // timeRatio is the distance covered so far. Example: 1.5 s at 100 px/s gives 150. It is
        // clamped to the route length, and reaching that clamp marks arrival.
        if (timeRatio > m_routeLength) {
            timeRatio = m_routeLength;
            shouldArrive = true;
        }

        // get pos and magn
        getPointInRouteByDistance(timeRatio, out destX, out destY);
        
        // get direction
        int dir = 0;
        // The new point is compared with the current position before the item moves. An unchanged
        // x counts as left and an unchanged y counts as down.
        Vector2 srcPos = (Vector2)transform.localPosition;
        if (destX > srcPos.x) {
            if (destY > srcPos.y) {
                dir = DIR_UP_RIGHT;
            } else {
                dir = DIR_DOWN_RIGHT;
            }
        } else {
            if (destY > srcPos.y) {
                dir = DIR_UP_LEFT;
            } else {
                dir = DIR_DOWN_LEFT;
            }
        }

        if (dir != DIRECTION) {
            DIRECTION = dir;
            onDirectionChanged(dir);
        }

        transform.localPosition = new Vector3(destX, destY, 0);
       
        m_tileMap.CoordinateToGrid(destX, destY, out gridX, out gridY);
        SetGridPosition(gridX, gridY, 0);

        if (shouldArrive) {
            // On arrival the caches are dropped and reset so the next gotoArea starts from segment
            // 1 with no carried distance.
            m_timer = 0;
            if(m_route!=null) m_route.Clear();
            m_route = null;
            if (m_routeMagnitude != null) m_routeMagnitude.Clear();
            m_routeMagnitude = null;
            m_curRouteNode = 1;
            m_curAccuDis = 0;
            return false;
        }
        
        return true;
    }

    protected void getPointInRouteByDistance(float distance, out float x, out float y) {
        float accDis = m_curAccuDis;
        Vector2 result = m_route[m_route.Count - 1];

        // The scan starts at the cached segment, which works because distance only grows during
        // one route. Example: segments of 10 and 10 at distance 15: segment 1 ends at 10 < 15, so
        // the cache moves to segment 2 with 10 passed. Segment 2 ends at 20, and r = (15 - 20 +
        // 10) / 10 = 0.5, halfway between m_route[1] and m_route[2].
        for (int i = m_curRouteNode; i < m_route.Count; ++i) {
            Vector2 dir = (m_route[i] - m_route[i - 1]);
            float nd = m_routeMagnitude[i];
            accDis += nd;

            if (distance <= accDis || (i == m_route.Count - 1 && distance >= accDis)) {
                // find in this step
                float r = (distance - accDis + nd) / nd; // ratio in this step
                m_curRouteIndex = i - 1;    // refresh cached route index (save calculating time next time)
                result = m_route[m_curRouteIndex] + dir * r;    // find position
                break;
            } else {
                m_curRouteNode++;
                m_curAccuDis = accDis;
            }
        }

        x = result.x;
        y = result.y;
    }
}
