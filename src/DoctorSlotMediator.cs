using UnityEngine;

/// <summary>
/// The doctor slots. LIST_IDLE_DOCTORS is sent when the idle doctors change.
/// No code of the game opens this screen or sends it a notification, so it handles none.
/// </summary>
public class DoctorSlotMediator : BaseMediator
{
    public new const string NAME = "DoctorSlotUI";

    public const string LIST_IDLE_DOCTORS = "LIST_IDLE_DOCTORS";

    public DoctorSlotMediator(GameObject viewComponent) : base(NAME, viewComponent)
    {
        m_viewObject = viewComponent;
    }
}
