/*
 * A singleton that keeps global conditions, maps effect markers to package elements, spawns marker
 * effects onto character bones and tracks live effects. Expected order: BeginUsingEffects resets
 * the package list, PrepareEffects appends skill packages, setupEffectPackages builds the marker
 * dictionary from the game database, then SpawnEffectOnCharacter looks markers up. Effect
 * components add themselves through RegisterEffect, and DestroyActiveEffects tears all of them
 * down.
 */
using System.Collections.Generic;

using SharedBaseLib.Core;
using SharedBaseLib.Serialization;

using UnityEngine;
using SolraDor.Debug;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;

using Database;


public class EffectManager : Singleton<EffectManager>
{
	/// <summary>
	/// These are rebuilt by setupEffectPackages with every prefab and parameter the loaded packages
	/// reference. Because they are sets, shared assets are stored once.
	/// </summary>
	private BBHashSet<GameObject> m_PreloadPrefabCache;
	private BBHashSet<EffectParameter> m_PreloadParameterCache;

	/// <summary>
	/// Effects register from Start, On and Trigger, and the set keeps one entry per effect however
	/// often they register.
	/// </summary>
	private HashSet<EffectBase> m_ActiveEffects;

	private BBList<GameID>                           m_EffectPackages = new BBList<GameID>();         // Holds unlocked effect packages
	/// <summary>
	/// Maps each marker to every element, from every loaded package, that carries that marker, in
	/// package order.
	/// </summary>
	private BBDictionary<string, BBList<EffectPackageElement>> m_MyDic         = new BBDictionary<string, BBList<EffectPackageElement>>(); // currently active effects


	#region Conditions

	public enum EConditionMode
	{
		AllTrue,
		AllFalse,
		AnyTrue,
		AnyFalse
	}

	public enum ECondition
	{
		Never                   = 0,
		ExitRooftopGarden       = 1,
		ExitHaystack            = 2,
		ExitBench               = 3,
		FanOfKnives_Level5      = 4, //Unique skill level 5 is unlocked
		ReducedGore             = 5,
		Always                  = 6, // special options normally ignored in the UI
	}

	public class Condition : DataSerializableBase
	{
		public ECondition What;
		public bool Negate;

		protected override void SerializeInternal(DataSerializerBase _s, object _customData = null)
		{
			What = (ECondition)_s.SerializeEnum("What", What.GetType(), (int)What);
			Negate = _s.SerializeBool("Negate", Negate);
		}
	}

	/// <summary>
	/// Global conditions, stored as the int values of ECondition.
	/// </summary>
	private HashSet<int> m_Conditions;

	public EffectManager()
		: base()
	{
		m_Conditions = new HashSet<int>();	

		m_ActiveEffects = new HashSet<EffectBase>();
	}

	public void Init()
	{
	}

	/// <summary>
	/// Checks a single effect marker , _conditions in effect XML, against _characterConditions in effect controller.
	/// </summary>
	/// <param name="_mode">Behavior for how conditions are evaluated to true or false.</param>
	public bool AreConditionsMet(EConditionMode _mode, List<Condition> _conditions, BBList<int> _characterConditions)
	{
		// A condition holds if it is in the global set or in the character's list, and Negate
		// inverts it. For example, with three conditions of which two hold: AllTrue is false,
		// AnyTrue is true, AnyFalse is true and AllFalse is false. An empty list makes AllTrue and
		// AllFalse true and both Any modes false.
		int true_count = 0;
		int conditions = _conditions.Count;
		for (int i = 0; i < conditions; ++i)
		{
			Condition condition = _conditions[i];

			bool bIsCondition = m_Conditions.Contains((int)condition.What);
			if (_characterConditions != null)
			{
				foreach(int item in _characterConditions)
				{
					bIsCondition |= (item == (int)condition.What);
				}
			}

			true_count += ((condition.Negate ? !bIsCondition : bIsCondition) ? 1 : 0);
		}

		switch (_mode)
		{
			case EConditionMode.AllFalse:
				return true_count == 0;
			case EConditionMode.AllTrue:
				return true_count == conditions;
			case EConditionMode.AnyFalse:
				return true_count < conditions;
			case EConditionMode.AnyTrue:
				return true_count > 0;
		}
		return false;
	}

	/// <summary>
	/// Activate Condition for the character
	/// </summary>
	public void ActivateCondition(ECondition _condition)
	{
		if (!m_Conditions.Contains((int)_condition))
		{
			m_Conditions.Add((int)_condition);
		}
	}

	/// <summary>
	/// Remove Condition for the character
	/// </summary>
	public void RemoveCondition(ECondition _condition)
	{
		if (m_Conditions.Contains((int)_condition))
		{
			m_Conditions.Remove((int)_condition);
		}
	}

	/// <summary>
	/// Check if a condition is active
	/// </summary>
	public bool HasCondition(ECondition _condition)
	{
		if (m_Conditions.Contains((int)_condition))
		{
			return true; 
		}
		return false;
	}

	/// <summary>
	/// Resets active conditions
	/// </summary>
	public void ClearConditions()
	{
		m_Conditions.Clear();
	}
	#endregion //Conditions

