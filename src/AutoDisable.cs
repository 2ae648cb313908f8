/*
 * Adds scaled frame time in Update and deactivates its GameObject once the delay is reached. Begin
 * reuses or adds the component and restarts the count. Cancel only disables the component, so
 * Update stops and the object stays active.
 */
using UnityEngine;

/// <summary>Deactivates its object after a delay (game time), unless cancelled first.</summary>
public class AutoDisable : MonoBehaviour
{
	public float m_delay;

	protected float m_elapsed;

	public static AutoDisable Begin(GameObject go, float delay)
	{
		AutoDisable comp = go.GetComponent<AutoDisable>();
		if (comp == null)
		{
			comp = go.AddComponent<AutoDisable>();
		}
		comp.m_delay = delay;
		comp.m_elapsed = 0f;
		comp.enabled = true;
		return comp;
	}

	public static void Cancel(GameObject go)
	{
		AutoDisable comp = go.GetComponent<AutoDisable>();
		if (comp != null)
		{
			comp.enabled = false;
		}
	}

	protected void Update()
	{
		m_elapsed += Time.deltaTime;
		if (m_elapsed >= m_delay)
		{
			enabled = false;
			gameObject.SetActive(false);
		}
	}
}
