/// <summary>
/// Doctor tendency (speciality). The arrays are indexed by rarity; m_avatars are the faces it can
/// wear and m_textIntroduce the introductions to pick from.
/// </summary>
public class TendencyVO
{
	public string m_id;
	public int[] m_basePrice;
	public int[] m_popularityMaturity;
	public int[] m_popularitySlationary;
	public int[] m_intellectMaturity;
	public int[] m_intellectSlationary;
	public int[] m_strengthMaturity;
	public int[] m_strengthSlationary;
	public string[] m_avatars;
	public LabelString[] m_textIntroduce;
}
