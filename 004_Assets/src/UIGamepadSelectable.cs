/*
 * Holds per-element settings for gamepad selection; SimulateTap sends MessageEvent by name to this
 * GameObject's scripts and ignores the case where no script receives it.
 */
using UnityEngine;

public class UIGamepadSelectable : MonoBehaviour
{
	public enum EMode
	{
		Autodetect,
		Enabled,
		Disabled
	}

	public int Priority;

	public int PriorityRuntime { get; set; }

	public int PriorityCombined
	{
		get
		{
			// A nonzero Priority wins; for example, Priority 0 with PriorityRuntime 5 gives 5.
			return (this.Priority != 0) ? this.Priority : this.PriorityRuntime;
		}
	}

	public bool IsDropDownItem { get; set; }

	public UIGamepadSelectable.EMode Mode;

	public string MessageEvent = "OnClick";

	public UIWidget Widget;

	public UIInput Input;

	public UIScrollView ScrollView;

	public bool IsBackButton;

	public void SimulateTap()
	{
		base.SendMessage(this.MessageEvent, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}
}
