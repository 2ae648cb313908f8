using UnityEngine;

/// <summary>
/// The patient greeting screen.
/// No code of the game opens this screen or sends it a notification, so it handles none.
/// </summary>
public class HelloPatientMediator : BaseMediator
{
    public new const string NAME = "HelloPatientUI";

    public HelloPatientMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }
}
