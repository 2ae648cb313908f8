using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// In-app purchases: the shop items and their prices, buying, and the Vivo pay choice screen.
/// </summary>
public class IAPProxy : Proxy
{
	public new const string NAME = "proxy_iap";
	/// <summary>Opens the pay-channel choice (PurchaseChooseMediator).</summary>
	public const string PURCHASE_CHOOSE = "15-04";
	/// <summary>Sent when the pay-channel choice closes.</summary>
	public const string PURCHASE_CHOOSE_DONE = "15-05";

	public IAPProxy() : base(NAME)
	{
	}

	/// <summary>The sku being bought through the choice screen.</summary>
	public string CURSKU { get; set; }

	/// <summary>The channel's items (Settings/IapItems_&lt;channel&gt;), prices updated from the store.</summary>
	public List<IapItemVO> ITEM_LIST
	{
		get { return GameChannelMgr.SharedInstance.IapItems; }
	}

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
	}

	public IapItemVO GetItemBySku(string sku)
	{
		return ITEM_LIST.Find(x => x.m_sku == sku);
	}

	public bool IsIAPAvailable()
	{
		return GameChannelMgr.SharedInstance.AllowIAP && PELTARO.IAPManager.instance.IsInited;
	}

	/// <summary>Hands the items to the store and takes its prices back ("10-10" when they change).</summary>
	public void FetchItemPrice()
	{
		List<PELTARO.IAPProductInfo> products = ITEM_LIST.ConvertAll(x => new PELTARO.IAPProductInfo(x.m_sku, x.m_itemNameKey, x.m_itemDescKey, x.m_priceValue, x.m_currencyCode, PELTARO.IAPProductType.Consumables));
		PELTARO.IAPManager.instance.EventOnProductRefreshed -= onProductRefreshed;
		PELTARO.IAPManager.instance.EventOnProductRefreshed += onProductRefreshed;
		PELTARO.IAPManager.instance.Init(products, null);
		PELTARO.IAPManager.instance.API_RefreshProduct();
	}

	void onProductRefreshed(Dictionary<string, PELTARO.IAPProductInfo> products)
	{
		foreach (IapItemVO item in ITEM_LIST)
		{
			PELTARO.IAPProductInfo product;
			if (products.TryGetValue(item.m_sku, out product) && product.price > 0)
			{
				item.m_priceValue = product.price;
				item.m_currencyCode = product.currencyCode;
				item.RefreshDesplayPrice();
			}
		}
		SendNotification("10-10");
	}

	/// <summary>Back to the prices of the channel's item file.</summary>
	public void SetDefaultPrice()
	{
		List<IapItemVO> defaults = GameUtils.DeserializeJsonFile<List<IapItemVO>>("Settings/" + GameChannelMgr.SharedInstance.IapItemFileName, false);
		foreach (IapItemVO item in ITEM_LIST)
		{
			IapItemVO def = defaults.Find(x => x.m_sku == item.m_sku);
			if (def == null) continue;
			item.m_priceValue = def.m_priceValue;
			item.m_currencyCode = def.m_currencyCode;
			item.m_currencySymbol = def.m_currencySymbol;
			item.RefreshDesplayPrice();
		}
	}

	/// <summary>Remote config changed: the items' discount labels come from "Discount&lt;sku&gt;".</summary>
	public void UpdateIapInfo()
	{
		RemoteConfigProxy remoteConfig = Facade.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
		foreach (IapItemVO item in ITEM_LIST)
			item.m_discountInfo = remoteConfig.GetRemoteText("Discount" + item.m_sku, item.m_discountInfo);
		SendNotification("10-10");
	}

	/// <summary>Delivers the store's paid but undelivered deals, then marks them processed.</summary>
	public void CheckUnfinishedOrder()
	{
		if (!IsIAPAvailable())
			return;
		PELTARO.IAPManager.instance.QueryUnprocessedPurchase((result, userId, deals) => DeliverDeals(result, deals));
	}

	/// <summary>Grants each new deal once (by transaction id) and marks them processed; false unless OK.</summary>
	public bool DeliverDeals(string result, List<PELTARO.IAPDeal> deals)
	{
		if (result != PELTARO.CISIAP.RESULT_OK)
			return false;
		ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
		List<string> delivered = new List<string>();
		foreach (PELTARO.IAPDeal deal in deals)
		{
			if (profileProxy.AddTransactionId(deal.TransactionID))
				ProcessPurchasedItem(deal.PayItem);
			delivered.Add(deal.TransactionID);
		}
		if (delivered.Count > 0)
		{
			PELTARO.IAPManager.instance.MakePurchaseProcessed(delivered, null);
			(Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
		}
		return true;
	}

	/// <summary>Grants a bought item: gems (type 0), its gift pack (type 1) or the discount's gems (type 2).</summary>
	public void ProcessPurchasedItem(string iapId)
	{
		IapItemVO item = GetItemBySku(iapId);
		if (item == null)
			return;
		ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
		if (item.m_type == 0)
		{
			profileProxy.PurchaseDone(item);
		}
		else if (item.m_type == 1)
		{
			GiftPackProxy giftPackProxy = Facade.RetrieveProxy("proxy_gift_pack") as GiftPackProxy;
			giftPackProxy.PurchasedGiftPack(iapId);
		}
		else
		{
			SendNotification("07-02", new RewardVO[] { new RewardVO(RewardVO.TYPE_GEM, item.m_paramInt, null) }, "Purchase");
			profileProxy.PROFILE_VO.m_purchaseGemCount += item.m_paramInt;
			SendNotification("10-19");
		}
		SendNotification("17-01", new EventsInfo("Purchase", iapId));
	}

	/// <summary>Buys the sku on Vivo; wechat is "True" for WeChat pay, "False" for Alipay.</summary>
	public void BuyVivoItem(string sku, string wechat)
	{
		SendNotification("15-01", null, sku);
	}
}
