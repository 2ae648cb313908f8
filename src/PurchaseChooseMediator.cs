/*
 * Shows a two-button purchase choice when the IAP proxy sends PURCHASE_CHOOSE. Both buttons buy
 * the proxy's current SKU, differing only in the "False" or "True" text passed with it, and then
 * close with PURCHASE_CHOOSE_DONE, as a blank tap does.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class PurchaseChooseMediator : BaseMediator
{
    private int money = 0;
    private string sku = "";



    public PurchaseChooseMediator(GameObject viewComponent)
        : base("PurchaseChooseUI", viewComponent)
    {
        m_viewObject = viewComponent;
    }
	public override IList<string> ListNotificationInterests()
	{
        return new List<string>()
        {
            IAPProxy.PURCHASE_CHOOSE,
            NOTE_UI_BLANK_HIDE,
        };
	}
	public override void HandleNotification(INotification notification)
	{
        string strNotiName = notification.Name;
		switch(strNotiName)
		{
            case IAPProxy.PURCHASE_CHOOSE:
                {
                    // Button callbacks are attached again each time the window opens.
                    showUI(true, true);
                    onOpenUI();
                    break;
                }
            case NOTE_UI_BLANK_HIDE:
                {                 
                    // A blank tap closes with the same done notification as a purchase, without
                    // buying.
                    returnUI(IAPProxy.PURCHASE_CHOOSE_DONE);
                    break;
                }
            
		}
	}
	public override void OnRegister()
	{
        initUI(false, true);
        initProxy();
	}

    protected void onOpenUI()
    {
        m_ui.GetWidget("btnAPay").SetButtonCallback(
            () =>
            {
                var IAPproxy = GameFacade.Instance.RetrieveProxy(IAPProxy.NAME) as IAPProxy;

                // The proxy is looked up on every tap, and the SKU is read from its CURSKU at that
                // moment.
                IAPproxy.BuyVivoItem(IAPproxy.CURSKU, "False");
                                
                returnUI(IAPProxy.PURCHASE_CHOOSE_DONE);
            }
        );

        m_ui.GetWidget("btnWCPay").SetButtonCallback(
           () =>
           {
               var IAPproxy = GameFacade.Instance.RetrieveProxy(IAPProxy.NAME) as IAPProxy;

               IAPproxy.BuyVivoItem(IAPproxy.CURSKU, "True");
               returnUI(IAPProxy.PURCHASE_CHOOSE_DONE);
           }
       );
    }
}
