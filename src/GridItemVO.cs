/// <summary>
/// A decorated map cell: its grid position, the prefab name and, in a pending build, the previous
/// one (restored on cancel). Saved in BuildVO.m_item.
/// </summary>
public class GridItemVO
{
	public int x;
	public int y;
	public string name;
	public string prename;

	public GridItemVO()
	{
	}

	public GridItemVO(int x, int y, string name, string prename)
	{
		this.x = x;
		this.y = y;
		this.name = name;
		this.prename = prename;
	}
}
