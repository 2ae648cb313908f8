/// <summary>
/// Screen orientations as GameFacade.SCREEN_ORIENTATION gives them (0 portrait, 1 and 2 landscape);
/// GameUtils.GetScreenOrientation reports upside-down portrait as 0 too.
/// </summary>
public enum eScreenOriginType
{
	Portrait_Up = 0,
	Landscape_Left = 1,
	Landscape_Right = 2,
	Portrait_Down = 3
}
