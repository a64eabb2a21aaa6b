// Part of the Unity engine stand-in: input devices. There are none here: no key is down, no touch, no pointer.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Escape = 27, A = 97, B = 98, E = 101, Q = 113, KeypadMinus = 269, KeypadPlus = 270,
		F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, LeftAlt = 308
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public partial struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public sealed partial class Input
	{
		public static bool GetKey(KeyCode key) => false;
		/// <summary>
		/// No name is checked here; Unity throws ArgumentException for a key name it does not know.
		/// </summary>
		public static bool GetKey(string name) => false;
		public static bool GetKeyDown(KeyCode key) => false;
		public static bool GetKeyDown(string name) => false;
		public static bool GetKeyUp(KeyCode key) => false;
		public static bool GetKeyUp(string name) => false;
		/// <summary>
		/// Any name gives 0 here; Unity throws ArgumentException for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) => 0f;
		public static bool GetButton(string buttonName) => false;
		public static bool GetButtonDown(string buttonName) => false;
		public static bool GetMouseButton(int button) => false;
		public static bool GetMouseButtonDown(int button) => false;
		public static bool GetMouseButtonUp(int button) => false;
		public static void ResetInputAxes() { }
		public static Vector3 mousePosition => Vector3.zero;
		public static Vector2 mouseScrollDelta => Vector2.zero;
		public static int touchCount => 0;
		public static Touch[] touches => new Touch[0];
		public static Vector3 acceleration => Vector3.zero;
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	/// <summary>No on-screen keyboard here: one opened is at once done with its text as given.</summary>
	public partial class TouchScreenKeyboard
	{
		public static bool visible => false;
		public static bool isSupported => false;
		public string text { get; set; }
		public bool active { get; set; }
		public bool done => true;
		public bool wasCanceled => false;
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "") =>
			new TouchScreenKeyboard { text = text };
	}
}
