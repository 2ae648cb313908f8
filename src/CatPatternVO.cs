/// <summary>
/// Weighted cat coat pattern: which colour layers show and the pattern sprites for each.
/// </summary>
public class CatPatternVO
{
	public int m_weight;
	public bool m_showLightLayer;
	public bool m_showDarkLayer;
	public bool m_showWhiteLayer;
	public string[] m_darkPatterns;
	public string[] m_whitePatterns;
	public string[] m_tailPatterns;
}
