/// <summary>
/// HospitalProxy.MAP_MODE values named by their use.
/// </summary>
public class HospitalMapMode
{
    /// <summary>The whole hospital map (GameConst.MapMode.normal).</summary>
    public const int SINGLE_BUILDING = GameConst.MapMode.normal;
}
