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
		// Counts are kept in the saved temp data as "Gift_<id>"; "GiftNew" holds the new-gift flag.
		TempDataProxy tmp = Facade.RetrieveProxy("proxy_temp_data") as TempDataProxy;
		tmp.SaveTmpData("Gift_" + giftId, (GetGiftCount(giftId) + 1).ToString());
		if (isNew) tmp.SaveTmpData("GiftNew", "1");
	}

	public int GetGiftCount(string giftId)
	{
		string count = (Facade.RetrieveProxy("proxy_temp_data") as TempDataProxy).GetTmpData("Gift_" + giftId);
		return string.IsNullOrEmpty(count) ? 0 : int.Parse(count);
	}

	public bool isNew()
	{
		return (Facade.RetrieveProxy("proxy_temp_data") as TempDataProxy).GetTmpData("GiftNew") == "1";
	}

	/// <summary>Draws items from the drop group: its fixed items, then from each weighted group
	/// (weight in 100) its drop count of random items, at most m_maxDropCount in all.</summary>
	public List<DroppedItemSetVO> GetRandomItem(string groupId)
	{
		DroppedGroupVO group = m_droppedGroups.Find(x => x.m_id == groupId);
		List<DroppedItemSetVO> items = new List<DroppedItemSetVO>();
		if (group.m_fixedItems != null) items.AddRange(group.m_fixedItems);
		DroppedItemSetVO[][] sets = { group.m_group1Items, group.m_group2Items, group.m_group3Items, group.m_group4Items, group.m_group5Items };
		int[] weights = { group.m_group1Weight, group.m_group2Weight, group.m_group3Weight, group.m_group4Weight, group.m_group5Weight };
		int[] counts = { group.m_group1DropCount, group.m_group2DropCount, group.m_group3DropCount, group.m_group4DropCount, group.m_group5DropCount };
		for (int i = 0; i < sets.Length; i++)
		{
			if (sets[i] == null || sets[i].Length == 0 || UnityEngine.Random.Range(0, 100) >= weights[i]) continue;
			for (int n = 0; n < counts[i]; n++)
				items.Add(sets[i][UnityEngine.Random.Range(0, sets[i].Length)]);
		}
		if (group.m_maxDropCount > 0 && items.Count > group.m_maxDropCount)
			items.RemoveRange(group.m_maxDropCount, items.Count - group.m_maxDropCount);
		return items;
	}

	/// <summary>The reward of the item drawn from the group (a gift box holds one; the groups draw one), as its
	/// drop item gives it; null when none is drawn.</summary>
	public RewardVO GetFinalRandomReward(string groupId)
	{
		List<DroppedItemSetVO> items = GetRandomItem(groupId);
		if (items.Count == 0) return null;
		RewardVO reward = GetDropItemById(items[0].m_droppedItemId).m_reward;
		return new RewardVO(reward.m_rewardType, reward.m_count, reward.m_target == null ? null : reward.m_target.GetOriginalString());
	}
}
