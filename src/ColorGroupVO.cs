/// <summary>
/// Weighted cat colour set: colours (NGUI hex strings) for each layer and the ear sprites.
/// </summary>
public class ColorGroupVO
{
	public int m_weight;
	public string[] m_lightColors;
	public string[] m_darkColors;
	public string[] m_whiteColors;
	public string[] m_ears;
}
