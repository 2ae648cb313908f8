using UnityEngine;

/// <summary>The loading screen; it carries the message and real-name boxes used before the UI is up.</summary>
public class Loading : MonoBehaviour
{
	protected static Loading s_instance;

	public RawMessageBox rawMsgBox;

	public RawAuthBox rawAuthBox;

	public static Loading Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new GameObject("Loading").AddComponent<Loading>();
			}
			return s_instance;
		}
	}

	protected void Awake()
	{
		s_instance = this;
		// Unset boxes are the children of those names, as the scene holds them.
		Transform box = transform.Find("RawMessageBox");
		if (rawMsgBox == null && box != null)
		{
			rawMsgBox = box.GetComponent<RawMessageBox>();
		}
		box = transform.Find("RawAuthBox");
		if (rawAuthBox == null && box != null)
		{
			rawAuthBox = box.GetComponent<RawAuthBox>();
		}
	}
}
