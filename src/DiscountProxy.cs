using System;
using PureMVC.Patterns;

/// <summary>
/// The limited-time discount offer.
/// </summary>
public class DiscountProxy : Proxy
{
	public new const string NAME = "proxy_discount";

	public DiscountProxy() : base(NAME)
	{
	}

	/// <summary>Set when a new offer appears; the discount screen clears it once shown.</summary>
	public bool IS_NEW_INFO { get; set; }

	/// <summary>The offer on now; null until InitDiscountInfo offers one.</summary>
	public DiscountVO CURRENT_DISCOUNT_ITEM { get; protected set; }

	/// <summary>Profile time at which the current offer appeared.</summary>
	public double DISCOUNT_APPEAR_TIME { get; protected set; }

	/// <summary>An offer lasts an hour of profile time (the discount screen counts 3600 s down).</summary>
	public const int DISCOUNT_DURATION = 3600;

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
	}

	/// <summary>With no offer on, the shop's time-limited item (IAP type 2) is offered from now.</summary>
	public void InitDiscountInfo()
	{
		if (CURRENT_DISCOUNT_ITEM != null)
			return;
		IapItemVO item = (Facade.RetrieveProxy("proxy_iap") as IAPProxy).ITEM_LIST.Find(x => x.m_type == 2);
		if (item == null)
			return;
		CURRENT_DISCOUNT_ITEM = new DiscountVO(item.m_discountID, item.m_paramInt, item.m_sku);
		DISCOUNT_APPEAR_TIME = (Facade.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO.m_time;
		IS_NEW_INFO = true;
		SendNotification("10-19");
	}

	/// <summary>Ends the offer once its hour is over; "10-19" tells the screens.</summary>
	public void RefreshDiscountInfo(float elapsed)
	{
		if (CURRENT_DISCOUNT_ITEM == null)
			return;
		if ((Facade.RetrieveProxy("proxy_profile") as ProfileProxy).PROFILE_VO.m_time - DISCOUNT_APPEAR_TIME < DISCOUNT_DURATION)
			return;
		CURRENT_DISCOUNT_ITEM = null;
		SendNotification("10-19");
	}

	public bool HasDiscountItem()
	{
		return CURRENT_DISCOUNT_ITEM != null;
	}
}
