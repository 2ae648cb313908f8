using UnityEngine;

/// <summary>
/// The reward screen of a watched video ad.
/// No code of the game opens this screen or sends it a notification, so it handles none.
/// </summary>
public class AdRewardMediator : BaseMediator
{
    public new const string NAME = "mediator_ad_reward";

    public AdRewardMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }
}
