using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Acier.Tests.Motion
{
	/// <summary>A character's body as the game's humanoid prefab holds it: agent, animator, its event tables and the animation layer.</summary>
	public static class CharacterBody
	{
		public static GameObject Create(string _name, params AnimatorData.MotionData[] _clips)
		{
			var go = new GameObject(_name);
			go.AddComponent<NavMeshAgent>();
			go.AddComponent<Animator>();
			var data = go.AddComponent<AnimatorDataController>();
			// The event tables the prefab's assets give it (serialized fields).
			var table = new AnimatorData();
			Set(table, "m_motionData", new List<AnimatorData.MotionData>(_clips));
			var index = new AnimatorDataIndex();
			Set(index, "m_data", new List<AnimatorData> { table });
			Set(data, "m_dataIndex", index);
			go.AddComponent<AnimationController>();
			return go;
		}

		static void Set(object _o, string _field, object _value) => _o.GetType().GetField(_field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(_o, _value);
	}
}
