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
	public double DISCOUNT_APPEAR_TIME
	{
		get { throw new NotImplementedException(); }
	}

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
	}

	public void InitDiscountInfo()
	{
		throw new NotImplementedException();
	}

	public void RefreshDiscountInfo(float elapsed)
	{
		if (CURRENT_DISCOUNT_ITEM == null)
			return;
		throw new NotImplementedException();
	}

	public bool HasDiscountItem()
	{
		return CURRENT_DISCOUNT_ITEM != null;
	}
}
