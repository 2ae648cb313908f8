using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// Gift packs from the table and their purchase states.
/// </summary>
public class GiftPackProxy : Proxy
{
	public new const string NAME = "proxy_gift_pack";

	protected List<GiftpackVO> m_giftPacks = new List<GiftpackVO>();

	public GiftPackProxy() : base(NAME)
	{
	}

	public void SetGiftPackData(List<GiftpackVO> giftPacks)
	{
		m_giftPacks = giftPacks;
	}

	/// <summary>The save this proxy restores from and writes into.</summary>
	protected AllSaveData m_allSaveData;

	public void LoadSaveData(AllSaveData saveData)
	{
		m_allSaveData = saveData;
	}

	public GiftpackVO GetGiftPackById(string id)
	{
		return m_giftPacks.Find(x => x.m_id == id);
	}

	public int GetGiftPackStatus(string id)
	{
		throw new NotImplementedException();
	}

	public int GetGiftPackExtraStatus(string id)
	{
		throw new NotImplementedException();
	}

	public bool HasUnclaimedGiftPack()
	{
		throw new NotImplementedException();
	}

	public bool SHOW_GIFT_PACK_BUTTON
	{
		get { throw new NotImplementedException(); }
	}

	public void RefreshGiftPack()
	{
		throw new NotImplementedException();
	}

	public void RefreshGiftPackData()
	{
		throw new NotImplementedException();
	}
}
