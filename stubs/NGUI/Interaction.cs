// Stand-in for NGUI's interaction components: buttons, event triggers, toggles, inputs, sliders, scroll views, popup lists, grids and tables.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Keeps the button state (Normal, Hover, Pressed, Disabled); nothing is drawn.</summary>
public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	protected State mState = State.Normal;

	public State state { get { return mState; } set { SetState(value, false); } }

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	public virtual void SetState(State state, bool instant) { mState = state; }
}

/// <summary>Runs its onClick list on the OnClick message while enabled; swaps its target sprite by state.</summary>
public class UIButton : UIButtonColor
{
	public static UIButton current;

	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// Stands in for the enabled flag of the button's collider, which NGUI reads for isEnabled.
	[SerializeField] bool mColliderEnabled = true;
	UISprite mSprite;
	string mNormalSprite;
	bool mInitDone;

	public override bool isEnabled
	{
		get { return enabled && mColliderEnabled; }
		set
		{
			if (isEnabled == value) return;
			mColliderEnabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public string normalSprite
	{
		get { if (!mInitDone) OnInit(); return mNormalSprite; }
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
			if (mState == State.Normal) SetSprite(value);
		}
	}

	protected virtual void OnInit()
	{
		mInitDone = true;
		GameObject target = tweenTarget != null ? tweenTarget : gameObject;
		mSprite = target.GetComponent<UISprite>();
		if (mSprite != null) mNormalSprite = mSprite.spriteName;
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}

	public override void SetState(State state, bool immediate)
	{
		if (!mInitDone) OnInit();
		base.SetState(state, immediate);
		switch (state)
		{
			case State.Normal: SetSprite(mNormalSprite); break;
			case State.Hover: SetSprite(string.IsNullOrEmpty(hoverSprite) ? mNormalSprite : hoverSprite); break;
			case State.Pressed: SetSprite(pressedSprite); break;
			case State.Disabled: SetSprite(disabledSprite); break;
		}
	}

	protected void SetSprite(string sprite)
	{
		if (mSprite != null && !string.IsNullOrEmpty(sprite)) mSprite.spriteName = sprite;
	}
}

/// <summary>NGUI's button message (a prefab's wiring of a click to a script): on OnClick sends functionName to
/// target (its own object when unset) with this object.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled && !string.IsNullOrEmpty(functionName))
			(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Runs its lists on NGUI's event messages (OnClick, OnPress, OnDragOver ...).</summary>
public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;

	public List<EventDelegate> onHoverOver = new List<EventDelegate>();
	public List<EventDelegate> onHoverOut = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onSelect = new List<EventDelegate>();
	public List<EventDelegate> onDeselect = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDoubleClick = new List<EventDelegate>();
	public List<EventDelegate> onDragStart = new List<EventDelegate>();
	public List<EventDelegate> onDragEnd = new List<EventDelegate>();
	public List<EventDelegate> onDragOver = new List<EventDelegate>();
	public List<EventDelegate> onDragOut = new List<EventDelegate>();
	public List<EventDelegate> onDrag = new List<EventDelegate>();

	void Run(List<EventDelegate> list)
	{
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = null; }
	}

	protected virtual void OnHover(bool isOver) { Run(isOver ? onHoverOver : onHoverOut); }
	protected virtual void OnPress(bool pressed) { Run(pressed ? onPress : onRelease); }
	protected virtual void OnSelect(bool selected) { Run(selected ? onSelect : onDeselect); }
	protected virtual void OnClick() { Run(onClick); }
	protected virtual void OnDoubleClick() { Run(onDoubleClick); }
	protected virtual void OnDragStart() { Run(onDragStart); }
	protected virtual void OnDragEnd() { Run(onDragEnd); }
	protected virtual void OnDragOver(GameObject go) { Run(onDragOver); }
	protected virtual void OnDragOut(GameObject go) { Run(onDragOut); }
	protected virtual void OnDrag(Vector2 delta) { Run(onDrag); }
}

/// <summary>A check box: OnClick flips the value; toggles of one group are exclusive; onChange runs on each change.</summary>
public class UIToggle : MonoBehaviour
{
	public static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	public int group;
	public UIWidget activeSprite;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set { if (group == 0 || value || optionCanBeNone) Set(value, true); }
	}

	protected virtual void OnEnable() { list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }

	/// <summary>A switch holds its toggle before its event trigger: a click flips the value before the trigger's
	/// callbacks read it, also where the code adds the trigger first.</summary>
	protected virtual void Awake()
	{
		List<Component> components = gameObject.components;
		int trigger = components.FindIndex(c => c is UIEventTrigger);
		if (trigger >= 0 && trigger < components.IndexOf(this)) { components.Remove(this); components.Insert(trigger, this); }
	}

	protected virtual void OnClick() { if (enabled) value = !value; }

	public void Set(bool state, bool notify = true)
	{
		if (mIsActive == state) return;
		if (group != 0 && state)
			foreach (UIToggle other in list.ToArray())
				if (other != this && other.group == group) other.Set(false, notify);
		mIsActive = state;
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		if (!notify) return;
		UIToggle before = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = before; }
	}
}

