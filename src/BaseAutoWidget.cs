using UnityEngine;

/// <summary>
/// One named widget of a screen. Each call acts on the NGUI component of the matching kind on the
/// same object: text on the UILabel (else the UIInput, else the UISprite's sprite name), toggles
/// on the UIToggle, buttons on the UIButton, triggers on the UIEventTrigger.
/// </summary>
public class BaseAutoWidget : MonoBehaviour, IAutoWidget
{
	public bool IsFakeWidget()
	{
		return false;
	}

	public void SetEnable(bool isEnable)
	{
		gameObject.SetActive(isEnable);
	}

	public void SetValue(string str)
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null)
		{
			label.text = str;
			return;
		}
		UIInput input = GetComponent<UIInput>();
		if (input != null)
		{
			input.value = str;
			return;
		}
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null)
		{
			sprite.spriteName = str;
		}
	}

	public string GetText()
	{
		UILabel label = GetComponent<UILabel>();
		return (label != null) ? label.text : "";
	}

	/// <summary>Shows the doctor on the Doctor avatar of this widget or below it.</summary>
	public void SetValue(DoctorVO doctorVO)
	{
		Doctor doctor = GetComponentInChildren<Doctor>();
		if (doctor != null)
		{
			doctor.SetAvatar(doctorVO);
		}
	}

	public void SetValue(bool enable)
	{
		UIToggle toggle = GetComponent<UIToggle>();
		if (toggle != null)
		{
			toggle.value = enable;
		}
	}

	public bool GetToggleValue()
	{
		UIToggle toggle = GetComponent<UIToggle>();
		return toggle != null && toggle.value;
	}

	public void SetSpriteColor(Color color)
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null)
		{
			sprite.color = color;
		}
	}

	public void SetTextColor(Color color)
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null)
		{
			label.color = color;
		}
	}

	public void SetButtonEnable(bool isEnable)
	{
		UIButton button = GetComponent<UIButton>();
		if (button != null)
		{
			button.isEnabled = isEnable;
		}
	}

	/// <summary>The callback replaces the button's click handlers.</summary>
	public void SetButtonCallback(EventDelegate.Callback callback)
	{
		UIButton button = GetComponent<UIButton>();
		if (button == null)
		{
			button = gameObject.AddComponent<UIButton>();
		}
		button.onClick.Clear();
		button.onClick.Add(new EventDelegate(callback));
	}

	/// <summary>The callback replaces the trigger's click handlers.</summary>
	public void SetTriggerCallback(EventDelegate.Callback callback)
	{
		UIEventTrigger trigger = GetComponent<UIEventTrigger>();
		if (trigger == null)
		{
			trigger = gameObject.AddComponent<UIEventTrigger>();
		}
		trigger.onClick.Clear();
		trigger.onClick.Add(new EventDelegate(callback));
	}

	public void PlayAnimation(string animation)
	{
		Animator animator = GetComponent<Animator>();
		if (animator != null)
		{
			animator.Play(animation);
		}
	}

	public void SetProgress(float val)
	{
		UIProgressBar bar = GetComponent<UIProgressBar>();
		if (bar != null)
		{
			bar.value = val;
		}
	}

	public void RepositionTable()
	{
		UITable table = GetComponent<UITable>();
		if (table != null)
		{
			table.Reposition();
		}
	}

	/// <summary>Types the new text over the label's current one.</summary>
	public void TweenText(string text, float duration)
	{
		TweenTextLabel.Begin(gameObject, duration, text);
	}

	public void SetAlpha(float alpha)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = alpha;
		}
	}
}
