using UnityEngine;

/// <summary>
/// The gift box screen.
/// No code of the game opens this screen or sends it a notification, so it handles none.
/// </summary>
public class GiftBoxMediator : BaseMediator
{
    public new const string NAME = "GiftBoxUI";

    public GiftBoxMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }
}
