/*
 * An IStaticMapItem with no GameObject. It carries a StaticItemVO and its index so map code can
 * treat it like a placed item. GO is null, it never blocks, the click callback is only stored, and
 * sickroom status is ignored.
 */
using System;
using UnityEngine;

public class VirtualStaticItem : IStaticMapItem
{
    // 信息VO
    protected StaticItemVO m_itemVO;
    // VO index
    protected int m_itemVOIndex;

    /// <summary>
    /// Leaves the VO null. Set STATIC_ITEM_VO before reading GRID_X, GRID_Y, WIDTH or HEIGHT.
    /// </summary>
    public VirtualStaticItem() {
    }

	/// <summary>
    /// 初始化 (Init)
	/// </summary>
	/// <param name="voIndex"></param>
	/// <param name="itemVO"></param>
	public VirtualStaticItem(int voIndex, StaticItemVO itemVO){
        m_itemVOIndex = voIndex;
        m_itemVO = itemVO;
    }

    /// <summary>
    /// 静态物品外部调用 (Public)
    /// </summary>
    /// <returns></returns>
    public Action CLICK_CALLBACK { get; set; } // 提供静态物品的监听回调

    /// <summary>
    /// IStaticMapItem接口的实现 (Public)
    /// </summary>
    /// <returns></returns>
    public GameObject GO
    {
        get
        {
            return null;
        }
    }

    public int GRID_X
    {
        get
        {
            return m_itemVO.m_x;
        }
    }

    public int GRID_Y
    {
        get
        {
            return m_itemVO.m_y;
        }
    }

    public int HEIGHT
    {
        get
        {
            return m_itemVO.m_height;
        }
    }

    public bool IS_BLOCK
    {
        get
        {
            // Unlike StaticMapItem, this reports no blocking whatever the VO's m_block holds.
            return false;
        }
    }

    public int ITEM_VO_INDEX
    {
        get
        {
            return m_itemVOIndex;
        }
    }

    public StaticItemVO STATIC_ITEM_VO
    {
        get
        {
            return m_itemVO;
        }
        set
        {
            m_itemVO = value;
        }
    }

    public int WIDTH
    {
        get
        {
            return m_itemVO.m_width;
        }
    }

    public void SetSickroomStatus(SickroomStatusVO status,bool autoHarvest) {

    }
}
