// Part of the NGUI replacement: stands in for NGUI's UIWidgetContainer, UIButtonColor, UIButton, UIToggle, UIProgressBar, UISlider, UIScrollBar, UIInput and UIEventTrigger.
using System.Collections.Generic;
using UnityEngine;

public abstract partial class UIWidgetContainer : MonoBehaviour { }

public partial class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	[System.NonSerialized] protected Color mStartingColor;
	[System.NonSerialized] protected Color mDefaultColor;
	[System.NonSerialized] protected bool mInitDone;
	[System.NonSerialized] protected UIWidget mWidget;
	[System.NonSerialized] protected State mState = State.Normal;

	public State state { get { return mState; } set { SetState(value, false); } }

	public Color defaultColor
	{
		get { if (!mInitDone) OnInit(); return mDefaultColor; }
		set { if (!mInitDone) OnInit(); mDefaultColor = value; if (mState == State.Normal) SetColor(value); }
	}

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null) { mDefaultColor = mWidget.color; mStartingColor = mDefaultColor; }
	}

	protected virtual void Start() { if (!mInitDone) OnInit(); if (!isEnabled) SetState(State.Disabled, true); }

	protected virtual void OnEnable() { if (mInitDone && isEnabled) SetState(State.Normal, true); }

	protected virtual void OnDisable()
	{
		if (mInitDone && tweenTarget != null) { mState = State.Normal; SetColor(mDefaultColor); }
	}

	protected virtual void OnHover(bool isOver) { if (isEnabled) SetState(isOver ? State.Hover : State.Normal, false); }

	protected virtual void OnPress(bool isPressed) { if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false); }

	/// <summary>
	/// The color changes at once and 'instant' and 'duration' are ignored, unlike NGUI, whose
	/// button tweens to the new color over 'duration' unless the change is instant.
	/// </summary>
	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone) OnInit();
		if (mState == state) return;
		mState = state;
		SetColor(state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : mDefaultColor);
	}

	void SetColor(Color c) { if (mWidget != null) mWidget.color = c; }
}

public partial class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onPressedStateChange = new List<EventDelegate>();

	public bool ExtendedPressed { get { return mState == State.Pressed; } }

	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public override void SetState(State state, bool instant)
	{
		bool wasPressed = mState == State.Pressed;
		base.SetState(state, instant);
		if (wasPressed != (mState == State.Pressed)) EventDelegate.Execute(onPressedStateChange);
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}
}

public partial class UIToggle : UIWidgetContainer
{
	public static BetterList<UIToggle> list = new BetterList<UIToggle>();
	public static UIToggle current;

	public int group;
	public bool startsActive;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[System.NonSerialized] bool mIsActive = true;
	[System.NonSerialized] bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { if (!mStarted) startsActive = value; else if (group == 0 || value || optionCanBeNone) Set(value); }
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	// Takes the starting state without running onChange; an active one turns the rest of its group off.
	void Start()
	{
		mStarted = true;
		mIsActive = !startsActive;
		if (startsActive) Set(true); else mIsActive = false;
	}

	void OnClick() { if (enabled) value = !value; }

	// Sets the state, turns the group's others off, and runs onChange with 'current' set.
	public void Set(bool state)
	{
		if (!mStarted) { mIsActive = state; startsActive = state; return; }
		if (mIsActive == state) return;
		if (group != 0 && state)
			foreach (UIToggle t in list.ToArray()) if (t != this && t.group == group) t.Set(false);
		mIsActive = state;
		UIToggle prev = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = prev;
	}
}

public partial class UIProgressBar : UIWidgetContainer
{
	public delegate void OnDragFinished();

	public static UIProgressBar current;

	public UIWidget foregroundWidget;
	public int numberOfSteps;
	public OnDragFinished onDragFinished;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue; }
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (before == this.value) return;
			ForceUpdate();
			if (current == null)
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}

	public float alpha
	{
		get { return foregroundWidget != null ? foregroundWidget.alpha : 1f; }
		set { if (foregroundWidget != null) foregroundWidget.alpha = value; }
	}

	// Reports its starting value once when it starts, as NGUI's bar does.
	protected virtual void Start()
	{
		if (current == null)
		{
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
		ForceUpdate();
	}

	// Shows the value on the foreground widget (a filled sprite's fill amount).
	public virtual void ForceUpdate()
	{
		var sprite = foregroundWidget as UIBasicSprite;
		// Any sprite here gets the fill amount, whatever its type, unlike NGUI's bar, which sets
		// it only on filled sprites and resizes or crops other foreground widgets.
		if (sprite != null) sprite.fillAmount = value;
	}
}

public partial class UISlider : UIProgressBar { }

public partial class UIScrollBar : UISlider { }

public partial class UIInput : MonoBehaviour
{
	public static UIInput current;
	public static UIInput selection;
	public static bool WaitForKeyboardToHide;

	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onDeselect = new List<EventDelegate>();
	public GameObject IgnoreDeselectionsFromGameObject;

	[SerializeField] protected string mValue = "";
	[SerializeField] protected string mDefaultText = "";

	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value; UpdateLabel(); }
	}

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			ExecuteOnChange();
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (!value) { if (isSelected) UICamera.selectedObject = null; }
			else UICamera.selectedObject = gameObject;
		}
	}

	protected void ExecuteOnChange()
	{
		if (current != null) return;
		current = this;
		EventDelegate.Execute(onChange);
		current = null;
	}

	void UpdateLabel() { if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue; }

	protected virtual void OnSelect(bool isSelected)
	{
		if (isSelected) OnSelectEvent();
		else OnDeselectEvent();
	}

	protected void OnSelectEvent() { selection = this; }

	protected void OnDeselectEvent()
	{
		if (IgnoreDeselectionsFromGameObject != null && UICamera.selectedObject == IgnoreDeselectionsFromGameObject) return;
		if (selection == this) selection = null;
		UpdateLabel();
		current = this;
		EventDelegate.Execute(onDeselect);
		current = null;
	}
}

public partial class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;

	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void Run(List<EventDelegate> list)
	{
		if (current != null) return;
		current = this;
		EventDelegate.Execute(list);
		current = null;
	}

	void OnPress(bool pressed) { if (pressed) Run(onPress); }
	void OnClick() { Run(onClick); }
}
