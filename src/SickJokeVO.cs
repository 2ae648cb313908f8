/// <summary>
/// Joke record holding an id and a localized joke text.
/// </summary>
public class SickJokeVO
{
	public string m_id;

	public LabelString m_joke;
}
