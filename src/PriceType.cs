/// <summary>
/// Price units (Price._unit): 0 coins, 1 gems, 2 butter.
/// </summary>
public class PriceType
{
    public const int DIAMOND = 1;
    public const int BUTTER = 2;
}
