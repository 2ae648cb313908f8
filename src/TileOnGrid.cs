using UnityEngine;

/// <summary>
/// 二维数组中单个元素
/// </summary>
public class TileOnGrid
{
    public TileVO m_tileVO;

    public Tile m_baseTile;
    public MapEntityVO m_baseTileEntity;
    /// <summary>
    /// Neither constructor sets the virtual-camera tiles, so they start null.
    /// </summary>
    public VirtualCameraTile m_baseVirtualTile;

    public Tile m_uponTile;
    public MapEntityVO m_uponTileEntity;
    public VirtualCameraTile m_uponVirtualTile;

    public int m_tileType;
    public int m_uponTileType;

    public TileOnGrid()
    {
        m_tileVO = null;
        m_baseTile = null;
        m_baseTileEntity = null;
        m_uponTile = null;
        m_uponTileEntity = null;
        m_tileType = 0;
        m_uponTileType = 0;
    }

    public TileOnGrid(TileVO tileVO) {
        m_tileVO = tileVO;
        m_baseTile = null;
        m_baseTileEntity = null;
        m_uponTile = null;
        m_uponTileEntity = null;
        m_tileType = 0;
        m_uponTileType = 0;
    }

    /// <summary>
    /// 根据图层属性确定是否是漫过图层的物体(地砖上面的地毯等等)
    /// </summary>
    /// <param name="tileType"></param>
    /// <returns></returns>
    public static bool IsUponType(int tileType)
    {
        // Types 6 to 13 inclusive lie over the base tile. E.g. 6 and 13 give true, 5 and 14 give
        // false.
        if (tileType >= 6 && tileType <= 13)
        {
            return true ;
        }

        return false ;
    }
}
