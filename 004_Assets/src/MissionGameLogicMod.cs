/*
 * Applies mission-scoped changes to combat and player health on activation. For the
 * kill-token-kill flag, a static reference count keeps the value that was in effect before the
 * first active modifier. Each deactivation decrements the count, and the last one restores that
 * value, so overlapping modifiers keep the baseline. Health can be set to a percentage of the
 * player's max health on activation, and it is not restored afterwards.
 */
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Network.Missions.Mission.Data;
using SharedBaseLib.Core;
using Assets.Scripts.Mission.Logic.Combat;

public class MissionGameLogicMod : MissionBase<MissionGameLogicModData>
{
	public enum ELogicValue
	{
		KillTokenKill,
		SetHealthPercent
	}

	/// <summary>
	/// Number of active modifiers for one setting, and the value the setting had before the first
	/// of them.
	/// </summary>
	private class Counter
	{
		public int Count = 1;

		public object Default { get; private set; }

		public Counter(object _value)
		{
			Default = _value;
		}
	}

	/// <summary>
	/// Keyed by ELogicValue cast to int and shared by all instances.
	/// </summary>
	private static BBDictionary<int, Counter> s_logicStateCounter = new BBDictionary<int, Counter>();

	public override void OnActivate()
	{
		base.OnActivate();
		// Null means the combat setting is left untouched. Deactivation uses the same test, so
		// Register and Unregister stay paired.
		if (Data.Combat.KillTokenKill != MissionGameLogicModContent.EBool.Null)
		{
			// Register must run before the overwrite so that the original value is captured.
			Register(ELogicValue.KillTokenKill, CombatController.Instance.EnableKillTokenKillRuntime);
			CombatController.Instance.EnableKillTokenKillRuntime = Data.Combat.KillTokenKill == MissionGameLogicModContent.EBool.True;
		}
		if (Data.Health.SetHealthPercentage == MissionGameLogicModContent.EBool.True)
		{
			float maxHealth = LogicMain.PlayerEntity.EntityStats.Get_float(EStatType.Character_Conflict_ActualMaxHealth);
			// Example: a max health of 200 and a Percentage of 25 set health to 50.
			LogicMain.PlayerEntity.EntityStats.Set_float(EStatType.Character_Conflict_Health, maxHealth * Data.Health.Percentage / 100f);
		}
	}

	private static void Register(ELogicValue _type, object _value)
	{
		if (!s_logicStateCounter.ContainsKey((int)_type))
		{
			s_logicStateCounter[(int)_type] = new Counter(_value);
		}
		else
		{
			s_logicStateCounter[(int)_type].Count++;
		}
	}

	public override void OnDeactivate()
	{
		base.OnDeactivate();
		if (Data.Combat.KillTokenKill != MissionGameLogicModContent.EBool.Null)
		{
			CombatController.Instance.EnableKillTokenKillRuntime = Unregister(ELogicValue.KillTokenKill, CombatController.Instance.EnableKillTokenKillRuntime);
		}
	}

	/// <summary>
	/// Example: two modifiers activate over an original false, giving a count of 2. The first
	/// deactivation leaves 1 and returns the current value unchanged. The second drops the count to
	/// 0, removes the entry and returns false.
	/// </summary>
	private static T Unregister<T>(ELogicValue _key, T _value)
	{
		Counter counter = s_logicStateCounter[(int)_key];
		counter.Count--;
		if (counter.Count <= 0)
		{
			T result = (T)counter.Default;
			s_logicStateCounter.Remove((int)_key);
			return result;
		}
		return _value;
	}
}
