using System;
using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// Patient gifts: the collectible gifts, the drop groups and items they lead to, and the gifts
/// collected.
/// </summary>
public class PatientGiftProxy : Proxy
{
	public new const string NAME = "proxy_patient_gift";

	public List<CollectibleGiftVO> m_collectibleGiftList = new List<CollectibleGiftVO>();
	/// <summary>Patients cured since the list was last cleared.</summary>
	public List<Patient> m_curePatient;

	protected List<DroppedGroupVO> m_droppedGroups = new List<DroppedGroupVO>();
	protected List<DroppedItemVO> m_droppedItems = new List<DroppedItemVO>();

	public PatientGiftProxy() : base(NAME)
	{
	}

	public void SetData(List<CollectibleGiftVO> collectibleGifts, List<DroppedGroupVO> droppedGroups, List<DroppedItemVO> droppedItems)
	{
		m_collectibleGiftList = collectibleGifts;
		m_droppedGroups = droppedGroups;
		m_droppedItems = droppedItems;
	}

	public CollectibleGiftVO GetCollectibleGiftById(string id)
	{
		return m_collectibleGiftList.Find(x => x.m_id == id);
	}

	public DroppedItemVO GetDropItemById(string id)
	{
		return m_droppedItems.Find(x => x.m_id == id);
	}

	/// <summary>Adds one of the gift; isNew marks it for the new-gift flag.</summary>
	public void AddGift(string giftId, bool isNew)
	{
		throw new NotImplementedException();
	}

	public int GetGiftCount(string giftId)
	{
		throw new NotImplementedException();
	}

	public bool isNew()
	{
		throw new NotImplementedException();
	}

	/// <summary>Draws items from the drop group.</summary>
	public List<DroppedItemSetVO> GetRandomItem(string groupId)
	{
		throw new NotImplementedException();
	}

	public RewardVO GetFinalRandomReward(string groupId)
	{
		throw new NotImplementedException();
	}
}
