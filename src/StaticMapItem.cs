/*
 * A map object bound to one StaticItemVO and its index. Grid position, size, blocking and an extra
 * Z offset all come from the VO. Clicks are forwarded to CLICK_CALLBACK when one is set.
 */
using UnityEngine;

public class StaticMapItem : CommonMapObject, IStaticMapItem {
    // 信息VO
    protected StaticItemVO m_itemVO;

    // VO index
    protected int m_staticItemVOIndex;

    /// <summary>
    /// 静态物品外部调用 (Public)
    /// </summary>
    /// <returns></returns>
    public System.Action CLICK_CALLBACK { get; set; } // 提供静态物品的监听回调

    /// <summary>
    /// Must run before SetZOrder or any grid property, because those read m_itemVO with no null
    /// check.
    /// </summary>
    public void SetStaticItem(int voIndex, StaticItemVO itemVO) {
        m_staticItemVOIndex = voIndex;
        m_itemVO = itemVO;
    }

    /// <summary>
    /// IStaticMapItem接口的实现 (Public)
    /// </summary>
    /// <returns></returns>
    public int ITEM_VO_INDEX
    {
        get
        {
            return m_staticItemVOIndex;
        }
    }

    public GameObject GO
    {
        get
        {
            return gameObject;
        }
    }

    /// <summary>
    /// 设置病房状态
    /// </summary>
    /// <returns></returns>
    public virtual void SetSickroomStatus(SickroomStatusVO status,bool autoHarvest) {

    }


	public override void SetZOrder(int z) 
	{
		// The VO's m_zOrder is added on top of the request. Example: z 40 with m_zOrder 2 sets
		// sortingOrder 42.
		base.SetZOrder(z + m_itemVO.m_zOrder);
	}

	public StaticItemVO STATIC_ITEM_VO {
		get {
			return m_itemVO;
		}
		// Replacing the VO keeps the stored index.
		set  {
			m_itemVO = value;
		}
	}

    public virtual void onClick()
    {
        // With no callback set, a click does nothing.
        if (CLICK_CALLBACK != null)
        {
            CLICK_CALLBACK();
        }
    }

    /// <summary>
    /// onSMICreate and onSMIDestroy are empty hooks here.
    /// </summary>
    public virtual void onSMICreate() {

    }

    public virtual void onSMIDestroy() {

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

    public int WIDTH
    {
        get
        {
            return m_itemVO.m_width;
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
            return m_itemVO.m_block;
        }
    }
}
