using UnityEngine;

/// <summary>
/// The gift message box.
/// No code of the game opens this screen or sends it a notification, so it handles none.
/// </summary>
public class GiftMsgBoxMediator : BaseMediator
{
    public new const string NAME = "GiftMessageBoxUI";

    public GiftMsgBoxMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }
}
