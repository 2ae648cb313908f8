/*
 * Registers the drug shop map item with the hospital mediator when it is created, and shows its
 * top label only once the pill research cooldown has passed. Clicking the item sends a
 * notification.
 */
using UnityEngine;

public class DragShop : StaticMapItemGroup
{
    public override void onSMICreate()
    {
        HospitalMediator hostpitalMDT = GameFacade.Instance.RetrieveMediator("mediator_hospital") as HospitalMediator;
        hostpitalMDT.RegistDragShop(this);

        RefreshTopLabel();
    }

    public override void onSMIDestroy()
    {
    }

    public override void onClick()
    {
        GameFacade.Instance.SendNotification("05-06");
    }

    public GameObject m_topLabel;
    public void RefreshTopLabel()
    {
        PillProxy pillPrx = GameFacade.Instance.RetrieveProxy("proxy_pill") as PillProxy;
        ProfileProxy profilePRX = GameFacade.Instance.RetrieveProxy("proxy_profile") as ProfileProxy;
        RemoteConfigProxy remoteCfg = GameFacade.Instance.RetrieveProxy("proxy_remote_config") as RemoteConfigProxy;

        // Time since the last research. For example, with the fallback cooldown of 3600 * 2 =
        // 7200, a research at time 1000 leaves the label hidden until time 8200.
        double timePass = profilePRX.PROFILE_VO.m_time - pillPrx.GetResearchTime();
        int cooldown = remoteCfg.GetNumParam1ToInt("PillColldown", 3600 * 2);
        m_topLabel.gameObject.SetActive(timePass >= cooldown);
    }
}
