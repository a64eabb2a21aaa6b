// Stands in for the InControl gamepad plug-in: no device here, so the active device is InputDevice.Null and gives no input.
using System;

namespace InControl
{
	public enum InputControlType
	{
		LeftStickUp,
		LeftStickDown,
		LeftStickLeft,
		LeftStickRight,
		Action1,
		Action2,
		Action3,
		LeftBumper,
		RightBumper,
		LeftTrigger,
		RightTrigger,
		Command
	}

	public static class InputManager
	{
		/// <summary>
		/// Never raised here, while InControl raises it when a device is attached.
		/// </summary>
		public static event Action<InputDevice> OnDeviceAttached;

		public static InputDevice ActiveDevice
		{
			get { return InputDevice.Null; }
		}

		public static void ClearInputState()
		{
			ActiveDevice.ClearInputState();
		}
	}

	public class InputControl
	{
		public bool IsPressed { get { return false; } }
		public bool WasPressed { get { return false; } }
		public bool WasReleased { get { return false; } }
	}

	public class TwoAxisInputControl
	{
		public float X { get { return 0f; } }
		public float Y { get { return 0f; } }
	}

	public class InputDevice
	{
		public static readonly InputDevice Null = new InputDevice();

		private static readonly InputControl s_noControl = new InputControl();

		public TwoAxisInputControl LeftStick { get; } = new TwoAxisInputControl();
		public TwoAxisInputControl RightStick { get; } = new TwoAxisInputControl();
		public TwoAxisInputControl DPad { get; } = new TwoAxisInputControl();

		public bool HasControl(InputControlType controlType)
		{
			return false;
		}

		public InputControl GetControl(InputControlType controlType)
		{
			return s_noControl;
		}

		public void ClearInputState()
		{
		}
	}

	public interface InputControlSource
	{
		float GetValue(InputDevice inputDevice);
	}

	public class UnityAnalogSource : InputControlSource
	{
		public float GetValue(InputDevice inputDevice)
		{
			return 0f;
		}

		public float GetOtherValue(InputDevice inputDevice)
		{
			return 0f;
		}
	}

	public class InputControlMapping
	{
		public string Handle;
		public InputControlSource Source;
	}

	public class UnityInputDeviceProfile
	{
		public InputControlMapping[] AnalogMappings = new InputControlMapping[0];

		public int AnalogCount
		{
			get { return AnalogMappings.Length; }
		}
	}

	public class UnityInputDevice : InputDevice
	{
		/// <summary>
		/// Null: no Unity joystick is attached.
		/// </summary>
		public static UnityInputDevice UnityInputDeviceInstance;

		public UnityInputDeviceProfile Profile = new UnityInputDeviceProfile();
	}
}
