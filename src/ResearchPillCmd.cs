using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "05-08" (body: CollectibleGiftVO[4], the research slots), from PillBoxMediator: uses up the four
/// ingredients, makes the pill they give (PillProxy.GetFinalPill) in a count from its table range,
/// starts the research cooldown and shows the result ("05-09", type: the count).
/// </summary>
public class ResearchPillCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        PillProxy pillProxy = Facade.RetrieveProxy("proxy_pill") as PillProxy;
        ProfileProxy profileProxy = Facade.RetrieveProxy("proxy_profile") as ProfileProxy;
        List<CollectibleGiftVO> gifts = new List<CollectibleGiftVO>(notification.Body as CollectibleGiftVO[]);
        UseGifts(Facade, gifts);
        PillVO pill = pillProxy.GetFinalPill(gifts);
        int count = UnityEngine.Random.Range(pill.m_minCount, pill.m_maxCount + 1);
        pillProxy.AddPillCount(pill, count);
        pillProxy.SetResearchTime(profileProxy.PROFILE_VO.m_time);
        (Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
        SendNotification("05-09", pill, count.ToString());
    }

    /// <summary>Takes one of each listed gift from the gifts held ("Gift_&lt;id&gt;" in the temp data).</summary>
    public static void UseGifts(IFacade facade, List<CollectibleGiftVO> gifts)
    {
        PatientGiftProxy giftProxy = facade.RetrieveProxy(PatientGiftProxy.NAME) as PatientGiftProxy;
        TempDataProxy tmp = facade.RetrieveProxy("proxy_temp_data") as TempDataProxy;
        foreach (CollectibleGiftVO gift in gifts)
        {
            tmp.SaveTmpData("Gift_" + gift.m_id, Math.Max(0, giftProxy.GetGiftCount(gift.m_id) - 1).ToString());
        }
    }
}