/// <summary>A text field: keeps its value (shown on its label), runs onChange on changes and onSubmit on Submit.</summary>
public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public int characterLimit;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] UILabel mLabel;
	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText = "";

	/// <summary>The label showing the text; where none was assigned, the one under the input.</summary>
	public UILabel label
	{
		get { if (mLabel == null) mLabel = GetComponentInChildren<UILabel>(); return mLabel; }
		set { mLabel = value; }
	}

	public string defaultText { get { return mDefaultText; } set { mDefaultText = value ?? ""; UpdateLabel(); } }

	public string value { get { return mValue; } set { Set(value, true); } }

	public void Set(string text, bool notify = true)
	{
		text = text ?? "";
		if (characterLimit > 0 && text.Length > characterLimit) text = text.Substring(0, characterLimit);
		if (mValue == text) return;
		mValue = text;
		UpdateLabel();
		if (notify) Run(onChange);
	}

	public void Submit() { Run(onSubmit); }

	public void UpdateLabel()
	{
		UILabel target = label;
		if (target != null) target.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}

	void Run(List<EventDelegate> list)
	{
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = null; }
	}
}

/// <summary>A 0..1 bar: keeps its value and runs onChange when it changes; a filled foreground sprite follows it.</summary>
public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;

	// A placeholder bar holds the foreground sprite its prefab would.
	public UIWidget foregroundWidget { get { if (mFG == null && gameObject.placeholder) mFG = transform.Find("Foreground").GetComponent<UISprite>(); return mFG; } set { mFG = value; } }

	public float value
	{
		get { return numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue; }
		set { Set(value, true); }
	}

	protected void Set(float input, bool notify)
	{
		float val = Mathf.Clamp01(input);
		if (mValue == val) return;
		float before = value;
		mValue = val;
		UIBasicSprite sprite = mFG as UIBasicSprite;
		if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = value;
		if (!notify || before == value || current != null) return;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = null; }
	}
}

public class UISlider : UIProgressBar
{
}

/// <summary>A scroll view; the stand-in never drags, so its content only moves back to where it started.</summary>
public class UIScrollView : MonoBehaviour
{
	Vector3 mStartPosition;
	bool mStartKnown;

	protected virtual void Awake() { mStartPosition = transform.localPosition; mStartKnown = true; }

	public void ResetPosition() { if (mStartKnown) transform.localPosition = mStartPosition; }
}

/// <summary>A drop-down list of strings: a tap opens it (its items shown as children named by their text, under
/// "DropDown"); a tap on one chooses it (shown on textLabel) and closes it.</summary>
public class UIScrollablePopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public UILabel textLabel;
	GameObject mDropDown;

	void OnClick()
	{
		if (mDropDown != null) return;
		mDropDown = new GameObject("DropDown");
		mDropDown.transform.SetParent(transform, false);
		foreach (string item in items)
		{
			GameObject row = new GameObject(item);
			row.transform.SetParent(mDropDown.transform, false);
			row.AddComponent<UILabel>().text = item;
			EventDelegate.Set(row.AddComponent<UIButton>().onClick, () => { if (textLabel != null) textLabel.text = row.name; Close(); });
		}
	}

	public void Close() { if (mDropDown != null) Destroy(mDropDown); mDropDown = null; }
}

/// <summary>Lays its children out in cells of cellWidth x cellHeight.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive;
	protected bool mReposition;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	public List<Transform> GetChildList()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) children.Add(t);
		}
		if (sorting == Sorting.Alphabetic) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return children;
	}

	protected virtual void Start() { Reposition(); enabled = false; }

	protected virtual void Update() { if (mReposition) Reposition(); enabled = false; }

	public virtual void Reposition()
	{
		mReposition = false;
		int x = 0, y = 0;
		foreach (Transform t in GetChildList())
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

/// <summary>Lays its active children out in rows of `columns` (0: one row), each cell as big as the child's widget.</summary>
public class UITable : MonoBehaviour
{
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;
	protected bool mReposition;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	protected virtual void Start() { Reposition(); enabled = false; }

	protected virtual void Update() { if (mReposition) Reposition(); enabled = false; }

	public virtual void Reposition()
	{
		mReposition = false;
		float x = 0f, y = 0f, rowHeight = 0f;
		int column = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (hideInactive && !t.gameObject.activeSelf) continue;
			UIWidget[] widgets = t.GetComponents<UIWidget>();
			float w = widgets.Length > 0 ? widgets[0].width : 0f, h = widgets.Length > 0 ? widgets[0].height : 0f;
			t.localPosition = new Vector3(x + padding.x, -(y + padding.y), t.localPosition.z);
			x += w + padding.x * 2f;
			rowHeight = Mathf.Max(rowHeight, h + padding.y * 2f);
			if (columns > 0 && ++column >= columns) { column = 0; x = 0f; y += rowHeight; rowHeight = 0f; }
		}
	}
}
