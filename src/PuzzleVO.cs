/// <summary>
/// City puzzle: name, "atlas:sprite" image, piece count and the rewards at the reward piece
/// counts.
/// </summary>
public class PuzzleVO
{
	public int m_index;
	public LabelString m_puzzleName;
	public string m_puzzleImage;
	public int m_numPiece;
	public int m_rewardPiece1;
	public int m_rewardPiece2;
	public RewardVO[] m_puzzleReward1;
	public RewardVO[] m_puzzleReward2;
	public RewardVO[] m_puzzleReward3;
}
