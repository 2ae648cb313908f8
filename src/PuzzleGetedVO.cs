using System;

/// <summary>
/// Collected pieces of one puzzle, one bit per piece, and its claimed rewards.
/// </summary>
[Serializable]
public class PuzzleGetedVO
{
	public long m_piecesState;
	/// <summary>Which of the three rewards were claimed.</summary>
	public bool[] m_rewardGeted = new bool[3];
	/// <summary>The puzzle is put together; a piece came that the list has not shown yet.</summary>
	public bool m_done;
	public bool m_hasNew;
}
