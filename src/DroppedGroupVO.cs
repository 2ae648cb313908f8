/// <summary>
/// Drop-table record: fixed item sets plus five item-set groups, each with its own weight and drop
/// count, and an overall maximum drop count.
/// </summary>
public class DroppedGroupVO
{
	public string m_id;

	public DroppedItemSetVO[] m_fixedItems;

	public DroppedItemSetVO[] m_group1Items;

	public int m_group1Weight;

	public int m_group1DropCount;

	public DroppedItemSetVO[] m_group2Items;

	public int m_group2Weight;

	public int m_group2DropCount;

	public DroppedItemSetVO[] m_group3Items;

	public int m_group3Weight;

	public int m_group3DropCount;

	public DroppedItemSetVO[] m_group4Items;

	public int m_group4Weight;

	public int m_group4DropCount;

	public DroppedItemSetVO[] m_group5Items;

	public int m_group5Weight;

	public int m_group5DropCount;

	public int m_maxDropCount;
}
