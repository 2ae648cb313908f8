using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// "05-10" (body: PillVO), from PillBoxMediator's make button: uses up the ingredients of the
/// pill's saved formula and makes the pill in a count from its table range; the result shows
/// through "05-16" (type: the count).
/// </summary>
public class MakePillCmd : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        PillProxy pillProxy = Facade.RetrieveProxy("proxy_pill") as PillProxy;
        PatientGiftProxy giftProxy = Facade.RetrieveProxy(PatientGiftProxy.NAME) as PatientGiftProxy;
        PillVO pill = notification.Body as PillVO;
        string[] formula = pillProxy.GetPillFormula(pill.m_id);
        if (formula == null)
        {
            return;
        }
        List<CollectibleGiftVO> gifts = new List<CollectibleGiftVO>();
        foreach (string id in formula)
        {
            gifts.Add(giftProxy.GetCollectibleGiftById(id));
        }
        ResearchPillCmd.UseGifts(Facade, gifts);
        int count = UnityEngine.Random.Range(pill.m_minCount, pill.m_maxCount + 1);
        pillProxy.AddPillCount(pill, count);
        (Facade.RetrieveProxy("proxy_save_data") as SaveDataProxy).Save();
        SendNotification("05-16", pill, count.ToString());
    }
}
