/// <summary>Medical troubles (equipment breakdowns).</summary>
public class TroubleHandler
{
	/// <summary>The hit points a trouble can have.</summary>
	public enum TroubleBlood
	{
		HP_NUM_1_0 = 1000,
		HP_NUM_1_5 = 1500,
		HP_NUM_2_0 = 2000
	}
}
