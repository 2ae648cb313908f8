/// <summary>Tracks whether the map's objects are set up: reset when a map starts loading, set once it is built.</summary>
public class ObjectActiveController
{
	private static ObjectActiveController s_instance;

	public bool m_initialized;

	public static ObjectActiveController SharedInstance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new ObjectActiveController();
			}
			return s_instance;
		}
	}

	public void ResetController()
	{
		m_initialized = false;
	}

	public void Init()
	{
		m_initialized = true;
	}
}
