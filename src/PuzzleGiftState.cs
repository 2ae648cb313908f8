/// <summary>
/// State of a city puzzle gift.
/// </summary>
public enum PuzzleGiftState
{
    Empty,
    CanGet,
    Geted,
    Opened
}
