/*
 * Message types for touch input: taps and touches, drags and selections, pinches and swipes. Each
 * one records the finger count, and the types that carry a phase mark where they sit in a gesture.
 */
using System;
using Assets.Scripts.Engine;
using UnityEngine;

namespace SolraDor.Messenger
{
	public abstract class InputEvent : Message
	{
		public enum InputPhase
		{
			None,
			Started,
			Updated,
			Ended
		}

		public int FingerCount { get; private set; }

		public InputEvent(int _fingerCount)
		{
			FingerCount = _fingerCount;
		}
	}

	public class TapEvent : InputEvent
	{
		public Vector2 NormalizedPosition { get; private set; }

		public Vector2 Position { get; private set; }

		public Vector2 ScreenPosition { get; private set; }

		public EFingerId FingerId { get; private set; }

		/// <summary>
		/// Needs AcierCameraController.Instance at construction. Example: on a 1920x1080 screen a
		/// tap at (960, 270) normalises to (0.5, 0.25). With a viewport of (16, 9), Position
		/// becomes (8, 2.25).
		/// </summary>
		public TapEvent(Vector2 _position, EFingerId _fingerId, int _fingerCount)
			: base(_fingerCount)
		{
			AcierCameraController instance = AcierCameraController.Instance;
			Vector2 viewportSize = instance.ViewportSize;
			ScreenPosition = _position;
			NormalizedPosition = new Vector2(_position.x / (float)UnityEngine.Screen.width, _position.y / (float)UnityEngine.Screen.height);
			Position = Vector2.Scale(NormalizedPosition, viewportSize);
			FingerId = _fingerId;
		}
	}

	/// <summary>
	/// Same data as a tap; only the type differs.
	/// </summary>
	public class TouchEvent : TapEvent
	{
		public TouchEvent(Vector2 _position, EFingerId _fingerId, int _fingerCount)
			: base(_position, _fingerId, _fingerCount)
		{
		}
	}

	public class DragEvent : InputEvent
	{
		public InputPhase Phase { get; private set; }

		public Vector2 Delta { get; private set; }

		/// <summary>
		/// Worked out again on each read as the current position minus the start position.
		/// </summary>
		public Vector2 Distance
		{
			get
			{
				return Position - StartPosition;
			}
		}

		public Vector2 Position { get; private set; }

		public Vector2 StartPosition { get; private set; }

		public Vector2 StickInput { get; private set; }

		/// <summary>
		/// Unlike the other properties, this one can be set after construction.
		/// </summary>
		public EFingerId FingerId { get; set; }

		public DragEvent(InputPhase _phase, Vector2 _delta, Vector2 _position, Vector2 _start, Vector2 _stickInput, EFingerId _fingerId, int _fingerCount)
			: base(_fingerCount)
		{
			Phase = _phase;
			Delta = _delta;
			Position = _position;
			StartPosition = _start;
			FingerId = _fingerId;
			StickInput = _stickInput;
		}
	}

	/// <summary>
	/// Same data as a drag; only the type differs.
	/// </summary>
	public class SelectEvent : DragEvent
	{
		public SelectEvent(InputPhase _phase, Vector2 _delta, Vector2 _position, Vector2 _start, Vector2 _stickInput, EFingerId _fingerId, int _fingerCount)
			: base(_phase, _delta, _position, _start, _stickInput, _fingerId, _fingerCount)
		{
		}
	}

	public class PinchEvent : InputEvent
	{
		public InputPhase Phase { get; private set; }

		public float Delta { get; private set; }

		public float Distance { get; private set; }

		public PinchEvent(InputPhase _phase, float _delta, float _distance, int _fingerCount)
			: base(_fingerCount)
		{
			Phase = _phase;
			Delta = _delta;
			Distance = _distance;
		}
	}

	public class SwipeEvent : InputEvent
	{
		/// <summary>
		/// The eight single-bit directions combine freely. Vertical is Up plus Down, Horizontal is
		/// Left plus Right, Cross is all four straight directions, Diagonals is the four diagonal
		/// bits and All is every bit.
		/// </summary>
		[Flags]
		public enum eDirection
		{
			Up = 1,
			Down = 2,
			Left = 4,
			Right = 8,
			UpLeftDiagonal = 0x10,
			UpRightDiagonal = 0x20,
			DownLeftDiagonal = 0x40,
			DownRightDiagonal = 0x80,
			None = 0,
			Vertical = 3,
			Horizontal = 0xC,
			Cross = 0xF,
			UpDiagonals = 0x30,
			DownDiagonals = 0xC0,
			Diagonals = 0xF0,
			All = 0xFF
		}

		public eDirection Direction { get; private set; }

		public float Speed { get; private set; }

		public Vector2 Distance { get; private set; }

		public SwipeEvent(eDirection _direction, float _speed, Vector2 _distance, int _fingerCount)
			: base(_fingerCount)
		{
			Direction = _direction;
			Speed = _speed;
			Distance = _distance;
		}
	}
}
