/*
 * Declares the contracts of the buffed stat layer: buffs, the generators that produce them, and
 * read-only views onto stat values. An IBuffGenerator writes IBuff objects for a creator and a
 * target into a list the caller supplies, and it holds a settable IsActivePredicate with the same
 * signature as the read-only one each buff exposes. Stats are read through
 * IBuffedStatsCollectionHandle, a disposable handle with typed getters keyed by stat type. Single
 * and collection stat values expose typed accessors, plus CopyTo into an IStatValueWrapper.
 */
using System;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.BuffData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI.LogicInterface;
using SharedBaseLib.Core;
using UnityEngine;


namespace Assets.Scripts.Mission.Logic.Stats
{
	/// <summary>
	/// ICloneable and IComparable&lt;IBuff&gt; let buff lists be copied and sorted with the default
	/// comparer; StartTurn, TurnDuration and TurnInterval are plain int turn counts.
	/// </summary>
	public interface IBuff : ICloneable, IComparable<IBuff>
	{
		EBuffType Type { get; }

		IBuffDefinition Definition { get; }

		StatTypes.EStatType StatType { get; }

		EBuffDurationType DurationType { get; }

		int StartTurn { get; }

		int TurnDuration { get; }

		int TurnInterval { get; }

		bool IsRunning { get; }

		bool GetIsActive(IEntity _carrier);

		int Priority { get; }

		Func<IEntity, IBuff, bool> IsActivePredicate { get; }

		bool Apply(IEntity _entity, IStatValueWrapper _wrapper, float _payload);

		void Abort();
	}

	public interface IBuffGenerator
	{
		/// <summary>
		/// Both overloads return nothing and write into _result, so the caller owns the list; the
		/// shorter overload has no _doInversion argument.
		/// </summary>
		void MakeBuffs(BBList<IBuff> _result, IEntity _creator, IEntity _targetEntity, bool _doInversion);

		void MakeBuffs(BBList<IBuff> _result, IEntity _creator, IEntity _targetEntity);

		Func<IEntity, IBuff, bool> IsActivePredicate { get; set; }
	}

	/// <summary>
	/// Implements IDisposable, so it fits a using block around a batch of reads.
	/// </summary>
	public interface IBuffedStatsCollectionHandle : IDisposable
	{
		bool Get_bool(StatTypes.EStatType _statType);
		float Get_float(StatTypes.EStatType _statType);
		int Get_int(StatTypes.EStatType _statType);
		string Get_String(StatTypes.EStatType _statType);
		bool HasStat(StatTypes.EStatType _statType);
		BuffedReadonlyStatValueCollection StatValueCollection { get; }
	}

	public interface IEnumStatValueWrapper : IStatValueWrapper
	{
		Type EnumType { get; }
	}

	public interface IManagedStatValueBase : IReadonlyStatValueBase, IStatValueBase, SharedBaseLib.Serialization.IDataSerializable
	{
		void Reset();
	}

	public interface INumberBuff : IBuff
	{
		float Magnitude { get; }
	}

	/// <summary>
	/// Indexed getters take _idx from 0 to Count - 1; the GetValuesCopy methods return arrays, and
	/// CopyTo writes the element at _idx into a wrapper.
	/// </summary>
	public interface IReadonlyStatCollectionValue : IReadonlyStatValueBase
	{
		int Count { get; }

		bool Contains_int(int _value);

		bool Contains_float(float _value);

		bool Contains_bool(bool _value);

		bool Contains_string(string _value);

		int Get_int(int _idx);

		float Get_float(int _idx);

		bool Get_bool(int _idx);

		string Get_string(int _idx);

		int[] GetValuesCopy_int();

		float[] GetValuesCopy_float();

		bool[] GetValuesCopy_bool();

		string[] GetValuesCopy_string();

		void CopyTo(IStatValueWrapper _wrapper, int _idx);
	}

	/// <summary>
	/// Value_number is a float view alongside Value_int and Value_float, and HasEqualValue compares
	/// against a wrapper rather than another stat value.
	/// </summary>
	public interface IReadonlyStatValue : IReadonlyStatValueBase
	{
		int Value_int { get; }

		float Value_float { get; }

		bool Value_bool { get; }

		string Value_string { get; }

		EntityId Value_EntityId { get; }

		Vector3 Value_Vector3 { get; }

		float Value_number { get; }

		void CopyTo(IStatValueWrapper _wrapper);

		bool HasEqualValue(IStatValueWrapper _statValueWrapper);
	}
}