	/// <summary>
	/// Read all effect packages associated with the active character.
	/// </summary>
	public void setupEffectPackages()
	{
		GameDB gameDB = Main.Instance.GameDB;

		m_PreloadPrefabCache = new BBHashSet<GameObject>();
		m_PreloadParameterCache = new BBHashSet<EffectParameter>();
		
		// Clearing first means markers from packages that are no longer listed do not survive.
		m_MyDic.Clear();
		int elementCount = m_EffectPackages.Count;
		for (int j = 0; j < elementCount; ++j)
		{
			EffectPackage package = gameDB.GetItem<EffectPackage>(m_EffectPackages[j]);
			if (package != null)
			{
				// add all our element elements to the dictionary
				int identifierCount = package.Elements.Count;
				for (int i = 0; i < identifierCount; ++i)
				{
					EffectPackageElement elem = package.Elements[i];

					BBList<EffectPackageElement> ls = null;
					if (m_MyDic.TryGetValue(elem.Marker, out ls))
					{
						ls.Add(elem);
					}
					else
					{
						ls = new BBList<EffectPackageElement>();
						ls.Add(elem);
						m_MyDic.Add(elem.Marker, ls);
					}

					
				}		
			}
			else
			{
				// A package id missing from the database is logged and skipped.
				Debug.LogWarning("EffectManager cannot find effect GUID: " + m_EffectPackages[j]);
			}
		}

		
		foreach(BBList<EffectPackageElement> ls in m_MyDic.Values)
		{
			foreach(EffectPackageElement elem in ls)
			{
				m_PreloadPrefabCache.Add(elem.PreFab.GetObject<GameObject>());
				m_PreloadParameterCache.Add(elem.Parameter.GetObject<EffectParameter>());
			}
		}
	}
	
	// effect spawner
	public GameObject[] SpawnEffectOnCharacter(string _effectMarker, GameObject _base, HumanoidDef.ECharType _type)
	{
		Transform  rootTrans = _base.transform;
		// The cast keeps the numeric value, so the two character-type enums must number their
		// members alike.
		EffectPackageElement.ETargetCharType targetCharType = (EffectPackageElement.ETargetCharType)_type;
		// With no EffectController, only the global conditions are checked.
		EffectController effectController = _base.GetComponentInChildren<EffectController>();

		BBList<EffectPackageElement> ls;
		BBList<GameObject>           goListEffect = new BBList<GameObject>();

		if (m_MyDic.TryGetValue(_effectMarker, out ls))
		{
			int elementCount = ls.Count;
			for (int i = 0; i < elementCount; ++i)
			{
				EffectPackageElement elem = ls[i];
				if (elem.TargetCharType == targetCharType)
				{
					Transform parentTrans = null;
					if (elem.TargetBone == EffectPackageElement.ETargetBone.Root)
					{
						parentTrans = rootTrans;
					}
					else
					{
						// The bone is found by searching the hierarchy for a child named after the
						// enum member. If no such child exists, the element is skipped.
						string boneName = System.Enum.GetName(typeof(EffectPackageElement.ETargetBone), elem.TargetBone);
						parentTrans = rootTrans.FindChildRecursive(boneName);
					}

					if (parentTrans != null && elem.PreFab != null)
					{
						if (elem.UseCondition)
						{
							if (!AreConditionsMet(elem.ConditionMode, elem.Conditions, effectController != null ? effectController.Conditions : null))
								continue;
						}
	
						GameObject instance = GameObject.Instantiate( elem.PreFab.GetObject<GameObject>() ) as  GameObject;
						if (instance != null)
						{
							// Removing the Unity "(Clone)" suffix makes the instance name match
							// its prefab.
							instance.name = instance.name.Replace("(Clone)", string.Empty);

							Transform instanceTrans = instance.transform;
							// After parenting, the local transform is reset so the effect sits
							// exactly on the bone.
							instanceTrans.parent		 = parentTrans;
							instanceTrans.localPosition  = Vector3.zero;
							instanceTrans.localRotation	 = Quaternion.identity;
							instanceTrans.localScale	 = Vector3.one;

							EffectHelper.ForwardEffectParameter(elem, instance);
							goListEffect.Add(instance);
 						}
					}
				}
			}
		}

		// An unknown marker or no matching element gives an empty array, not null.
		return goListEffect.ToArray();
	}

	public void BeginUsingEffects()
	{
		m_EffectPackages.Clear();
		// The list starts with the invalid-package id from GlobalGameIDs, before any skill
		// packages are added.
		m_EffectPackages.Add(Singleton<GlobalGameIDs>.Instance.m_invalidEffectPackage);
	}
	
	public void PrepareEffects(GameDB _gdb, GameID[] _availableSkills)
	{
		foreach(GameID id in _availableSkills)
		{
			// Ids with Guid 0 are skipped.
			if (id.Guid != 0)
				m_EffectPackages.Add(id);
		}
	}

	public void DestroyEffects()
	{
		m_EffectPackages.Clear();
	}

	public void RegisterEffect(EffectBase _fx)
	{
		m_ActiveEffects.Add(_fx);
	}
	
	public void DeregisterEffect(EffectBase _fx)
	{
		m_ActiveEffects.Remove(_fx);
	}
	
	public void DestroyActiveEffects()
	{
		foreach(EffectBase fx in m_ActiveEffects)
		{
			fx.DeregisterAndDestroy();
		}
		
		// The set is cleared after every effect has been told to deregister and destroy itself.
		m_ActiveEffects.Clear();
	}
}
