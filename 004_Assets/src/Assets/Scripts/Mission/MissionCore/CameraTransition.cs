using System;
using UnityEngine;

namespace Assets.Scripts.Mission.MissionCore
{
	/// <summary>
	/// How a camera state blends in over the one below it: at once (None), or along an easing
	/// function over EaseDuration seconds.
	/// </summary>
	[Serializable]
	public class CameraTransition
	{
		public enum EType
		{
			None,
			EaseFunction
		}

		[SerializeField] private EType m_type;
		[SerializeField] private Interpolate.EaseType m_easeType;
		[SerializeField] private float m_easeDuration;

		public CameraTransition(EType _type, Interpolate.EaseType _easeType, float _easeDuration)
		{
			m_type = _type;
			m_easeType = _easeType;
			m_easeDuration = _easeDuration;
		}

		public EType Type { get { return m_type; } }

		public Interpolate.EaseType EaseType { get { return m_easeType; } }

		public float EaseDuration { get { return m_easeDuration; } }
	}
}
