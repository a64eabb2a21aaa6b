/*
 * Per-finger touch record holding the phase, a None/Touch/Drag/Select state that starts at None,
 * and screen positions.
 */
using UnityEngine;

namespace SolraDor.Acier
{
	public class TouchData
	{		
		private TouchPhase m_phase;
		private ETouchState m_state;
				
		public int fingerId;
		public bool isOnUi;		
		public Vector2 startPosition;
		public Vector2 stickBasePosition;
		public Vector2 position;
		public Vector2 delta;
		public Vector2 stickInput;
		public float startTime;
				
		public TouchData()
		{
			state = ETouchState.None;
		}
		
		public TouchPhase phase
		{
			get{return m_phase;}
			set{m_phase = value;}
		}

		public ETouchState state
		{
			get{return m_state;}
			set{m_state = value;}
		}
		
		/// <summary>
		/// Offset from startPosition to the current position over the whole touch.
		/// </summary>
		public Vector2 distance
		{
			get{return position - startPosition;}
		}
		
		public enum ETouchState
		{
			None,
			Touch,
			Drag,
			Select,
		}
	}
}
