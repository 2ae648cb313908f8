using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// The gift pack screen. "11-54" from the HUD gift pack button opens it.
/// </summary>
public class GiftPackMediator : BaseMediator
{
    public new const string NAME = "GiftPackUI";

    public GiftPackMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { "11-54", "10-18", "01-08" };
    }

    public override void OnRegister()
    {
        initUI(false, true);
        initProxy("proxy_gift_pack");
        m_ui.GetWidget("btnClose").SetButtonCallback(() => returnUI("11-55"));
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
        case "11-54":
            showUI(true, notification.Type == "true");
            Refresh();
            break;
        case "10-18":
            if (m_isShow)
                Refresh();
            break;
        case "01-08":
            returnUI("11-55");
            break;
        }
    }

    /// <summary>One card per pack that is not locked, in table order; a tap on its button sends "18-10" with the pack id.</summary>
    protected void Refresh()
    {
        int index = 0;
        foreach (GiftpackVO pack in m_pxGiftPack.GIFT_PACKS)
        {
            int status = m_pxGiftPack.GetGiftPackStatus(pack.m_id);
            if (status == 0)
                continue;
            ItemGiftPack card = m_ui.GetWidget<ItemGiftPack>("ItemGiftPack" + index);
            card.gameObject.SetActive(true);
            if (card.m_icons.Length == 0)
            {
                // What the prefab holds: one palette pair, four reward slots and the fetch button wiring.
                card.m_lightColors = new Color[] { Color.white };
                card.m_defaultColors = new Color[] { Color.white };
                card.m_icons = new UISprite[4];
                for (int i = 0; i < 4; i++)
                    card.m_icons[i] = card.transform.Find("item" + (i + 1) + "/icon").GetComponent<UISprite>();
                EventDelegate.Set(card.m_btnFetch.onClick, card.onFetch);
            }
            card.ON_FETCH_CALLBACK = vo => SendNotification("18-10", null, vo.m_id);
            card.SetGiftPack(pack, status, index);
            index++;
        }
        for (; index < m_pxGiftPack.GIFT_PACKS.Count; index++)
            m_ui.GetWidget("ItemGiftPack" + index).SetEnable(false);
    }
}
