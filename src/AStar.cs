/*
 * Finds grid routes with A* over a node graph and builds that graph from the tile map.
 * PreprocessMap must run first. It links every walkable cell to its reachable straight and
 * diagonal neighbours, with a step cost for each link. GetPath then keeps the open set as a
 * 1-based binary min-heap on f in m_openList and follows m_neighbors from the source. It
 * backtracks m_parentNode from the destination to build a PathInfo. The search state lives on the
 * MapNode objects and in two static lists, so cleanMap has to reset both before the next search.
 */
using UnityEngine;
using System.Collections.Generic ;

public class AStar {

    // Node state
    public const int NO_LIST = 0;
	/// <summary>
	/// These values are stored in MapNode.m_list, and CleanPathFindingInfo resets a node to
	/// NO_LIST, so any node the current search has not touched reads as unvisited.
	/// </summary>
	public const int OPEN_LIST = 1;
	public const int CLOSE_LIST = 2;
    
    /// <summary>
    /// 寻路算法 (Public Method)
    /// </summary>
    /// <returns></returns>
    public static PathInfo GetPath(TileMap map, int srcGridX, int srcGridY, int destGridX, int destGridY) {
        // Slot 0 holds a placeholder node so the heap can be 1-based: the root is at index 1 and
        // the children of index p are 2p and 2p+1. Because of this slot an empty heap has Count 1,
        // which is why the loop tests Count > 1.
        m_openList.Add(new MapNode());
        MapNode srcNode = map.GetNode(srcGridX, srcGridY);
        // The source has g 0, so its f is the heuristic alone. Its m_parentNode is not set here;
        // it is left null by the previous cleanMap, and that null ends the backtrace below.
        srcNode.m_g = 0;
        srcNode.m_h = calculateH(srcNode, destGridX, destGridY);
        srcNode.m_f = srcNode.m_g + srcNode.m_h;
        addOpenList(srcNode);

        bool found = false;
        PathInfo path;

		// Each round expands the open node with the smallest f. The search stops when the heap
		// runs empty, meaning no route, or as soon as the destination appears among the neighbours
		// of the node just expanded, before the destination itself is expanded.
		while (!found && m_openList.Count > 1) {
            
            MapNode parentNode;
            List<MapNode> neighbors;
            // popFirstNode marks the node NO_LIST and addCloseList then marks it CLOSE_LIST.
            // Closed nodes match neither branch below, so they are never reopened.
            parentNode = popFirstNode();
            neighbors = parentNode.m_neighbors;

            addCloseList(parentNode);
            for (int i = 0; i < neighbors.Count; ++i) {
                MapNode node = neighbors[i];
                // m_neighborsWeight runs parallel to m_neighbors, so index i gives the step cost
                // to neighbour i: 1 for a straight step and 1.414 for a diagonal one.
                float ng = parentNode.m_neighborsWeight[i];

                if (node.m_list == OPEN_LIST) {
                    // If g is greater
                    if (node.m_g > parentNode.m_g + ng) {
                        // Only a cheaper g is taken. h comes out the same for the same node, so f
                        // can only fall, and updateNode only needs to sift the node up.
                        node.m_parentNode = parentNode;
                        node.m_g = parentNode.m_g + ng;
                        node.m_h = calculateH(node, destGridX, destGridY);
                        node.m_f = node.m_g + node.m_h;
                        updateNode(node);
                    }
                } else if (node.m_list == NO_LIST) {
                    // grid is walkable and not in openlist
                    node.m_parentNode = parentNode;
                    node.m_g = parentNode.m_g + ng;
                    node.m_h = calculateH(node, destGridX, destGridY);
                    node.m_f = node.m_g + node.m_h;
                    addOpenList(node);
                }

                // The check runs after the neighbour has been added or updated, so its
                // m_parentNode already points at the expanded node when the loop stops.
                if (node.m_x == destGridX && node.m_y == destGridY) {
                    found = true;
                    break;
                }
            }
        }

        // * found - extract route from dest node by backward iterating
        path = ObjectPool.SharedInstance.CreateObject(typeof(PathInfo)) as PathInfo;
        if (found) {
            MapNode n = map.GetNode(destGridX, destGridY);
            // The walk ends at the source, whose parent is null. Example: source (0,0),
            // destination (2,1) reached via (1,0) and (2,0) collects (2,1),(2,0),(1,0),(0,0), and
            // Reverse turns this into source-to-destination order with both ends included.
            while (n != null) {
                Vector2i pos = ObjectPool.SharedInstance.CreateObject(typeof(Vector2i)) as Vector2i;
                pos.Set(n.m_x, n.m_y);
                path.Add(pos);
                n = n.m_parentNode;
            }
            path.Reverse();
        }

        // Resets g, h, f, list state and parent on every node still in either list, the slot-0
        // placeholder included, then empties both lists so the next call starts clean.
        cleanMap();

        return path;
	}

