/// <summary>HospitalProxy.MAP_MODE values by context.</summary>
public static class MapContext
{
	/// <summary>The quick view of one sickroom, outside the whole-map game view.</summary>
	public const int QUICK = HospitalProxy.GLOB_MODE.MODE2;
}
