using UnityEngine;

/// <summary>
/// The gacha. UPDATE_STUB_TICKET (body: count) is sent when ticket stubs are gained.
/// No code of the game opens this screen or sends it a notification, so it handles none.
/// </summary>
public class GachaMediator : BaseMediator
{
    public new const string NAME = "GachaUI";

    public const string UPDATE_STUB_TICKET = "UPDATE_STUB_TICKET";

    public GachaMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }
}