    /// <summary>
    /// The search only follows m_neighbors, so this must run over the map before GetPath. Each cell
    /// checks only +x and +y and writes the link on both nodes, so every adjacent pair is joined
    /// once and the graph is undirected.
    /// </summary>
    public static void PreprocessMap(int width, int height, TileMap map) {
        int[] dx = { 1, 0 };
        int[] dy = { 0, 1 };
        int x, y, i;
        MapNode node = null;
        MapNode neighbor = null;
        bool addNeighbor = false;

        // Create graph (node.neighbors)
        for (x = 0; x < width; ++x){
            for (y = 0; y < height; ++y){
                node = map.GetNode(x, y);
                if (node != null && !node.m_block)
                {
                    for (i = 0; i < 2; ++i){ // Check right and down only.
                        // Index 0 of this node's walls blocks the +x step and index 1 blocks the
                        // +y step. On the neighbour, index 2 blocks the +x step and index 3 blocks
                        // the +y step.
                        if (node.m_wallInfo[0] && i == 0)
                            continue;
                        if (node.m_wallInfo[1] && i == 1)
                            continue;

                        neighbor = map.GetNode(x + dx[i], y + dy[i]);
                        if (neighbor != null && !neighbor.m_block) {
                            // check wall
                            addNeighbor = true;
                            if (i == 0 && neighbor.m_wallInfo[2]) {
                                addNeighbor = false;
                            }
                            if (i == 1 && neighbor.m_wallInfo[3]) {
                                addNeighbor = false;
                            }

                            if (addNeighbor) {
                                node.m_neighbors.Add(neighbor);
                                node.m_neighborsWeight.Add(1);
                                neighbor.m_neighbors.Add(node);
                                neighbor.m_neighborsWeight.Add(1);
                            }
                        }
                    }
                }
            }
        }

        // Check diagonal non-block node.
        for (x = 0; x < width; ++x) {
            for (y = 0; y < height; ++y) {
                node = map.GetNode(x, y);
                if (node != null && !node.m_block) {
                    MapNode rightNode = null;
                    // bottomNode is fetched before the first diagonal check so the (x-1,y+1) check
                    // also has it when the (x+1,y+1) cell is absent or blocked.
                    MapNode bottomNode = map.GetNode(x, y + 1);
                    MapNode leftNode = null;
                    
                    neighbor = map.GetNode(x + 1, y + 1);
                    if (neighbor != null && !neighbor.m_block) {
                        rightNode = map.GetNode(x + 1, y);
                        bottomNode = map.GetNode(x, y + 1);
                        if (node.m_neighbors.Contains(rightNode) && node.m_neighbors.Contains(bottomNode)
                            && neighbor.m_neighbors.Contains(rightNode) && neighbor.m_neighbors.Contains(bottomNode)) {
                            node.m_neighbors.Add(neighbor);
                            node.m_neighborsWeight.Add(1.414f);
                            neighbor.m_neighbors.Add(node);
                            neighbor.m_neighborsWeight.Add(1.414f);
                        }
                    }

                    neighbor = map.GetNode(x - 1, y + 1);
                    if (neighbor != null && !neighbor.m_block) {
                        leftNode = map.GetNode(x - 1, y);
                        // A null side cell is not found by Contains, so the diagonal is skipped.
                        if (node.m_neighbors.Contains(leftNode) && node.m_neighbors.Contains(bottomNode)
                            && neighbor.m_neighbors.Contains(leftNode) && neighbor.m_neighbors.Contains(bottomNode)) {
                            node.m_neighbors.Add(neighbor);
                            node.m_neighborsWeight.Add(1.414f);
                            neighbor.m_neighbors.Add(node);
                            neighbor.m_neighborsWeight.Add(1.414f);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both lists are static and shared by every call, so one search must finish and run cleanMap
    /// before another starts. The close list serves only that cleanup.
    /// </summary>
    public static List<MapNode> m_openList = new List<MapNode>();
	public static List<MapNode> m_closeList = new List<MapNode>();

	protected static void addCloseList(MapNode node) {
		node.m_list = CLOSE_LIST;
        m_closeList.Add(node);
	}

    /// <summary>
    /// 将OpenList中F值最小的节点弹出, 并对剩余树调用siftDown维护树的特性
    /// </summary>
    /// <returns></returns>
    protected static MapNode popFirstNode() {
        MapNode node = null;

        if (m_openList.Count <= 1)
            return null;

        // Takes the root, moves the last element into the root slot and sifts it down. Example:
        // with Count 2 (placeholder plus one node) the root is copied onto itself and then
        // removed, leaving Count 1. The loop then breaks at once because left index 2 exceeds
        // lastIndex 0.
        node = m_openList[1];
        node.m_list = NO_LIST;
        
        int pos = 1;
        m_openList[pos] = m_openList[m_openList.Count - 1];
        m_openList.RemoveAt(m_openList.Count - 1);
        int left, right;
        MapNode tmpNode;
        bool shouldBeFinished = false;
        while (!shouldBeFinished) {
            left = pos * 2;
            right = left + 1;
            int lastIndex = m_openList.Count - 1;

            // Left index is valid
            if (left > lastIndex) {
                break;
            }

            // Right index is valid
            // Choose incresement minimum one
            if (right > lastIndex) {
                if (m_openList[left].m_f < m_openList[pos].m_f) {
                    tmpNode = m_openList[left];
                    m_openList[left] = m_openList[pos];
                    m_openList[pos] = tmpNode;
                    pos = left;
                }
                else {
                    shouldBeFinished = true;
                }
            }
            else if (m_openList[left].m_f < m_openList[right].m_f) {
                if (m_openList[left].m_f < m_openList[pos].m_f) {
                    tmpNode = m_openList[left];
                    m_openList[left] = m_openList[pos];
                    m_openList[pos] = tmpNode;
                    pos = left;
                }
                else {
                    shouldBeFinished = true ;
                }
            }
            else if (m_openList[right].m_f < m_openList[pos].m_f) {
                tmpNode = m_openList[right];
                m_openList[right] = m_openList[pos];
                m_openList[pos] = tmpNode;
                pos = right;
            }
            else {
                shouldBeFinished = true;
            }
        }

        return node;
    }

	/// <summary>
    /// 将待检测节点放入OpenList, 并维护OpenList特性
    /// </summary>
    /// <param name="node"></param>
    protected static void addOpenList(MapNode node) {
		node.m_list = OPEN_LIST;
        m_openList.Add(node);

        // Sift up: the parent of index p is p/2 in integer division, so a node added at 5 is
        // compared with 2 and then with 1. The loop stops at index 1, so the placeholder is never
        // compared.
        int pos = m_openList.Count - 1;
        int newPos ;
        
        // Siftup
        while (pos > 1) {
            newPos = pos / 2;
            if (m_openList[newPos].m_f > m_openList[pos].m_f) {
                MapNode tmpn = m_openList[newPos];
                m_openList[newPos] = m_openList[pos];
                m_openList[pos] = tmpn;
                pos = newPos;
            } else {
                break;
            }
        }
	}

    /// <summary>
    /// 更新OpenList
    /// </summary>
    /// <param name="node"></param>
    protected static void updateNode(MapNode node) {
        // Siftup
        int pos = m_openList.IndexOf(node);
        int newPos;
        // IndexOf is a linear scan. GetPath calls this only for nodes marked OPEN_LIST, which are
        // in the heap.
        while (pos > 1) {
            newPos = pos / 2;
            if (m_openList[newPos].m_f > m_openList[pos].m_f) {
                MapNode tmpn = m_openList[newPos];
                m_openList[newPos] = m_openList[pos];
                m_openList[pos] = tmpn;
                pos = newPos;
            } else {
                break;
            }
        }
    }

    /// <summary>
    /// 计算某节点到目的点的估价值H (曼哈顿距离)
    /// </summary>
    /// <param name="node"></param>
    /// <param name="destX"></param>
    /// <param name="destY"></param>
    /// <returns></returns>
    protected static float calculateH(MapNode node, float destX, float destY) {
        // Manhattan distance in grid cells. Example: node (2,3) to destination (5,7) gives 3 + 4 =
        // 7.
        return Mathf.Abs(node.m_x - destX) + Mathf.Abs(node.m_y - destY);
    }

    /// <summary>
    /// 清除Map相关信息
    /// </summary>
    protected static void cleanMap() {
        for (int i = 0; i < m_openList.Count; ++i) {
            m_openList[i].CleanPathFindingInfo();
        }

        for (int i = 0; i < m_closeList.Count; ++i) {
            m_closeList[i].CleanPathFindingInfo();
        }

        m_openList.Clear();
        m_closeList.Clear();
    }
}
