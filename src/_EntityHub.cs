/*
 * Declares contracts for maps and map nodes, which are told when a MoveableItem is added, removed,
 * enters or leaves. It adds a Reset contract for pooled objects and the view of a static map item:
 * its grid position, size, blocking flag, click callback and sickroom status update.
 */
using System;

using UnityEngine;

using PELTARO;




public interface IMapNodeHook
{
    void onMoveableItemEnter(MoveableItem mi);

    void onMoveableItemLeave(MoveableItem mi);
}

public interface IMapHook
{
    void onAddMoveableItem(MoveableItem mi);

    void onRemoveMoveableItem(MoveableItem mi);
}

public interface IPoolObject
{ 
    void Reset();
}

/// <summary>
/// Static item V.
/// </summary>
public interface IStaticMapItem
{

    StaticItemVO STATIC_ITEM_VO
    {
        get; set;
    }

    int ITEM_VO_INDEX
    {
        get;
    }

    /// <summary>
    /// Gets or sets the click callback.
    /// </summary>
    /// <value>The click callback.</value>
    Action CLICK_CALLBACK
    {
        get; set;
    }

    GameObject GO
    {
        get;
    }

    int GRID_X
    {
        get;
    }

    int GRID_Y
    {
        get;
    }

    int WIDTH
    {
        get;
    }

    int HEIGHT
    {
        get;
    }

    bool IS_BLOCK
    {
        get;
    }

    void SetSickroomStatus(SickroomStatusVO status, bool autoHarvest);
}
