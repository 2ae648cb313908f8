using UnityEngine;

/// <summary>The gift box of an East mission's result: closed, lit, and with its buttons hidden until it has been shown.</summary>
public class GiftLightControl : MonoBehaviour
{
	public Animator m_animator;
	public GameObject btnOk;
	public GameObject btnAgain;

	/// <summary>Puts the box back to closed and hides both buttons.</summary>
	public void ResetGift()
	{
		btnOk.SetActive(false);
		btnAgain.SetActive(false);
		m_animator.Play("Idle");
	}

	/// <summary>A tap on the closed box opens it; once open its buttons show ("33-09").</summary>
	void OnClick()
	{
		m_animator.Play("Open");
		GameFacade.Instance.SendNotification("33-09");
	}
}
