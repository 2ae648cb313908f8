/// <summary>
/// Message record with int id, data, time and device id; constructors set only id and data.
/// </summary>
public class WatchMsgVO
{
	public int m_id;

	public string m_data;

	public string m_time;

	public string m_deviceId;

	public WatchMsgVO()
	{
	}

	public WatchMsgVO(int id)
	{
		m_id = id;
	}

	public WatchMsgVO(int id, string data)
	{
		m_id = id;
		m_data = data;
	}
}
