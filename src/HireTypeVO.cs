/// <summary>
/// Job-fair recruit type: its name and icon, the doctor group file it draws from, its coin or gem
/// cost (m_hireMoneyType 0 is coins) and the weekday rule that unlocks it.
/// </summary>
public class HireTypeVO
{
	public string m_id;
	public LabelString m_displayName;
	public string m_icon;
	public string m_doctorGroup;
	public int m_hireMoneyType;
	public int m_hireCoinCost;
	public int m_hireGemCost;
	public GameEnums m_unlockFunction;
}
