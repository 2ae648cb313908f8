/*
 * Holds one map region and indexes its tiles by kind, so that a whole kind can be repainted at
 * once. AddTileOnGrid maps each tile's base and upper image names to type constants and files the
 * tile under them in m_tileInfos; ChangeTile and ChangeGrass then set images on the tiles in those
 * lists through their virtual tiles. AddItemOnGrid collects editable garnish items and the gate
 * item, and the region keeps virtual camera objects that DestroyVirtualObjects tears down.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class MapRegion : MonoBehaviour
{

    public int m_regionId;
    public List<IStaticMapItem> m_staticItems;

    public Vector2 m_leftVertex;
    public Vector2 m_rightVertex;
    public Vector2 m_topVertex;
    public Vector2 m_bottomVertex;

    public GameObject m_tiles;
    public GameObject m_walls;
    public GameObject m_items;
    /// <summary>
    /// Keyed by tile type constant; a tile with both a base and an upper image sits in two lists.
    /// </summary>
    public Dictionary<int, List<TileOnGrid>> m_tileInfos;
    public List<ItemOnGrid> m_editableGarnishs;
    public ItemOnGrid m_hospitalGate;
    private List<VirtualCameraObject> m_virtualObjects = new List<VirtualCameraObject>();

    /// <summary>
    /// Only types registered here can hold tiles, since AddTileOnGrid adds a tile only under an
    /// existing key.
    /// </summary>
    public MapRegion()
    {
        this.m_hospitalGate = null;
        m_tileInfos = new Dictionary<int, List<TileOnGrid>>();
        m_tileInfos.Add(TileOnGrid.TYPE_CORRIDOR, new List<TileOnGrid>());
        m_tileInfos.Add(TileOnGrid.TYPE_ROAD_12, new List<TileOnGrid>());
        m_tileInfos.Add(TileOnGrid.TYPE_ROAD_14, new List<TileOnGrid>());
        m_tileInfos.Add(TileOnGrid.TYPE_GRASS_1, new List<TileOnGrid>());
        m_tileInfos.Add(TileOnGrid.TYPE_GRASS_2, new List<TileOnGrid>());
        m_tileInfos.Add(TileOnGrid.TYPE_UPON_GRASS_YELLOW, new List<TileOnGrid>());
        m_tileInfos.Add(TileOnGrid.TYPE_UPON_GRASS_ORANGE, new List<TileOnGrid>());
        m_tileInfos.Add(TileOnGrid.TYPE_UPON_GRASS_RED, new List<TileOnGrid>());
        m_tileInfos.Add(TileOnGrid.TYPE_UPON_GRASS_LIGHT_YELLOE, new List<TileOnGrid>());
        m_tileInfos.Add(TileOnGrid.TYPE_UPON_GRASS_LIGHT_BLUE, new List<TileOnGrid>());
        m_tileInfos.Add(TileOnGrid.TYPE_UPON_GRASS_DARK_BLUE, new List<TileOnGrid>());
        m_tileInfos.Add(TileOnGrid.TYPE_UPON_GRASS_PURPLE, new List<TileOnGrid>());
        m_tileInfos.Add(TileOnGrid.TYPE_UPON_GRASS_BROWN, new List<TileOnGrid>());

        m_editableGarnishs = new List<ItemOnGrid>();
    }

    /// <summary>
    /// An unmatched image name leaves m_tileType as it was, and the tile is filed only if that
    /// value is a registered key; for example base image "road_11" sets TYPE_ROAD_14 and adds the
    /// tile to that list.
    /// </summary>
    public void AddTileOnGrid(TileOnGrid tog)
    {
        // 模型图片
        if (tog.m_baseTileEntity != null)
        {
            string baseImg = tog.m_baseTileEntity.m_imageName;
            if (baseImg == "CorridorTile")
            {
                tog.m_tileType = TileOnGrid.TYPE_CORRIDOR;
            }
            else if (baseImg == "road_10")
            {
                tog.m_tileType = TileOnGrid.TYPE_ROAD_12;
            }
            else if (baseImg == "road_11")
            {
                tog.m_tileType = TileOnGrid.TYPE_ROAD_14;
            }
            else if (baseImg == "grass")
            {
                tog.m_tileType = TileOnGrid.TYPE_GRASS_1;
            }
            else if (baseImg == "grass_1")
            {
                tog.m_tileType = TileOnGrid.TYPE_GRASS_2;
            }

            if (m_tileInfos.ContainsKey(tog.m_tileType))
            {
                m_tileInfos[tog.m_tileType].Add(tog);
            }
        }

        // The upper layer is classified on its own, into m_uponTileType, so one tile can be filed
        // under a base type and an upper type.
        if (tog.m_uponTileEntity != null)
        {
            string uponImg = tog.m_uponTileEntity.m_imageName;

            if (uponImg == "GrassB1")
            {
                tog.m_uponTileType = TileOnGrid.TYPE_UPON_GRASS_YELLOW;
            }
            else if (uponImg == "GrassB2")
            {
                tog.m_uponTileType = TileOnGrid.TYPE_UPON_GRASS_ORANGE;
            }
            else if (uponImg == "GrassB3")
            {
                tog.m_uponTileType = TileOnGrid.TYPE_UPON_GRASS_RED;
            }
            else if (uponImg == "GrassB4")
            {
                tog.m_uponTileType = TileOnGrid.TYPE_UPON_GRASS_LIGHT_YELLOE;
            }
            else if (uponImg == "GrassB5")
            {
                tog.m_uponTileType = TileOnGrid.TYPE_UPON_GRASS_LIGHT_BLUE;
            }
            else if (uponImg == "GrassB6")
            {
                tog.m_uponTileType = TileOnGrid.TYPE_UPON_GRASS_DARK_BLUE;
            }
            else if (uponImg == "GrassB7")
            {
                tog.m_uponTileType = TileOnGrid.TYPE_UPON_GRASS_PURPLE;
            }
            else if (uponImg == "GrassB8")
            {
                tog.m_uponTileType = TileOnGrid.TYPE_UPON_GRASS_BROWN;
            }

            if (m_tileInfos.ContainsKey(tog.m_uponTileType))
            {
                m_tileInfos[tog.m_uponTileType].Add(tog);
            }
        }
    }

    /// <summary>
    /// Destroys each virtual object and empties the list, so a second call does nothing.
    /// </summary>
    public void DestroyVirtualObjects()
    {
        foreach (var vo in m_virtualObjects)
        {
            vo.Destroy();
        }
        m_virtualObjects.Clear();
    }

    public void ChangeTile(int type, string image)
    {
        // The type must be one of the keys registered in the constructor, because the dictionary
        // is indexed directly.
        List<TileOnGrid> tiles = m_tileInfos[type];

        // IsUponType picks the layer to repaint: upper types change m_uponVirtualTile, base types
        // change m_baseVirtualTile.
        if (TileOnGrid.IsUponType(type))
        {
            foreach (var tile in tiles)
            {
                tile.m_uponVirtualTile.SetImage(image);
            }
        }
        else
        {
            foreach (var tile in tiles)
            {
                tile.m_baseVirtualTile.SetImage(image);
            }
        }
    }

    /// <summary>
    /// Repaints both grass types: RoundToInt(count × flowerRate) randomly drawn tiles get
    /// flowerImage and the rest grassImage. With 10 grass tiles and flowerRate 0.3, 3 tiles become
    /// flowers and 7 stay grass.
    /// </summary>
    public void ChangeGrass(string grassImage, string flowerImage, float flowerRate)
    {
        List<TileOnGrid> grassTiles = new List<TileOnGrid>();
        grassTiles.AddRange(m_tileInfos[TileOnGrid.TYPE_GRASS_1]);
        if (m_tileInfos.ContainsKey(TileOnGrid.TYPE_GRASS_2))
        {
            grassTiles.AddRange(m_tileInfos[TileOnGrid.TYPE_GRASS_2]);
        }

        int count = Mathf.RoundToInt(grassTiles.Count * flowerRate);
        List<TileOnGrid> flowerTiles = new List<TileOnGrid>();

        // random pick up some tiles out of the grass tiles
        for (int i = 0; i < count; ++i)
        {
            // Removing each pick from grassTiles draws without repeats, so a tile ends up in only
            // one of the two lists.
            int index = UnityEngine.Random.Range(0, grassTiles.Count);
            flowerTiles.Add(grassTiles[index]);
            grassTiles.RemoveAt(index);
        }

        foreach (var tile in grassTiles)
        {
            tile.m_baseVirtualTile.SetImage(grassImage);
        }
        foreach (var tile in flowerTiles)
        {
            tile.m_baseVirtualTile.SetImage(flowerImage);
        }
    }

    /// <summary>
    /// Items of static type 24 or 31 become editable garnishes; otherwise an item whose entity is a
    /// prefab named DoorTitle becomes m_hospitalGate, the last one added winning.
    /// </summary>
    public void AddItemOnGrid(ItemOnGrid iog)
    {
        if (iog.m_staticItemVO.m_type == 24)
        {
            m_editableGarnishs.Add(iog);
        }
        else if (iog.m_staticItemVO.m_type == 31)
        {
            m_editableGarnishs.Add(iog);
        }
        else if (iog.m_staticItemEntity != null && !iog.m_staticItemEntity.IsImage && iog.m_staticItemEntity.m_prefabName == "DoorTitle")
        {
            this.m_hospitalGate = iog;
        }
    }

    public void AddVirtualObject(VirtualCameraObject obj)
    {
        m_virtualObjects.Add(obj);
    }
}
