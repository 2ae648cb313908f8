/// <summary>
/// Map layout constants.
/// </summary>
public class GameConstant
{
    /// <summary>The z-order band of one map node; it must exceed 20 (TileMap).</summary>
    public const int PerRegionZInterval = 50;
}
