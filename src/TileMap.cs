/*
 * Builds and runs an isometric tile map made of regions. LoadMap turns a TileMapVO into a grid of
 * MapNodes with per-node depth bands and block flags, then builds the surrounding region and
 * regions up to the current one through ExpandMap; later regions get placeholder objects that
 * ExpandMap replaces when it builds them. Tile, grass, gate and decoration changes fan out over
 * built regions and placeholders, while moveable and dynamic static items are placed by grid cell
 * and announced to map hooks. Region bounds become four planes that keep the camera inside the
 * map's diamond.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class TileMap : MonoBehaviour
{
    /// <summary>
    /// Half of the VO's tile size, used by the grid and coordinate conversions.
    /// </summary>
    public float m_halfTileWidth;
    public float m_halfTileHeight;
    /// <summary>
    /// Indexed [x, y]; an entry is null where the VO has no tile.
    /// </summary>
    public MapNode[,] m_mapNodes;
    public List<MoveableItem> m_moveableItems;
    public List<MapRegion> m_mapRegions;
    /// <summary>
    /// Region built with id 99; it is kept out of m_mapRegions, so bounds, tile changes and item
    /// lookups skip it.
    /// </summary>
    public MapRegion m_aroundRegion;
    /// <summary>
    /// Static items added at runtime through AddStaticItem; only these get onSMIDestroy on removal.
    /// </summary>
    public List<StaticMapItem> m_dynamicStaticItem;
    public TileMapVO m_tileMapVO;

    protected int m_mapWidth;
    protected int m_mapHeight;
    /// <summary>
    /// Set once placeholders exist, so later ExpandMap calls do not create them again.
    /// </summary>
    protected bool m_initPlaceholder;
    /// <summary>
    /// Placeholder objects keyed by region id, removed as the real region is built.
    /// </summary>
    protected Dictionary<int, GameObject> m_placeholderRegion;

    /// <summary>
    /// Extreme points of all built regions; refreshBoundInfo widens them and derives
    /// m_restrictPlanes from them.
    /// </summary>
    protected Vector2 m_leftVertex;
    protected Vector2 m_rightVertex;
    protected Vector2 m_topVertex;
    protected Vector2 m_bottomVertex;
    protected List<Plane> m_restrictPlanes;

    protected List<IMapHook> m_mapHooks;
    protected HashSet<int> m_virtualItems;

    /// <summary>
    /// Must run before the other members, since it allocates the lists and dictionaries they use.
    /// The order is nodes, then block flags, then AStar preprocessing, then the around region (id
    /// 99), then regions 0..curRegion.
    /// </summary>
    public void LoadMap(TileMapVO tileMapVO, int curRegion, HashSet<int> virtualItems)
    {
        ObjectActiveController.SharedInstance.ResetController();

        m_tileMapVO = tileMapVO;

        m_mapWidth = m_tileMapVO.m_width;
        m_mapHeight = m_tileMapVO.m_height;
        m_halfTileWidth = m_tileMapVO.m_tileWidth * 0.5f;
        m_halfTileHeight = m_tileMapVO.m_tileHeight * 0.5f;
        m_mapNodes = new MapNode[m_mapWidth, m_mapHeight];
        m_moveableItems = new List<MoveableItem>();
        m_dynamicStaticItem = new List<StaticMapItem>();
        m_mapRegions = new List<MapRegion>();
        m_initPlaceholder = false;
        m_placeholderRegion = new Dictionary<int, GameObject>();
        m_mapHooks = new List<IMapHook>();
        m_virtualItems = virtualItems;
        int startX, startY, startRegionId = 99, endRegionId = 0;
        float x, y;

        TileVO tileVO = null;

        // minus equals (height + width) × PerRegionZInterval, so zCenter below works out to (y − x
        // − height) × interval. On a 10×10 map node (0,0) gets −10 intervals, (9,0) −19 and (0,9)
        // −1, so every band lies below zero.
        int minus = (m_mapHeight + m_mapWidth - 1) * GameConstant.PerRegionZInterval + GameConstant.PerRegionZInterval;

        for (startX = 0; startX < m_mapWidth; startX++)
        {
            for (startY = 0; startY < m_mapHeight; startY++)
            {
                tileVO = m_tileMapVO.GetTile(startX, startY);

                if (tileVO == null)
                {
                    m_mapNodes[startX, startY] = null;
                    continue;
                }

                GridToCoordinate(startX, startY, out x, out y);

                int index = m_tileMapVO.GetIndex(startX, startY);
                MapNode mapNode = new MapNode(tileVO, m_tileMapVO.GetTileX(index), m_tileMapVO.GetTileY(index));
                m_mapNodes[startX, startY] = mapNode;

                // Each node owns a band one interval wide above zCenter: minZ and maxZ bound it,
                // and static and moving items take fixed offsets inside it. Nodes on the same y −
                // x diagonal share a band.
                int zCenter = (-startX + startY + m_mapWidth) * GameConstant.PerRegionZInterval - minus;
                mapNode.m_minZ = zCenter + 1;
                mapNode.m_itemZ = zCenter + 3;
                mapNode.m_moveItemZ = zCenter + 20;
                mapNode.m_maxZ = zCenter + GameConstant.PerRegionZInterval - 1;

                if (tileVO.m_walls != null)
                {
                    for (int j = 0; j < tileVO.m_walls.Count; j++)
                    {
                        TileWallVO wallVO = tileVO.m_walls[j];
                        mapNode.AddWall(wallVO);
                    }

                }

            }
        }

        // Blocking items mark each existing node in their width × height footprint from (m_x,
        // m_y); GetNode returns null off the grid, so overhanging cells are skipped. startX,
        // startY and endRegionId are reused here as loop counters.
        for (startX = 0; startX < m_tileMapVO.m_staticItems.Count; startX++)
        {
            StaticItemVO staticItemVO = m_tileMapVO.m_staticItems[startX];
            if (staticItemVO.m_block)
            {
                for (startY = 0; startY < staticItemVO.m_width; startY++)
                {
                    for (endRegionId = 0; endRegionId < staticItemVO.m_height; endRegionId++)
                    {
                        MapNode mapNode = GetNode(startY + staticItemVO.m_x, endRegionId + staticItemVO.m_y);
                        if (mapNode != null)
                        {
                            mapNode.m_block = true;
                        }
                    }
                }
            }
        }

        // Opposite extremes ensure the first region's vertices replace these in refreshBoundInfo.
        m_leftVertex = new Vector2(float.MaxValue, 0);
        m_rightVertex = new Vector2(float.MinValue, 0);
        m_topVertex = new Vector2(0, float.MinValue);
        m_bottomVertex = new Vector2(0, float.MaxValue);
        // Called after every node and block flag is set.
        AStar.PreprocessMap(m_mapWidth, m_mapHeight, this);

        // startRegionId is still 99 here, so this builds only the around region and creates no
        // placeholders; the next call builds regions 0..curRegion and creates placeholders for the
        // rest.
        ExpandMap(startRegionId, 99, false);
        ExpandMap(0, curRegion, false);
        ObjectActiveController.SharedInstance.Init();
    }

    /// <summary>
    /// Builds regions startRegionId..endRegionId inclusive, each as a child object whose MapRegion
    /// is filled by GameUtils.BuildRegion, and replaces any placeholder with the same id.
    /// </summary>
    public void ExpandMap(int startRegionId, int endRegionId, bool batch)
    {
        // The pools must exist before BuildRegion, which receives them.
        InitPools();


        int maxRegionId = 0;
        for (int i = startRegionId; i <= endRegionId; i++)
        {
            MapRegion mapRegion = null;
            GameObject gameObject = new GameObject();
            mapRegion = (MapRegion)gameObject.AddComponent(typeof(MapRegion));
            gameObject.layer = LayerMask.NameToLayer("Hospital");
            gameObject.name = "MapRegion-" + i;
            gameObject.transform.parent = transform;
            gameObject.transform.localScale = Vector3.one;
            gameObject.transform.localPosition = Vector3.zero;
            maxRegionId = GameUtils.BuildRegion(m_tileMapVO, mapRegion, i, m_virtualItems, m_pools);
            // Links each static item to its VO through the index it carries into
            // m_tileMapVO.m_staticItems.
            for (int j = 0; j < mapRegion.m_staticItems.Count; j++)
            {
                mapRegion.m_staticItems[j].STATIC_ITEM_VO = m_tileMapVO.m_staticItems[mapRegion.m_staticItems[j].ITEM_VO_INDEX];
            }
            // Id 99 is the around region; other ids join m_mapRegions and widen the camera bounds.
            if (i == 99)
            {
                m_aroundRegion = mapRegion;
            }
            else
            {
                m_mapRegions.Add(mapRegion);
                refreshBoundInfo(mapRegion);
            }
            // The placeholder's virtual objects are destroyed before the object itself, and the id
            // is dropped so ChangeTile and ChangeGrass stop touching it.
            if (m_placeholderRegion.ContainsKey(i))
            {
                m_placeholderRegion[i].GetComponent<MapRegion>().DestroyVirtualObjects();
                Destroy(m_placeholderRegion[i]);
                m_placeholderRegion.Remove(i);
            }
        }
        // maxRegionId is the value returned by the last BuildRegion call, or 0 if the loop did not
        // run. For example, with endRegionId 2 and a return of 5, placeholders 3, 4 and 5 are
        // created.
        if (!m_initPlaceholder && startRegionId != 99)
        {
            for (int i = endRegionId + 1; i <= maxRegionId; i++)
            {
                GameObject gameObject = GameUtils.BuildRegionPlaceholder(m_tileMapVO, i, m_pools);
                gameObject.transform.parent = transform;
                gameObject.transform.localScale = Vector3.one;
                gameObject.transform.localPosition = Vector3.zero;
                m_placeholderRegion.Add(i, gameObject);
            }
            m_initPlaceholder = true;
        }
        if (batch)
        {
            ApplyBatchMap();
        }
    }

    /// <summary>
    /// Repaints one tile type in every built region and every placeholder; the around region is not
    /// included.
    /// </summary>
    public void ChangeTile(int type, string imageName)
    {
        foreach (var region in m_mapRegions)
        {
            region.ChangeTile(type, imageName);
        }

        foreach (var goRegion in m_placeholderRegion.Values)
        {
            goRegion.GetComponent<MapRegion>().ChangeTile(type, imageName);
        }
    }

    /// <summary>
    /// Each region draws its own random flower tiles, so the flower share holds per region rather
    /// than across the whole map.
    /// </summary>
    public void ChangeGrass(string grassImage, string flowerImage, float flowerRate)
    {
        foreach (var region in m_mapRegions)
        {
            region.ChangeGrass(grassImage, flowerImage, flowerRate);
        }

        foreach (var goRegion in m_placeholderRegion.Values)
        {
            goRegion.GetComponent<MapRegion>().ChangeGrass(grassImage, flowerImage, flowerRate);
        }
    }

    /// <summary>
    /// Swaps the gate prefab in the first region that has one and stops there. The old static item
    /// leaves the region's list and goes back to the pool; the new object sits at the gate's stored
    /// coordinate, reuses its VO and visibility, and is registered with GameUtils under that
    /// region.
    /// </summary>
    public void ChangeGate(string prefabName)
    {
        foreach (var region in m_mapRegions)
        {
            MapRegion mapRegion = region;
            if (mapRegion.m_hospitalGate != null)
            {
                ItemOnGrid itemOnGrid = mapRegion.m_hospitalGate;

                mapRegion.m_staticItems.Remove(itemOnGrid.m_staticItem);
                ObjectPool.SharedInstance.DestroyGO(itemOnGrid.m_staticItem.gameObject);

                GameObject gateGo = ObjectPool.SharedInstance.CreateGO("Prefabs/StaticItem/" + prefabName, "Hospital");
                gateGo.transform.parent = transform;
                gateGo.transform.localScale = Vector3.one;
                gateGo.transform.localPosition = itemOnGrid.m_coordOnMap;

                itemOnGrid.m_staticItem = gateGo.GetComponent<StaticMapItem>();
                itemOnGrid.m_staticItem.STATIC_ITEM_VO = itemOnGrid.m_staticItemVO;
                gateGo.SetActive(itemOnGrid.m_staticItemVO.m_visible);

                // Only objects with no Animator among their children are flagged static.
                if (gateGo.GetComponentInChildren<Animator>() == null)
                {
                    gateGo.isStatic = true;
                }
                GameUtils.AddStaticItem(m_tileMapVO, mapRegion, gateGo.GetComponent<StaticMapItem>());
                break;
            }
        }
    }

    /// <summary>
    /// The old decoration is removed first and the prefab name reset to the "NULL" marker, so if
    /// CreateGO returns null the item ends with no decoration. The new item gets a fresh VO sized
    /// from dv and anchored at the item's own grid cell.
    /// </summary>
    public void ChangeDecoration(ItemOnGrid iog, DecorationVO dv)
    {
        // remove old
        if (iog.m_decoItem != null)
        {
            this.RemoveStaticItem(iog.m_decoItem);
            iog.m_decoItem = null;
            iog.m_decoPrefabName = "NULL";
        }

        // add new
        if (dv != null && dv.m_prefabName != "NULL")
        {
            GameObject decoGo = ObjectPool.SharedInstance.CreateGO("Prefabs/StaticItem/" + dv.m_prefabName, "Hospital");
            if (decoGo == null)
            {
                return;
            }

            StaticMapItem smi = decoGo.GetComponent<StaticMapItem>();

            smi.STATIC_ITEM_VO = new StaticItemVO();
            smi.STATIC_ITEM_VO.m_width = dv.m_width;
            smi.STATIC_ITEM_VO.m_height = dv.m_height;
            smi.STATIC_ITEM_VO.m_x = iog.m_staticItemVO.m_x;
            smi.STATIC_ITEM_VO.m_y = iog.m_staticItemVO.m_y;

            this.AddStaticItem(smi);
            iog.m_decoItem = smi;
            iog.m_decoPrefabName = dv.m_prefabName;
        }
    }

    /// <summary>
    /// Returns false only when no editable garnish is anchored exactly at (x, y). A null, empty or
    /// "NULL" name clears the decoration; any other name gets a decoration matching the item's
    /// width and height.
    /// </summary>
    public bool SetDecoration(int x, int y, string prefabName)
    {
        bool ret = false;
        ItemOnGrid itemOnGrid = this.GetItemOnGrid(x, y);

        if (itemOnGrid != null)
        {
            if (string.IsNullOrEmpty(prefabName) || prefabName == "NULL")
            {
                this.ChangeDecoration(itemOnGrid, null);
            }
            else
            {
                DecorationVO decoVO = new DecorationVO();
                decoVO.m_prefabName = prefabName;
                decoVO.m_width = itemOnGrid.m_staticItemVO.m_width;
                decoVO.m_height = itemOnGrid.m_staticItemVO.m_height;
                this.ChangeDecoration(itemOnGrid, decoVO);
            }

            ret = true;
        }

        return ret;
    }

    /// <summary>
    /// Matches the anchor cell only, not every cell under an item, and returns the first match in
    /// region order; placeholders and the around region are not searched.
    /// </summary>
    public ItemOnGrid GetItemOnGrid(int x, int y)
    {
        ItemOnGrid ret = null;

        foreach (var region in m_mapRegions)
        {
            foreach (var iog in region.m_editableGarnishs)
            {
                if (iog.m_staticItemVO.m_x == x && iog.m_staticItemVO.m_y == y)
                {
                    ret = iog;
                    break;
                }
            }
            if (ret != null)
            {
                break;
            }
        }

        return ret;
    }

    public void ApplyBatchMap()
    {
    }

    /// <summary>
    /// Isometric projection: x grows with gridX + gridY and y with gridX − gridY. With half sizes
    /// 50 and 25, cell (3, 1) maps to (200, 50).
    /// </summary>
    public void GridToCoordinate(int gridX, int gridY, out float x, out float y)
    {
        x = (gridX + gridY) * m_halfTileWidth;
        y = (gridX - gridY) * m_halfTileHeight;
    }

    /// <summary>
    /// Inverse of GridToCoordinate with rounding: (200, 50) gives gridX = round((4 + 2) × 0.5) = 3,
    /// then gridY = round(4 − 3) = 1. Points between cell centres snap to the nearest cell.
    /// </summary>
    public void CoordinateToGrid(float x, float y, out int gridX, out int gridY)
    {
        gridX = Mathf.RoundToInt((x / m_halfTileWidth + y / m_halfTileHeight) * 0.5f);
        gridY = Mathf.RoundToInt(x / m_halfTileWidth - gridX);
    }

    /// <summary>
    /// Returns null both off the grid and for cells without a tile.
    /// </summary>
    public MapNode GetNode(int gridX, int gridY)
    {
        if (gridX < 0 || gridY < 0 || gridX >= m_mapWidth || gridY >= m_mapHeight)
        {
            return null;
        }
        return m_mapNodes[gridX, gridY];
    }

    public void AddMapHook(IMapHook hook)
    {
        m_mapHooks.Add(hook);
    }

    /// <summary>
    /// Places the item at the centre of the area's cell at z 0, then calls SetGridPosition with the
    /// cell and zOffset. Returns false, changing nothing, for an item already on the map, a cell
    /// off the grid or without a tile, or a blocked cell, which is also logged. Hooks are told only
    /// after the item joins the list.
    /// </summary>
    public bool AddMoveableItem(MoveableItem mi, WaittingArea area, int zOffset = 0)
    {

        int gridX = area._x;
        int gridY = area._y;
        if (m_moveableItems.Contains(mi))
        {
            return false;
        }
        if (gridX < 0 || gridY < 0 || gridX >= m_mapWidth || gridY >= m_mapHeight)
        {
            return false;
        }
        MapNode mapNode = m_mapNodes[gridX, gridY];
        if (mapNode == null)
        {
            return false;
        }
        if (mapNode.m_block)
        {
            Debug.LogError("Can't add moveable item, The grid is block. x=" + gridX + " y=" + gridY);
            return false;
        }
        float x, y;
        GridToCoordinate(gridX, gridY, out x, out y);
        mi.transform.parent = transform;
        mi.transform.localPosition = new Vector3(x, y, 0);
        mi.transform.localScale = Vector3.one;
        mi.gameObject.SetActive(true);
        mi.SetSrc(area);
        mi.m_tileMap = this;
        mi.SetGridPosition(gridX, gridY, zOffset);
        m_moveableItems.Add(mi);
        foreach (var hook in m_mapHooks)
        {
            hook.onAddMoveableItem(mi);
        }
        return true;
    }

    /// <summary>
    /// Hooks are notified even when the item was not in the list.
    /// </summary>
    public void RemoveMoveableItem(MoveableItem mi)
    {
        m_moveableItems.Remove(mi);
        foreach (var hook in m_mapHooks)
        {
            hook.onRemoveMoveableItem(mi);
        }
    }

    /// <summary>
    /// Positions the item from GRID_X and GRID_Y at z 0, registers it with GameUtils without a
    /// region, tracks it as dynamic, and only then calls onSMICreate.
    /// </summary>
    public void AddStaticItem(StaticMapItem smi)
    {
        float x, y;
        GridToCoordinate(smi.GRID_X, smi.GRID_Y, out x, out y);

        Vector3 localPosition = new Vector3(x, y, 0);
        Transform transform = smi.gameObject.transform;
        transform.parent = this.transform;
        transform.localScale = Vector3.one;
        transform.localPosition = localPosition;
        smi.gameObject.SetActive(true);

        GameUtils.AddStaticItem(m_tileMapVO, null, smi);

        m_dynamicStaticItem.Add(smi);

        smi.onSMICreate();
    }

    /// <summary>
    /// onSMIDestroy runs only for items added through AddStaticItem, but the object goes back to
    /// the pool in every case.
    /// </summary>
    public void RemoveStaticItem(StaticMapItem smi)
    {
        if (m_dynamicStaticItem.Contains(smi))
        {
            m_dynamicStaticItem.Remove(smi);
            smi.onSMIDestroy();
        }

        ObjectPool.SharedInstance.DestroyGO(smi.gameObject);
    }

    /// <summary>
    /// With edit mode on and a size filter, shows the BuildingTile1 and BuildingTile2 children of
    /// matching garnishes: "statue_item" picks type 31, and the 1x1, 2x2 and 5x5 filters pick other
    /// types by width; items that don't match keep their state. Turning edit mode off, or passing
    /// "no_item", hides these children on every garnish in the built regions while keeping the
    /// garnish active. Each garnish object needs both children, as the Find results are used
    /// directly.
    /// </summary>
    public void EnableEditMode(bool enable, string itemSize = null)
    {
        if (enable && itemSize != "no_item")
        {
            foreach (var region in m_mapRegions)
            {
                foreach (var iog in region.m_editableGarnishs)
                {
                    if (itemSize == "statue_item")
                    {
                        if (iog.m_staticItemVO.m_type == 31)
                        {
                            iog.m_staticItem.gameObject.SetActive(true);
                            iog.m_staticItem.transform.Find("BuildingTile1").gameObject.SetActive(true);
                            iog.m_staticItem.transform.Find("BuildingTile2").gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if (iog.m_staticItemVO.m_type != 31)
                        {
                            if (itemSize == "1x1_item" && iog.m_staticItemVO.m_width == 1)
                            {
                                iog.m_staticItem.gameObject.SetActive(true);
                                iog.m_staticItem.transform.Find("BuildingTile1").gameObject.SetActive(true);
                                iog.m_staticItem.transform.Find("BuildingTile2").gameObject.SetActive(true);
                            }
                            else if (itemSize == "2x2_item" && iog.m_staticItemVO.m_width == 2)
                            {
                                iog.m_staticItem.gameObject.SetActive(true);
                                iog.m_staticItem.transform.Find("BuildingTile1").gameObject.SetActive(true);
                                iog.m_staticItem.transform.Find("BuildingTile2").gameObject.SetActive(true);
                            }
                            else if (itemSize == "5x5_item" && iog.m_staticItemVO.m_width == 5)
                            {
                                iog.m_staticItem.gameObject.SetActive(true);
                                iog.m_staticItem.transform.Find("BuildingTile1").gameObject.SetActive(true);
                                iog.m_staticItem.transform.Find("BuildingTile2").gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            foreach (var region in m_mapRegions)
            {
                foreach (var iog in region.m_editableGarnishs)
                {
                    iog.m_staticItem.gameObject.SetActive(true);
                    iog.m_staticItem.transform.Find("BuildingTile1").gameObject.SetActive(false);
                    iog.m_staticItem.transform.Find("BuildingTile2").gameObject.SetActive(false);
                }
            }
        }
    }

    #region RestrictCamera

    /// <summary>
    /// Pushes a point back inside the map's diamond: for each edge plane the point lies outside, it
    /// moves along the normal by its distance onto that plane. Needs at least one built region,
    /// since m_restrictPlanes is created in refreshBoundInfo.
    /// </summary>
    public Vector2 RestrictCameraPosition(Vector2 pos)
    {
        Vector3 vec = pos;

        for (int i = 0; i < m_restrictPlanes.Count; ++i)
        {
            Plane p = m_restrictPlanes[i];
            if (!p.GetSide(vec))
            {
                vec -= p.GetDistanceToPoint(vec) * p.normal;
            }
        }

        return (Vector2)vec;
    }

    /// <summary>
    /// Widens the map's extreme vertices with a region's and rebuilds the four edge planes along
    /// left, top, right, bottom and back to left. Each normal (dir.y, −dir.x) turns the edge
    /// clockwise, which points inward on this path: for left (−10, 0) and top (0, 5) the normal is
    /// about (0.45, −0.89), and the origin lies 4.47 on its positive side.
    /// </summary>
    protected void refreshBoundInfo(MapRegion mr)
    {
        if (mr.m_rightVertex.x > m_rightVertex.x)
        {
            m_rightVertex = mr.m_rightVertex;
        }

        if (mr.m_leftVertex.x < m_leftVertex.x)
        {
            m_leftVertex = mr.m_leftVertex;
        }

        if (mr.m_topVertex.y > m_topVertex.y)
        {
            m_topVertex = mr.m_topVertex;
        }

        if (mr.m_bottomVertex.y < m_bottomVertex.y)
        {
            m_bottomVertex = mr.m_bottomVertex;
        }

        m_restrictPlanes = new List<Plane>();

        Vector2 dir = (m_topVertex - m_leftVertex).normalized;
        Plane plane = new Plane(new Vector2(dir.y, -dir.x), m_leftVertex);
        m_restrictPlanes.Add(plane);

        dir = (m_rightVertex - m_topVertex).normalized;
        plane = new Plane(new Vector2(dir.y, -dir.x), m_topVertex);
        m_restrictPlanes.Add(plane);

        dir = (m_bottomVertex - m_rightVertex).normalized;
        plane = new Plane(new Vector2(dir.y, -dir.x), m_rightVertex);
        m_restrictPlanes.Add(plane);

        dir = (m_leftVertex - m_bottomVertex).normalized;
        plane = new Plane(new Vector2(dir.y, -dir.x), m_bottomVertex);
        m_restrictPlanes.Add(plane);
    }
    #endregion

    #region Pool


    /// <summary>
    /// Pools keyed by the virtual tile, wall and static item prefab names, created once and passed
    /// to the region and placeholder builders.
    /// </summary>
    private Dictionary<string, SimpleObjectPool> m_pools;

    /// <summary>
    /// Does its work only on the first call. Each pool lives on its own child object (_tiles,
    /// _walls, _items) on the Hospital layer, whose transform gets hierarchyCapacity 1000 to
    /// reserve room for many children; each pool is then initialised and filled in advance with
    /// CreateSome.
    /// </summary>
    private void InitPools()
    {
        if (m_pools == null)
        {
            m_pools = new Dictionary<string, SimpleObjectPool>();

            GameObject tileGo = new GameObject("_tiles");
            tileGo.transform.parent = this.transform;
            tileGo.layer = LayerMask.NameToLayer("Hospital");
            Transform tileTrans = tileGo.transform;
            tileTrans.localPosition = Vector3.zero;
            tileTrans.localRotation = Quaternion.identity;
            tileTrans.localScale = Vector3.one;
            tileGo.isStatic = true;
            tileTrans.hierarchyCapacity = 1000;

            GameObject wallGo = new GameObject("_walls");
            wallGo.transform.parent = this.transform;
            wallGo.layer = LayerMask.NameToLayer("Hospital");
            Transform wallTrans = wallGo.transform;
            wallTrans.localPosition = Vector3.zero;
            wallTrans.localRotation = Quaternion.identity;
            wallTrans.localScale = Vector3.one;
            wallGo.isStatic = true;
            wallTrans.hierarchyCapacity = 1000;

            GameObject itemGo = new GameObject("_items");
            itemGo.transform.parent = this.transform;
            itemGo.layer = LayerMask.NameToLayer("Hospital");
            Transform itemTrans = itemGo.transform;
            itemTrans.localPosition = Vector3.zero;
            itemTrans.localRotation = Quaternion.identity;
            itemTrans.localScale = Vector3.one;
            itemGo.isStatic = true;
            itemTrans.hierarchyCapacity = 1000;

            m_pools[VirtualCameraTile.PERFAB_NAME] = tileGo.AddComponent<SimpleObjectPool>();
            m_pools[VirtualCameraTile.PERFAB_NAME].Init(tileTrans, VirtualCameraTile.PERFAB_NAME, 500);
            m_pools[VirtualCameraTile.PERFAB_NAME].CreateSome(7000, -1);

            m_pools[VirtualCameraWall.PERFAB_NAME] = wallGo.AddComponent<SimpleObjectPool>();
            m_pools[VirtualCameraWall.PERFAB_NAME].Init(wallTrans, VirtualCameraWall.PERFAB_NAME, 100);
            m_pools[VirtualCameraWall.PERFAB_NAME].CreateSome(800, -1);

            m_pools[VirtualCameraStaticItem.PERFAB_NAME] = itemGo.AddComponent<SimpleObjectPool>();
            m_pools[VirtualCameraStaticItem.PERFAB_NAME].Init(itemTrans, VirtualCameraStaticItem.PERFAB_NAME, 50);
            m_pools[VirtualCameraStaticItem.PERFAB_NAME].CreateSome(300, -1);
        }
    }

    #endregion

}
