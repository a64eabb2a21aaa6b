using System.Collections.Generic;
using Database;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

/// <summary>
/// The effects of one character: an effect marker named by an animation or the logic spawns the
/// effect manager's elements for it on the character's bones, once (trigger) or until switched off.
/// The character's own effect conditions join the global ones when elements are chosen.
/// </summary>
public class EffectController : MonoBehaviour
{
	[SerializeField]
	public HumanoidDef.ECharType CharType;

	private readonly Dictionary<string, GameObject[]> m_activeEffects = new Dictionary<string, GameObject[]>();

	public BBList<int> Conditions { get; } = new BBList<int>();

	public static void Copy(EffectController _source, GameObject _dest)
	{
		var component = _dest.AddComponent<EffectController>();
		component.CharType = _source.CharType;
	}

	public void ActivateCondition(EffectManager.ECondition _condition)
	{
		if (!Conditions.Contains((int)_condition))
		{
			Conditions.Add((int)_condition);
		}
	}

	public void RemoveCondition(EffectManager.ECondition _condition)
	{
		Conditions.Remove((int)_condition);
	}

	public void OnEffectTrigger(string _name)
	{
		Singleton<EffectManager>.Instance.SpawnEffectOnCharacter(_name, gameObject, CharType);
	}

	public void OnEffectOn(string _name)
	{
		if (!m_activeEffects.ContainsKey(_name))
		{
			m_activeEffects[_name] = Singleton<EffectManager>.Instance.SpawnEffectOnCharacter(_name, gameObject, CharType);
		}
	}

	public void OnEffectOff(string _name)
	{
		GameObject[] instances;
		if (m_activeEffects.TryGetValue(_name, out instances))
		{
			m_activeEffects.Remove(_name);
			DestroyAll(instances);
		}
	}

	/// <summary>
	/// Spawns the running effects again, so they sit on the character's current bones.
	/// </summary>
	public void RelinkBones()
	{
		foreach (var name in new List<string>(m_activeEffects.Keys))
		{
			OnEffectOff(name);
			OnEffectOn(name);
		}
	}

	/// <summary>
	/// Switches every effect off and clears the character's conditions.
	/// </summary>
	public void Reset()
	{
		foreach (var instances in m_activeEffects.Values)
		{
			DestroyAll(instances);
		}
		m_activeEffects.Clear();
		Conditions.Clear();
	}

	private static void DestroyAll(GameObject[] _instances)
	{
		if (_instances == null)
		{
			return;
		}
		for (int i = 0; i < _instances.Length; i++)
		{
			if (_instances[i] != null)
			{
				Object.Destroy(_instances[i]);
			}
		}
	}
}
