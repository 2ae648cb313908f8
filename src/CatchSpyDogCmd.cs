/*
 * Resolves a catch of the spy dog. It plays the sound and map effect, restarts the dog, reports
 * mission trigger 10, then grants either coins or a story node. About 30% of catches try a
 * weighted pick from the timeline's droppable story nodes. Other catches drop coins, as does a try
 * that finds no droppable nodes.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class CatchSpyDogCmd : SimpleCommand
{
	override public void Execute(INotification notification)
	{
		SpyProxy spy = Facade.RetrieveProxy("proxy_spy") as SpyProxy;
		SickroomProxy sickroom = Facade.RetrieveProxy("proxy_sickroom") as SickroomProxy;
		TimelineProxy timeline = Facade.RetrieveProxy("proxy_timeline") as TimelineProxy;

		DropInfo info = notification.Body as DropInfo;
		AudioMgr.SharedInstance.PlayButtonKillSpySE();

		SendNotification(NotifyConst.NOTIFY_EFFECT_OPEN, new WaittingArea(info._gridX, info._gridY), "Prefabs/Effect/MapShow");
		spy.RestartSpyDog(false);

		SendNotification(NotifyConst.NOTIFY_CHECK_MISSION, new MissionTriggerVO(10, 1)); // 抓小偷

		bool dropStoryNode = true;
		List<int> weights = null;
		List<StoryNodeVO> dropableNode = null;
		// Random.value lies in [0,1], so this branch runs on roughly 30% of catches.
		if (UnityEngine.Random.value <= 0.3f)
		{
			dropStoryNode = false;
			dropableNode = timeline.CURRENT_DROPABLE_STORY_NODE;
			weights = new List<int>();
			for (int i = 0; i < dropableNode.Count; ++i)
			{
				weights.Add(dropableNode[i].m_weight);
			}
		}

		// dropableNode is only non-null when the 30% branch ran, and the short-circuit on
		// dropStoryNode keeps Count from being read otherwise.
		if (dropStoryNode || dropableNode.Count <= 0)
		{
			// The integer Random.Range excludes its maximum: with 3 unlocked sickrooms the drop is
			// 1 to 299 coins.
			info._coin = Random.Range(1, 100 * sickroom.UNLOCKED_SICKROOMS.Count);
			SendNotification(NotifyConst.NOTIFY_DROP_COIN, info);
		}
		else
		{
			// weights was filled in the same order as dropableNode, so the weighted index maps
			// straight back to a node.
			string storyNodeId = dropableNode[GameUtils.GetRandomIndexByWeights(weights)].m_id;
			timeline.UnlockStoryNode(storyNodeId);
			SendNotification(NotifyConst.NOTIFY_SHOW_NEW_STORY_NODE, info, storyNodeId);
			SendNotification(NotifyConst.NOTIFY_CHECK_MISSION, new MissionTriggerVO(11, storyNodeId)); // 抓穿帮镜头

			SendNotification(NotifyConst.NOTIFY_REMOTE_EVENT, new EventsInfo("UnlockStoryNode", storyNodeId));
		}


	}
}
