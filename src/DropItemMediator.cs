/*
 * Spawns pickups on the hospital tile map in response to four notifications, and credits the
 * player when one is collected. Each handler first converts the DropInfo grid cell into map
 * coordinates in m_destX and m_destY. The spawn methods then read those fields as their start
 * point, so that conversion must run before the drop call. Every spawned DropItem gets
 * collectDropItem as its collect callback. That method updates the profile for types 0 and 1,
 * writes the item's type, count and sprite into the bridge proxy, and sends notifications carrying
 * the item's screen position.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class DropItemMediator : BaseMediator
{
	/// <summary>
	/// Shared between HandleNotification and the spawn methods: each notification overwrites it,
	/// and the next spawn reads it.
	/// </summary>
	protected float m_destX;

	protected float m_destY;

	public DropItemMediator()
		: base("mediator_drop_item")
	{
	}

	public override IList<string> ListNotificationInterests()
	{
		return new List<string>
		{
			"06-10",
			"06-12",
			"06-18",
			"06-27"
		};
	}

	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
		case "06-10":
		{
			DropInfo dropInfo = notification.Body as DropInfo;
			m_pxHospital.TILE_MAP.GridToCoordinate(dropInfo._gridX, dropInfo._gridY, out m_destX, out m_destY);
			dropCoinAndRP(dropInfo);
			break;
		}
		case "06-12":
			// Story node drops here, and gift drops under 06-27, are skipped until the bridge
			// reports the hospital as created; coin drops and tap effects have no such check.
			if (m_pxBridge.HOSPITAL_CREATE_DONE)
			{
				DropInfo dropInfo = notification.Body as DropInfo;
				m_pxHospital.TILE_MAP.GridToCoordinate(dropInfo._gridX, dropInfo._gridY, out m_destX, out m_destY);
				// The notification's Type string carries the story node id (and the gift id under
				// 06-27), while the body only supplies the grid cell.
				dropStoryNode(notification.Type);
			}
			break;
		case "06-18":
		{
			DropInfo dropInfo = notification.Body as DropInfo;
			m_pxHospital.TILE_MAP.GridToCoordinate(dropInfo._gridX, dropInfo._gridY, out m_destX, out m_destY);
			showTapEffect();
			break;
		}
		case "06-27":
			if (m_pxBridge.HOSPITAL_CREATE_DONE)
			{
				DropInfo dropInfo = notification.Body as DropInfo;
				m_pxHospital.TILE_MAP.GridToCoordinate(dropInfo._gridX, dropInfo._gridY, out m_destX, out m_destY);
				dropPatientGift(notification.Type);
			}
			break;
		}
	}

	public override void OnRegister()
	{
		initProxy("proxy_hospital", "proxy_profile", "proxy_timeline", "proxy_patient_gift");
	}

	protected void showTapEffect()
	{
		GameObject gameObject = ObjectPool.SharedInstance.CreateGO("Prefabs/Effect/TapEffect", "Hospital");
		gameObject.transform.parent = m_pxHospital.TILE_MAP.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = new Vector3(m_destX, m_destY, 0f);
	}

	protected void dropCoinAndRP(DropInfo dropInfo)
	{
		// Nothing spawns unless at least one amount is positive: coin 0 and butter -5 drops
		// nothing, while coin 3 and butter 0 drops only the coin.
		if ((double)dropInfo._coin <= 0.0 && (double)dropInfo._butter <= 0.0)
		{
			return;
		}
		Vector3 destOffset = Vector3.zero;
		// One sign for both pickups. The RP range below is negated, so the RP lands on the
		// opposite side of the coin. For example, with side = -1 the coin goes to about x
		// -150..-250 and the RP to about x +150..+250.
		float side = ((Random.value > 0.5f) ? 1f : (-1f));
		if ((double)dropInfo._coin > 0.0)
		{
			GameObject coinObject = ObjectPool.SharedInstance.CreateGO("Prefabs/DropItem/DropedCoin", "Hospital");
			coinObject.transform.parent = m_pxHospital.TILE_MAP.transform;
			coinObject.transform.localScale = Vector3.one;
			coinObject.transform.localPosition = new Vector3(m_destX, m_destY, 0f);
			DropItem coinItem = coinObject.GetComponent<DropItem>();
			// collectDropItem later reads m_realVal to credit the profile and to build the pop
			// text.
			coinItem.m_realVal = dropInfo._coin;
			coinItem.COLLECT_CALLBACK = collectDropItem;
			destOffset.x = (float)Random.Range(150, 250) * side;
			destOffset.y = Random.Range(50, -250);
			coinItem.StartDrop(destOffset);
			// Only the coin plays a sound when it spawns; the RP drop is silent.
			AudioMgr.SharedInstance.PlayButtonGetCoinSE();
		}
		if ((double)dropInfo._butter > 0.0)
		{
			GameObject rpObject = ObjectPool.SharedInstance.CreateGO("Prefabs/DropItem/DropedRP", "Hospital");
			rpObject.transform.parent = m_pxHospital.TILE_MAP.transform;
			rpObject.transform.localScale = Vector3.one;
			rpObject.transform.localPosition = new Vector3(m_destX, m_destY, 0f);
			DropItem rpItem = rpObject.GetComponent<DropItem>();
			rpItem.m_realVal = dropInfo._butter;
			rpItem.COLLECT_CALLBACK = collectDropItem;
			destOffset.x = (float)Random.Range(-150, -250) * side;
			destOffset.y = Random.Range(50, -250);
			rpItem.StartDrop(destOffset);
		}
	}

	protected void dropStoryNode(string id)
	{
		StoryNodeVO storyNodeById = m_pxTimeline.GetStoryNodeById(id);
		GameObject gameObject = ObjectPool.SharedInstance.CreateGO("Prefabs/DropItem/DropedStoryNode", "Hospital");
		gameObject.transform.parent = m_pxHospital.TILE_MAP.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = new Vector3(m_destX, m_destY, 0f);
		DropItem component = gameObject.GetComponent<DropItem>();
		// Unlike coin and RP drops, the story node carries a display string rather than a numeric
		// amount.
		component.m_strVal = (string)storyNodeById.m_displayName;
		component.SetSprite(ImageList.Instance.GetImage(storyNodeById.GetIconName()), storyNodeById.GetIconName());
		component.COLLECT_CALLBACK = collectDropItem;
		// Story nodes get a smaller random offset than coins: up to 130 across and 70 up or down.
		component.StartDrop(new Vector3(Random.Range(-130f, 130f), Random.Range(-70f, 70f), 0f));
	}

	protected void dropPatientGift(string id)
	{
		CollectibleGiftVO collectibleGiftById = m_pxPatientGift.GetCollectibleGiftById(id);
		GameObject gameObject = ObjectPool.SharedInstance.CreateGO("Prefabs/DropItem/DropedPatientGift", "Hospital");
		gameObject.transform.parent = m_pxHospital.TILE_MAP.transform;
		gameObject.GetComponent<UISprite>().MakePixelPerfect();
		// Set after MakePixelPerfect, so the gift ends up at twice the size that call gives it,
		// while other drops keep Vector3.one.
		gameObject.transform.localScale = new Vector3(2f, 2f, 2f);
		gameObject.transform.localPosition = new Vector3(m_destX, m_destY, 0f);
		DropItem component = gameObject.GetComponent<DropItem>();
		UISprite sprite = gameObject.GetComponent<UISprite>();
		// collectDropItem forwards m_spriteName to the bridge for non-currency types.
		component.m_spriteName = collectibleGiftById.m_icon;
		sprite.spriteName = collectibleGiftById.m_icon;
		// Collected, the gift is opened: a prize draw from its drop group (LotteryMediator).
		component.COLLECT_CALLBACK = delegate (int type, DropItem item) { collectDropItem(type, item); SendNotification("11-112", null, collectibleGiftById.m_droppedGroupId); };
		component.StartDrop(new Vector3(Random.Range(-200f, 200f), Random.Range(-50f, 50f), 0f));
	}

	protected void collectDropItem(int type, DropItem item)
	{
		Color c = new Color(0.486f, 1f, 0.325f);
		// Type 0 credits coin and type 1 credits butter. Each reports a mission trigger whose
		// amount is truncated to int, so 12.7 reports 12.
		switch (type)
		{
		case 0:
			c = new Color(0.996f, 0.757f, 0.004f);
			m_pxProfile.UpdateCoin(item.m_realVal);
			SendNotification("22-01", new MissionTriggerVO(MissionTriggerVO.TRIGGER_COIN, (int)item.m_realVal));
			break;
		case 1:
			c = new Color(0f, 0.918f, 0.024f);
			m_pxProfile.UpdateButter(item.m_realVal);
			SendNotification("22-01", new MissionTriggerVO(MissionTriggerVO.TRIGGER_BUTTER, (int)item.m_realVal));
			break;
		}
		// Read before DestroySelf, while the item's transform is still in place; both
		// notifications below use this position.
		Vector3 screenPos = m_pxHospital.MAP_CAMERA.WorldToScreenPoint(item.transform.position);
		item.DestroySelf();
		switch (type)
		{
		case 0:
		case 1:
			// The bridge fields are filled before 12-02 is sent, so the handlers of that
			// notification can read the type, count and sprite from the bridge.
			m_pxBridge.DROP_ITEM_TYPE = type;
			m_pxBridge.DROP_ITEM_FLOAT_COUNT = item.m_realVal;
			m_pxBridge.DROP_ITEM_SPRITE_NAME = null;
			SendNotification("12-02", screenPos);
			// The label floors the amount, so 12.7 shows "+12"; it fades over 1 second.
			SendNotification("12-03", new PopText(screenPos, "+" + Mathf.FloorToInt(item.m_realVal), c, 1f));
			break;
		case 2:
		case 3:
			m_pxBridge.DROP_ITEM_TYPE = type;
			m_pxBridge.DROP_ITEM_SPRITE_NAME = item.m_spriteName;
			// Types 2 and 3 count as one item each and show no pop text; any other type sends
			// nothing.
			m_pxBridge.DROP_ITEM_FLOAT_COUNT = 1f;
			SendNotification("12-02", screenPos);
			break;
		}
	}
}
