/// <summary>
/// Values of GameFacade.SCREEN_ORIENTATION: 0 portrait, 1 and 2 landscape.
/// </summary>
public class SCREEN_ORIENTATION
{
    public const int PORTRAIT = 0;
}
