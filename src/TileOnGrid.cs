using UnityEngine;

/// <summary>
/// 二维数组中单个元素
/// </summary>
public class TileOnGrid
{
    /// <summary>
    /// Floor types (m_tileType, m_uponTileType), as the build screen changes them: 1 to 5 are base
    /// tiles, 6 to 13 lie over them (IsUponType); 0 is a tile of no changeable type.
    /// </summary>
    public const int TYPE_CORRIDOR = 1;
    public const int TYPE_ROAD_12 = 2;
    public const int TYPE_ROAD_14 = 3;
    public const int TYPE_GRASS_1 = 4;
    public const int TYPE_GRASS_2 = 5;
    public const int TYPE_UPON_GRASS_YELLOW = 6;
    public const int TYPE_UPON_GRASS_ORANGE = 7;
    public const int TYPE_UPON_GRASS_RED = 8;
    public const int TYPE_UPON_GRASS_LIGHT_YELLOE = 9;
    public const int TYPE_UPON_GRASS_LIGHT_BLUE = 10;
    public const int TYPE_UPON_GRASS_DARK_BLUE = 11;
    public const int TYPE_UPON_GRASS_PURPLE = 12;
    public const int TYPE_UPON_GRASS_BROWN = 13;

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
