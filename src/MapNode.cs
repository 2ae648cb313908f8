using System ;
using System.Collections.Generic ;

/// <summary>
/// One grid cell. It holds the static layout (walls, block flag, z bands) and the A* scratch state
/// that CleanPathFindingInfo resets.
/// </summary>
public class MapNode {
	// Infomations
    public int m_x;
    public int m_y;
    /// <summary>
    /// Set by AddWall. PreprocessMap reads 0 and 2 for x links and 1 and 3 for y links.
    /// </summary>
    public bool[] m_wallInfo;   // RIGHT UP LEFT DOWN
    public int m_minZ;          // Z order (min)
    public int m_itemZ;         // Z order (for item)
    public int m_moveItemZ;     // Z order (for moveable item)
    public int m_maxZ;          // Z order(max)
    public bool m_block;        

    // Pathfiding infomations
    public int m_list;          // Which list the node in
	public float m_g;
	public float m_h;
	public float m_f;
    public MapNode m_parentNode;
    public List<MapNode> m_neighbors;
    /// <summary>
    /// Parallel to m_neighbors: the same index gives that step's cost.
    /// </summary>
    public List<float> m_neighborsWeight;
	
    // Moveable items on this grid
    protected List<MoveableItem> m_moveableItems = new List<MoveableItem>();

    // Map Node Hooks
    protected List<IMapNodeHook> m_hooks = new List<IMapNodeHook>();

    /// <summary>
    /// Leaves the wall and neighbour lists null. AStar uses this as its heap placeholder, which is
    /// never expanded.
    /// </summary>
    public MapNode() {
    }

    public MapNode(TileVO tileVO, int x, int y) {
        m_x = x;
        m_y = y;
        m_block = tileVO.m_block;
        m_wallInfo = new bool[4];
        m_neighbors = new List<MapNode>();
        m_neighborsWeight = new List<float>();
    }

    /// <summary>
    /// Setting wall infomation
    /// </summary>
    /// <param name="wallVO"></param>
    public void AddWall(TileWallVO wallVO) {
        // Type 1 maps to side 2, 3 to side 1, 7 to side 3 and 9 to side 0. Any other type also
        // marks side 0.
        int wallIndex = 0;
        switch (wallVO.m_type) {
            case 1: {
                wallIndex = 2;
                break;
            }
            case 3: {
                wallIndex = 1;
                break;
            }
            case 7: {
                wallIndex = 3;
                break;
            }
            case 9: {
                wallIndex = 0;
                break;
            }
        }

        m_wallInfo[wallIndex] = true;
    }

    public void AddHook(IMapNodeHook hook) {
        m_hooks.Add(hook);
    }

    /// <summary>
    /// Move moveableItem to this grid
    /// </summary>
    /// <param name="moveableItem"></param>
    public void AddMoveableItem(MoveableItem moveableItem, int zOffset = 0) {
        // Duplicates are ignored, so hooks fire once per entry.
        if (m_moveableItems.Contains(moveableItem)) {
            return;
        }

        // Check hook
        for (int i = 0; i < m_hooks.Count; ++i) {
            // Hooks run before the item is added to the list.
            m_hooks[i].onMoveableItemEnter(moveableItem);
        }

        m_moveableItems.Add(moveableItem);
        // z = position in list + m_moveItemZ + zOffset. E.g. the third item with m_moveItemZ 100
        // gets 102. Removals do not renumber the items that remain.
        moveableItem.SetZOrder(m_moveableItems.Count - 1 + m_moveItemZ + zOffset);
    }

    /// <summary>
    /// Move moveableItem out of this grid
    /// </summary>
    /// <param name="moveableItem"></param>
    public void RemoveMoveableItem(MoveableItem moveableItem) {
        if (!m_moveableItems.Contains(moveableItem)) {
            return;
        }

        // Check hook
        for (int i = 0; i < m_hooks.Count; ++i) {
            // Hooks run while the item is still listed.
            m_hooks[i].onMoveableItemLeave(moveableItem);
        }

        m_moveableItems.Remove(moveableItem);
    }

    /// <summary>
    /// Clean pathfinding related infomation
    /// </summary>
    public void CleanPathFindingInfo() {
        // GetPath expects every node to start with NO_LIST and no parent.
        m_list = AStar.NO_LIST;
        m_g = 0;
        m_h = 0;
        m_f = 0;
        m_parentNode = null;
    }
}
