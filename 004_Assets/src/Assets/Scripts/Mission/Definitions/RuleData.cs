/*
 * Holds a singleton table of rule definitions, indexed by each definition's rule type index.
 * Definitions are read through Serialize; on read, PostConstructor derives the rule type from Name
 * and registers the definition with RuleData, which accepts it only while DefinitionManager is
 * loading. Lookups go by rule type through that table, or by GUID string through the game
 * database.
 */
using System;

using SharedBaseLib.Core;
using SharedBaseLib.Serialization;

using SolraDor.Utils;

using Database;

using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.Mission.Logic.RuleSystem;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;

using AssetBundleData;

namespace Assets.Scripts.Mission.Definitions
{
	public class RuleData : Singleton<RuleData>
	{
		/// <summary>
		/// Slot i holds the definition whose rule type index is i; slots with no definition stay
		/// null.
		/// </summary>
		private readonly BBList<RuleDefinition> m_Definitions = new BBList<RuleDefinition>();

		public IRuleDefinition GetDefinition(Enum<RuleTypes> _type)
		{
			if (!_type.IsValid)
				return null;
			int index = (int)_type;
			// Invalid or out-of-range types yield null rather than throwing.
			if (index >= 0 && index < m_Definitions.Count)
				return m_Definitions[index];
			return null;
		}

		public IRuleDefinition GetDefinition(string _guidString)
		{
			GameID gameId = Main.SafeGameDb.FindGameIdFromGuid(_guidString);
			// Skips the local table entirely; the "as" cast gives null if the found entry is not a
			// rule definition.
			return Main.SafeGameDb.GetItem<DBEntry>(gameId) as IRuleDefinition;
		}

		private void AddDefinition(RuleDefinition _definition)
		{
			// Registration outside the loading phase is silently dropped, so the table only
			// changes during definition loading.
			if (DefinitionManager.Instance.Status != DefinitionManager.EStatus.Loading)
				return;
			int index = _definition.Type.Index;
			// Pads with nulls so the index is addressable, e.g. count 2 and index 5 appends four
			// nulls, giving count 6.
			while (m_Definitions.Count <= index)
				m_Definitions.Add(null);
			m_Definitions[(int)_definition.Type] = _definition;
		}

        [Database("RuleDefinition")] 
        public class RuleDefinition : DataWithStats.DefinitionWithStats, IRuleDefinition
        {
            public static readonly IStatsHelper[] StatsHelpers = new IStatsHelper[] { StatsHelper<RulesStatsHelper>.Instance };
            public RuleDefinition(AssetBundleInfo _assetBundleInfo)
                : base(StatsHelpers, _assetBundleInfo, true) {}

            public override void Serialize(DataSerializerBase _s)
            {
                base.Serialize(_s);
                EffectPackageGameID = SerializeGameID("EffectPackageGameID", _s, this, EffectPackageGameID);
                m_ClassType = _s.SerializeType("ClassType", m_ClassType);
                // Runs only after base.Serialize and the two fields above, so Name and ClassType
                // are already read when the type is derived.
                if (_s.Mode == EMode.Read)
                    PostConstructor();
            }

            public Enum<RuleTypes> Type { get { return m_Type; } }
            public Enum<UI.LogicInterface.SkillTypes> SkillType { get { return m_SkillType; } }
            public GameID EffectPackageGameID { get { return m_EffectPackageGameID; } protected set { m_EffectPackageGameID = value; } } 
            public Type ClassType { get { return m_ClassType; } } 
            public override Type InstanceType { get { return m_ClassType; } }

			public override void InitializePass1()
			{
				base.InitializePass1();
				InitializeMutables();
			}

			public void SetSkillType(Enum<SkillTypes> _skillType)
			{
				m_SkillType = _skillType;
			}

            protected void PostConstructor()
			{
				// Rule type comes from Name, so two definitions with the same Name map to the same
				// slot and the later one replaces the earlier.
				m_Type = Enum<RuleTypes>.GetOrAdd(Name);
				if(RuleData.IsAvailable) RuleData.Instance.AddDefinition(this);
            }

            protected Type m_ClassType;
            protected Enum<RuleTypes> m_Type;

            private GameID m_EffectPackageGameID;
			private Enum<SkillTypes> m_SkillType;
		}

        public interface IRuleDefinition : Data.IDefinition, DataWithStats.IDefinitionWithStats, IReadonlyStatValueCollection 
        {
            Enum<RuleTypes> Type { get; }
			Enum<UI.LogicInterface.SkillTypes> SkillType { get; }
            GameID EffectPackageGameID { get; }
            Type ClassType { get; }
        }
	}
}
