/// <summary>
/// Values are explicit and Fetched comes after Locked numerically, so value order is not status
/// order.
/// </summary>
public enum eAdWatchStatus // ads watch status
{
	Fetch	= 0,
	Cooldown= 1,
	Playable= 2,
	Locked	= 3,
	Fetched	= 4,
}
