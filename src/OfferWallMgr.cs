using System;

/// <summary>
/// The offer wall (free gems for trying other apps). No offer-wall provider exists on this
/// platform, so the wall is never available and grants nothing.
/// </summary>
public class OfferWallMgr
{
	private static OfferWallMgr s_instance;

	/// <summary>Called with the number of gems the wall grants.</summary>
	public Action<int> FETCH_CAN_CALLBACK;

	public static OfferWallMgr Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new OfferWallMgr();
			}
			return s_instance;
		}
	}

	public bool IS_WALL_AVAILABLE
	{
		get { return false; }
	}

	public void ShowOfferWall()
	{
	}
}
