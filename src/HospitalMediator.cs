using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The hospital map (GameFacade.m_hospitalScene). Map items register with it: the drug shop and
/// the fish trees.
/// </summary>
public class HospitalMediator : BaseMediator
{
    public new const string NAME = "mediator_hospital";

    protected List<DragShop> m_dragShops = new List<DragShop>();

    protected List<FishTree> m_fishTrees = new List<FishTree>();

    public HospitalMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public void RegistDragShop(DragShop dragShop)
    {
        if (!m_dragShops.Contains(dragShop))
            m_dragShops.Add(dragShop);
    }

    public void RegistFishTree(FishTree fishTree)
    {
        if (!m_fishTrees.Contains(fishTree))
            m_fishTrees.Add(fishTree);
    }

    public void UnregistFishTree(FishTree fishTree)
    {
        m_fishTrees.Remove(fishTree);
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "02-03", "02-04", "02-05", "02-10", "02-12", "02-13", "02-14" };
    }

    public override void HandleNotification(INotification notification)
    {
        throw new NotImplementedException();
    }
}
