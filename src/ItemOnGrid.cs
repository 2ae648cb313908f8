/*
 * Holds what occupies one grid cell: a static item with its VO, entity, region and map coordinate,
 * plus an optional decoration item and its prefab name.
 */
using UnityEngine;

/// <summary>
/// 二维数组中单个元素
/// </summary>
public class ItemOnGrid
{
    public StaticItemVO m_staticItemVO;
    public StaticMapItem m_staticItem;
    public MapEntityVO m_staticItemEntity;
    public MapRegion m_mapRegion;
    public Vector3 m_coordOnMap;

    public StaticMapItem m_decoItem; // 装饰物对象
    public string m_decoPrefabName; // 装饰物预制体文件名

    public ItemOnGrid() {
        m_staticItemVO = null;
        m_staticItem = null;
        m_staticItemEntity = null;
        m_mapRegion = null;
        m_decoItem = null;
    }
}
