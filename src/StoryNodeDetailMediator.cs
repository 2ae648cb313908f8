/*
 * Shows a story node's detail view when "11-74" arrives, with the node id in its Type; the node
 * prefab is taken from the object pool and handed back on return. The QR button sets m_inGenQr and
 * requests network time. The matching "01-23" reply then either hides the view and passes the time
 * and node id on with "18-05", or shows an error box.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using System;

public class StoryNodeDetailMediator : BaseMediator
{
	protected string m_storyNodeId;
	protected StoryNodeItemDetail m_nodeItem;
	/// <summary>
	/// True only between a QR button press and the next "01-23" reply, so replies that this view
	/// did not start are ignored.
	/// </summary>
	protected bool m_inGenQr;
	protected DateTime m_netTime;

	public StoryNodeDetailMediator(GameObject viewComponent) : base("StoryNodeDetailUI", viewComponent)
	{
		m_viewObject = viewComponent;
	}

	public override IList<string> ListNotificationInterests()
	{
		return new List<string>
		{
			"11-74",
			"11-41",
			"01-23",
			"01-08",
		};
	}

	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
			case "11-74":
				showUI(true, true);
				m_ui.GetWidget("Bg").SetTriggerCallback(delegate {
					onReturn(false);
				});
				m_ui.GetWidget("btnShowQR").SetButtonCallback(onShowStoryNodeQRCode);
				m_storyNodeId = notification.Type;
				showStoryNode(m_pxTimeline.GetStoryNodeById(m_storyNodeId));
				if (!GameDefines.CAN_USE_QRCODE)
				{
					// Sets both the label text and its localization key, so a later language
					// refresh keeps the replacement text.
					m_ui.GetWidget<Transform>("btnShowQR").Find("Label").GetComponent<UILabel>().text = Localization.Get("hxf_005", "碎片码"); //碎片码
					m_ui.GetWidget<Transform>("btnShowQR").Find("Label").GetComponent<UILocalize>().key = "hxf_005"; //碎片码
				}
				break;
			case "11-41":
				if(m_isHide)
				{
					resumeUI();
				}
				break;
			case "01-23":
				if(m_isShow)
				{
					SendNotification("11-45");
					bool success = notification.Type == "true";
					m_netTime = (DateTime)notification.Body;
					if (m_inGenQr)
					{
						// Cleared before branching so that only one reply is handled per button
						// press.
						m_inGenQr = false;
						if (success)
						{
							hideUI();
							SendNotification("18-05", m_netTime, m_storyNodeId);
						}
						else
						{
							SendNotification("11-17", new MsgBoxInfo(Localization.Get("text_225"), Localization.Get("text_645"), null));
						}
					}
				}
				break;
			case "01-08":
				// Back is ignored while another view has hidden this one.
				if(m_isShow && !m_isHide)
				{
					onReturn(true);
				}
				break;
		}
	}

	public override void OnRegister()
	{
		initUI(false, true);
		initProxy("proxy_timeline");

		m_nodeItem = null;
		m_inGenQr = false;
	}

	protected void onReturn(bool playSoundEffect = true)
	{
		// The null check keeps a second return from handing the same pooled object back twice.
		if(m_nodeItem != null)
		{
			ObjectPool.SharedInstance.DestroyGO(m_nodeItem.gameObject, "");
			m_nodeItem = null;
		}
		returnUI("11-75", playSoundEffect);
	}

	protected void showStoryNode(StoryNodeVO snv)
	{
		m_ui.GetWidget("txtNodeName").SetValue((string)snv.m_displayName);
		GameObject nodePrefab = ObjectPool.SharedInstance.CreateGO("Prefabs/UI/StoryNode/" + snv.GetPrefabName(), "GameUI");
		nodePrefab.transform.parent = m_viewObject.transform;
		nodePrefab.transform.localScale = Vector3.one;
		nodePrefab.transform.localPosition = Vector3.zero;
		m_nodeItem = nodePrefab.GetComponent<StoryNodeItemDetail>();
		m_nodeItem.SetStoryNode(snv);
	}

	protected void onShowStoryNodeQRCode()
	{
		if (!m_isHide)
		{
			m_inGenQr = true;
			SendNotification("11-44");
			SendNotification("01-22");
		}
	}
}
