using UnityEngine;

/// <summary>
/// Plays states on the Animator of its object and keeps the last one, so that the object shows it
/// again when it is activated (an Animator falls back to its default state then).
/// </summary>
public class AnimationStateSaver : MonoBehaviour
{
	protected Animator m_animator;

	protected string m_state;

	public void Play(string state)
	{
		m_state = state;
		if (m_animator == null)
		{
			m_animator = GetComponent<Animator>();
		}
		if (m_animator != null && gameObject.activeInHierarchy)
		{
			m_animator.Play(state);
		}
	}

	protected void OnEnable()
	{
		if (!string.IsNullOrEmpty(m_state))
		{
			Play(m_state);
		}
	}
}
