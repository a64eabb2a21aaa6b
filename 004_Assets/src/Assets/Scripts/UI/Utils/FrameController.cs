using System;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
	/// <summary>
	/// A controller that controlls if it is to be shown an additional frame over the main one,
	/// Some screens have main window but they are differents on their sides.
	/// All frames use mipmaps and no byte alignment, so they need to have the same size, therefore
	/// we wouldn't be able to evenly scale them, so we need to have them separated and determined on each screen.
	/// </summary>
	public class FrameController : MonoBehaviour
	{
		[SerializeField]
		private UISprite m_left = null;
		[SerializeField]
		private UISprite m_right = null;

		[SerializeField]
		private EDisplayedSide m_sides = EDisplayedSide.None;

		//---------------------------------------------------------------
		private void Start()
		{
			// A missing sprite is skipped. Sides are applied once at Start, so changing m_sides
			// later has no effect.
			if (m_left)
				m_left.enabled = CheckFlag(m_sides, EDisplayedSide.Left);

			if (m_right)
				m_right.enabled = CheckFlag(m_sides, EDisplayedSide.Right);
		}

		//---------------------------------------------------------------
		private static bool CheckFlag(EDisplayedSide _sides, EDisplayedSide _checked)
		{
			return ((_sides & _checked) == _checked);
		}

		//---------------------------------------------------------------
		//---------------------------------------------------------------
		[Flags]
		public enum EDisplayedSide
		{
			/// <summary>
			/// None has its own bit rather than 0, so a None setting leaves both Left and Right
			/// hidden. Unity stores these values as integers in serialized scenes and prefabs, so
			/// renumbering them changes existing setups.
			/// </summary>
			None = 1, //Bit flag 1 (important)
			Left = 2, //Bit flag 2 (important)
			Right = 4, //Bit flag 4 (important)
			Both = Left | Right,
		}
	}
}
