/*
 * Defines buff generators for float, int and bool stats. Each is a thin subclass of a
 * CustomBuffGenerator base that hands the base its static Generator method, the rule stat
 * collection, and the stat types that supply a buff's duration, interval and value. Each class has
 * two constructors: one aims the buff at a buff type, the other at a stat type. Generator then
 * picks the matching buff constructor by checking whether the buff type it receives is
 * EBuffType.Invalid.
 */
using Assets.Scripts.Mission.UI.LogicInterface;


namespace Assets.Scripts.Mission.Logic.Stats
{
	/// <summary>
	/// Applies the minimum between the stat value and the value specified
	/// as the buff value to the target stat.
	/// </summary>
	public class MinimumNumberBuffGenerator_float : CustomBuffGenerator_float
	{
		/// <summary>
		/// Targets a buff type. The base receives Generator as a delegate, so that static method,
		/// not this instance, decides which buff constructor runs.
		/// </summary>
		public MinimumNumberBuffGenerator_float(EBuffType _buffType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true) :
			base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
		{
			BuffType = _buffType;
		}

		/// <summary>
		/// Targets a stat type instead. Only StatType is set here, so which buff Generator produces
		/// depends on the buff type it is handed.
		/// </summary>
		public MinimumNumberBuffGenerator_float(StatTypes.EStatType _statType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true) :
		base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
		{
			StatType = _statType;
		}

		/// <summary>
		/// Builds a MinimumNumberBuff keyed on the stat when the buff type is Invalid, and on the
		/// buff type otherwise. For example, Invalid with stat type S gives new
		/// MinimumNumberBuff(S, durationType, duration, interval, value), while any other buff type
		/// B gives the overload taking B, and S is not passed on.
		/// </summary>
		private static BuffBase Generator(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, float _value, bool _doInversion)
		{
			return _buffType == EBuffType.Invalid ? new MinimumNumberBuff(_statType, _durationType, _duration, _interval, _value) : new MinimumNumberBuff(_buffType, _durationType, _duration, _interval, _value);

		}
	}

	/// <summary>
	/// Applies the minimum between the stat value and the value specified
	/// as the buff value to the target stat.
	/// </summary>

	public class MinimumNumberBuffGenerator_int : CustomBuffGenerator_int
	{
		/// <summary>
		/// Integer counterpart of the float generator, with the same pair of constructors and the
		/// same Invalid check.
		/// </summary>
		public MinimumNumberBuffGenerator_int(EBuffType _buffType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true) :
			base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
		{
			BuffType = _buffType;
		}

		public MinimumNumberBuffGenerator_int(StatTypes.EStatType _statType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true) :
		base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
		{
			StatType = _statType;
		}

		/// <summary>
		/// Makes the same choice as the float Generator, but passes the int value straight to
		/// MinimumNumberBuff.
		/// </summary>
		private static BuffBase Generator(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, int _value, bool _doInversion)
		{
			return _buffType == EBuffType.Invalid ? new MinimumNumberBuff(_statType, _durationType, _duration, _interval, _value) : new MinimumNumberBuff(_buffType, _durationType, _duration, _interval, _value);
		}
	}


	/// <summary>
	/// Generator for bool stats whose buffs are BooleanOrBuff. Its constructor pair mirrors the
	/// minimum generators, one keyed on buff type and one on stat type.
	/// </summary>
	public class BooleanOrBuffGenerator : CustomBuffGenerator_bool
	{
		public BooleanOrBuffGenerator(EBuffType _buffType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true) :
			base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
		{
			BuffType = _buffType;
		}

		public BooleanOrBuffGenerator(StatTypes.EStatType _statType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true) :
		base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
		{
			StatType = _statType;
		}

		/// <summary>
		/// Chooses between the stat-keyed and buff-keyed BooleanOrBuff constructors by testing the
		/// buff type against EBuffType.Invalid. The stat type is used only in the Invalid case.
		/// </summary>
		private static BuffBase Generator(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, bool _value, bool _doInversion)
		{
			return _buffType == EBuffType.Invalid ? new BooleanOrBuff(_statType, _durationType, _duration, _interval, _value) : new BooleanOrBuff(_buffType, _durationType, _duration, _interval, _value);
		}
	}

	/// <summary>
	/// Same shape as BooleanOrBuffGenerator, differing only in that it produces BooleanAndBuff.
	/// </summary>
	public class BooleanAndBuffGenerator : CustomBuffGenerator_bool
	{
		public BooleanAndBuffGenerator(EBuffType _buffType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true) :
			base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
		{
			BuffType = _buffType;
		}

		public BooleanAndBuffGenerator(StatTypes.EStatType _statType, BuffedReadonlyStatValueCollection _ruleStatValueCollection, StatTypes.EStatType _ruleStatBuffDuration, StatTypes.EStatType _ruleStatBuffInterval, StatTypes.EStatType _ruleStatBuffValue, bool _useSuperStats = true) :
		base(Generator, _ruleStatValueCollection, _ruleStatBuffDuration, _ruleStatBuffInterval, _ruleStatBuffValue, _useSuperStats)
		{
			StatType = _statType;
		}

		/// <summary>
		/// An Invalid buff type routes to the stat-keyed BooleanAndBuff. Any other buff type is
		/// passed through with the duration type, duration, interval and value unchanged.
		/// </summary>
		private static BuffBase Generator(IEntity _creator, EBuffType _buffType, StatTypes.EStatType _statType, EBuffDurationType _durationType, int _duration, int _interval, bool _value, bool _doInversion)
		{
			return _buffType == EBuffType.Invalid ? new BooleanAndBuff(_statType, _durationType, _duration, _interval, _value) : new BooleanAndBuff(_buffType, _durationType, _duration, _interval, _value);
		}
	}
}
