using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "07-01": scans for a new illness.
/// </summary>
public class ScanNewSickCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        MapRegionProxy mapRegionProxy = Facade.RetrieveProxy("proxy_map_region") as MapRegionProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        if (!mapRegionProxy.IsNextScannableSickOpen() || mapRegionProxy.RESEARCH_PROGRESS < 1)
            return;
        // The next leaf (the illness found) costs its research points, opens the next region (shown at once) and
        // grants its rewards (its sickroom among them); the tutorial hears of the illness found ("13-06").
        LeafVO leaf = (Facade.RetrieveProxy("proxy_game_data") as GameDataProxy).LEAFS_DATA[mapRegionProxy.CUR_MAX_REGION];
        profileProxy.UpdateButter(-leaf.m_rpCount);
        LeaderboardProxy leaderboardProxy = Facade.RetrieveProxy("proxy_leaderboard") as LeaderboardProxy;
        int rank = leaderboardProxy.GetSickRank(leaderboardProxy.SICK_RANK_VAL_FOR_VIRTUAL);
        mapRegionProxy.UnlockArea(mapRegionProxy.CUR_MAX_REGION + 1);
        SendNotification(NotifysConst.ANNOUNCE_HTAR_NOTIFY_UPGRADE);
        // A higher band on the illness board is announced (LeaderboardMediator's marquee).
        if (leaderboardProxy.GetSickRank(leaderboardProxy.SICK_RANK_VAL_FOR_VIRTUAL) != rank)
            SendNotification(NotificationName.NOTIFY_RANK_REWARD);
        SendNotification("13-06");
        SendNotification("07-02", leaf.m_unlockRewards);
    }
}
