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

	public List<GiftpackVO> GIFT_PACKS
	{
		get { return m_giftPacks; }
	}

	public GiftpackVO GetGiftPackById(string id)
	{
		return m_giftPacks.Find(x => x.m_id == id);
	}

	/// <summary>0 locked, 1 on sale, 2 bought and waiting to be claimed, 3 claimed (4, 5: timed and ticket packs).
	/// A pack not yet in the save is on sale when its IAP item is in the shop.</summary>
	public int GetGiftPackStatus(string id)
	{
		string saved = m_allSaveData.m_giftPackStatus.Find(x => x.StartsWith(id + "="));
		if (saved != null)
			return int.Parse(saved.Substring(id.Length + 1));
		GiftpackVO pack = GetGiftPackById(id);
		IAPProxy iapProxy = Facade.RetrieveProxy(IAPProxy.NAME) as IAPProxy;
		return pack != null && pack.m_enable && iapProxy.GetItemBySku(pack.m_idIAP) != null ? 1 : 0;
	}

	public void SetGiftPackStatus(string id, int status)
	{
		m_allSaveData.m_giftPackStatus.RemoveAll(x => x.StartsWith(id + "="));
		m_allSaveData.m_giftPackStatus.Add(id + "=" + status);
	}

	/// <summary>The days left on a timed pack; none of the table's packs is timed.</summary>
	public int GetGiftPackExtraStatus(string id)
	{
		return 0;
	}

	public bool HasUnclaimedGiftPack()
	{
		return m_giftPacks.Exists(x => GetGiftPackStatus(x.m_id) == 2);
	}

	public bool SHOW_GIFT_PACK_BUTTON
	{
		get { return m_giftPacks.Exists(x => GetGiftPackStatus(x.m_id) == 1); }
	}

	/// <summary>A paid sku makes its packs claimable.</summary>
	public void PurchasedGiftPack(string sku)
	{
		foreach (GiftpackVO pack in m_giftPacks.FindAll(x => x.m_idIAP == sku))
			SetGiftPackStatus(pack.m_id, 2);
		RefreshGiftPack();
	}

	/// <summary>Tells the shop and the HUD that pack states may have changed.</summary>
	public void RefreshGiftPack()
	{
		SendNotification("10-18");
	}

	/// <summary>Remote config switches packs on and off by their m_remoteSwitch key.</summary>
	public void RefreshGiftPackData()
	{
		RemoteConfigProxy remoteConfig = Facade.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;
		foreach (GiftpackVO pack in m_giftPacks)
		{
			if (!string.IsNullOrEmpty(pack.m_remoteSwitch))
				pack.m_enable = remoteConfig.IsEnable(pack.m_remoteSwitch, pack.m_enable);
		}
		RefreshGiftPack();
	}
}
