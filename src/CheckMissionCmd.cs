/*
 * Re-checks the current mainline mission when no popup is open. For the four NewMainMB1 missions
 * it looks for the first unfinished sub-mission. If that one was not the last one announced, it
 * schedules a delayed refresh and records it as the new last one. If it was, it refreshes at once.
 * When no sub-mission is unfinished, it sends the completion notifications. Any other mission only
 * refreshes the board.
 */
using System.Collections;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class CheckMissionCmd : SimpleCommand
{
	override public void Execute(INotification notification)
	{
		BridgeProxy bridge = Facade.RetrieveProxy("proxy_bridge") as BridgeProxy;
		// Returning here means triggers raised while a popup is open are dropped, not queued.
		if (bridge.HAS_POPUP_UI)
		{
			return;
		}

		MissionProxy mission = Facade.RetrieveProxy("proxy_mission") as MissionProxy;
		MissionBoardVO currentMission = mission.GetMissionById(mission.CUR_MAINLINE_MISSION);

		if (mission.CUR_MAINLINE_MISSION == "NewMainMB1-1" ||
            mission.CUR_MAINLINE_MISSION == "NewMainMB1-2" || 
            mission.CUR_MAINLINE_MISSION == "NewMainMB1-3" ||
            mission.CUR_MAINLINE_MISSION == "NewMainMB1-4")
		{
			bool result = true;
            for (int i = 0; i < currentMission.m_missions.Length; ++i)
            {
                if (!mission.IsSubMissionFinish(currentMission, i))
                {
                    // CUR_ONLY_MISSION is the mission id plus the index as text, e.g.
                    // "NewMainMB1-2" with index 0 gives "NewMainMB1-20".
                    if (mission.CUR_ONLY_MISSION != mission.CUR_MAINLINE_MISSION + i.ToString())
                    {
                        // Types "sp" and "jf" pass a zero delay in place of the default 2 seconds.
                        if (notification.Type == "sp" || notification.Type == "jf")
                        {
                            GameFacade.Instance.StartCoroutine(delaySend(currentMission, i, 0));
                        }
                        else
                        {
                            GameFacade.Instance.StartCoroutine(delaySend(currentMission, i));
                        }

                        mission.CUR_ONLY_MISSION = mission.CUR_MAINLINE_MISSION + i.ToString();
                        mission.m_lastMission = mission.CUR_MAINLINE_MISSION;
                        mission.m_lastSubMission = i;
                    }
                    else
                    {
                        // The sub-mission was already announced, so it is refreshed immediately
                        // without restarting the delayed coroutine.
                        SendNotification(NotifyConst.NOTIFY_MISSION_REFRESH, currentMission, i.ToString());
                        SendNotification(NotifyConst.NOTIFY_POPUP_MISSION_PRIORITY);
                    }
                    result = false;
                    break;
                }
            }

            // result stays true only when the loop found no unfinished sub-mission, which also
            // covers an empty m_missions array.
            if (result)
            {
                Debug.Log("mission complete");
                Debug.Log(mission.m_lastMission + " " + mission.m_lastSubMission);
                // mission complete
                SendNotification(NotifyConst.NOTIFY_MISSION_SUP_COMPLETE);
                SendNotification(NotifyConst.NOTIFY_POPUP_MISSION_PRIORITY);
                SendNotification(NotifyConst.NOTIFY_MISSION_REFRESH, null, "-2"); // 直接刷新主线任务
            }
		}
		else
		{
			SendNotification(NotifyConst.NOTIFY_MISSION_REFRESH_BOARD);
		}
	}

	/// <summary>
	/// Runs as a coroutine started on GameFacade.Instance, because this command cannot run one
	/// itself. After the wait it refreshes the given sub-mission, passing its index as the type,
	/// and shows the "sp" bubbles.
	/// </summary>
	IEnumerator delaySend(MissionBoardVO mission, int i, float time = 2.0f)
    {
        yield return new WaitForSeconds(time);

        SendNotification(NotifyConst.NOTIFY_MISSION_REFRESH, mission, i.ToString());
        SendNotification(NotifyConst.NOTIFY_BUBBLES_SHOW, null, "sp");
    }
}
