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

	public List<IapItemVO> ITEM_LIST
	{
		get { throw new NotImplementedException(); }
	}

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
	}

	public IapItemVO GetItemBySku(string sku)
	{
		throw new NotImplementedException();
	}

	public bool IsIAPAvailable()
	{
		throw new NotImplementedException();
	}

	public void FetchItemPrice()
	{
		throw new NotImplementedException();
	}

	public void SetDefaultPrice()
	{
		throw new NotImplementedException();
	}

	public void UpdateIapInfo()
	{
		throw new NotImplementedException();
	}

	public void CheckUnfinishedOrder()
	{
		throw new NotImplementedException();
	}

	public void ProcessPurchasedItem(string iapId)
	{
		throw new NotImplementedException();
	}

	/// <summary>Buys the sku on Vivo; wechat is "True" for WeChat pay, "False" for Alipay.</summary>
	public void BuyVivoItem(string sku, string wechat)
	{
		throw new NotImplementedException();
	}
}
