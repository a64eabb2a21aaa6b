/*
 * Holds every skill definition registered during definition loading and answers lookups by skill
 * type, by database GUID with a rank, and by interaction reason. Rank clones arrive through
 * AddDefinition and AddApproachSkill, which only accept entries while the DefinitionManager is
 * initializing. It also converts between skill strings of the form name::value and their parts.
 * Stat previews are built by creating a skill's rule, reading the first unconditional number buff
 * it produces and caching the result.
 */
namespace Assets.Scripts.Mission.Definitions
{
    using Assets.Scripts.Mission.Logic;
    using Assets.Scripts.Mission.Logic.Stats;
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.Logic.RuleSystem;
    using Assets.Scripts.Mission.Logic.RuleSystem.Rules;
    using static Assets.Scripts.Mission.Motion.TargetApproacher;
    using Assets.Scripts.Mission.UI.LogicInterface;
    using Assets.Scripts.Mission.Utilities;
    using System;
    using SolraDor.Utils;
    using System.Collections.ObjectModel;
    using AcierProtocol;
    using SharedBaseLib.Core;
    using SharedBaseLib.Serialization;

    using GameID =  global::Database.GameID;
    using UnityResource = global::Database.UnityResource;
    using DBEntry = global::Database.DBEntry;
    using LocaKey = global::Database.LocaKey;

    // Description: Definition of skills, monolytical for all skills.
    public partial class SkillData : Singleton<SkillData>
    {
        /// <summary>
        /// Read-only wrappers over the live lists, built once in the constructor, so callers see
        /// later additions but cannot change the lists.
        /// </summary>
        private readonly ReadOnlyCollection<ISkillDefinition> m_ActiveSkillDefinitionsAccess;

        private readonly ReadOnlyCollection<IApproachSkillDefinition> m_ApproachSkillDefinitionsAccess;

        // collections

        private readonly BBList<SkillData.SkillDefinition> m_Definitions = new BBList<SkillData.SkillDefinition>();

        /// <summary>
        /// One slot per interaction reason, indexed by its integer value; holds the rank-0 approach
        /// skill registered last for that reason.
        /// </summary>
        private readonly SkillData.ApproachSkillDefinition[] m_SkillDefinitionsByInteractionReason = new SkillData.ApproachSkillDefinition[22];

        /// <summary>
        /// Definitions whose activation type lies fully inside the Actives mask, in registration
        /// order.
        /// </summary>
        private readonly BBList<ISkillDefinition> m_ActiveSkillDefinitions = new BBList<ISkillDefinition>();

        /// <summary>
        /// Rank-0 approach skills, kept sorted by ascending Priority.
        /// </summary>
        private readonly BBList<IApproachSkillDefinition> m_ApproachSkillDefinitions = new BBList<IApproachSkillDefinition>();

        public SkillData()
        {
            m_ActiveSkillDefinitionsAccess = new ReadOnlyCollection<ISkillDefinition>(m_ActiveSkillDefinitions);
            m_ApproachSkillDefinitionsAccess = new ReadOnlyCollection<IApproachSkillDefinition>(m_ApproachSkillDefinitions);
        }

        #region Public staticy things

        /// <summary>
        /// Shared buffer reused by ParseSkillString; its contents are copied to a new array before
        /// returning.
        /// </summary>
        private static BBList<float> s_parameters = new BBList<float>();
        /// <summary>
        /// Turns a zero-based rank into a two-digit one-based suffix: rank 0 gives "X_01", rank 9
        /// gives "X_10".
        /// </summary>
        public static string FormatSkillName(string _baseName, int _rank)
        {
            return string.Format("{0}_{1:D2}", _baseName, _rank + 1);
        }

        /// <summary>
        /// Returns a skill definiton for a given SkillType.
        /// </summary>
        /// <param name="_type">SkillType.</param>
        /// <returns>SkillDefinition.</returns>
        public ISkillDefinition GetDefinition(Enum<SkillTypes> _type)
        {
            // Invalid types give null; a valid type reads the slot at its index, which holds null
            // for indices skipped during registration.
            if (!_type.IsValid)
            {
                return null;
            }
            return m_Definitions[(int)_type];
        }

        /// <summary>
        /// Returns a rank of a skill if GUID is given..
        /// </summary>
        /// <param name="_guidString">GUID of a skill database object</param>
        /// <param name="_rank">Rank. 1..</param>
        /// <returns>SkillDefinition. Null if the GUID is not valid or rank is incorrect or wrong type of the db enty.</returns>
        public ISkillDefinition GetDefinition(string _guidString, int _rank = 1)
        {
            // Resolves the GUID to its database entry, which must itself be a skill definition,
            // before picking the rank clone by name.
            GameID SkillGUID = Main.SafeGameDb.FindGameIdFromGuid(_guidString);

            ISkillDefinition def = Main.SafeGameDb.GetItem<DBEntry>(SkillGUID) as ISkillDefinition;
            
            if (def != null)
            {
                // _rank is one-based here and converted to the zero-based rank FormatSkillName
                // expects. Example: a skill with MaxRank 3 and _rank 2 is looked up as "X_02"; a
                // skill with MaxRank 0 ignores _rank and uses its plain name.
                Enum<SkillTypes> SkillRankEnum = new Enum<SkillTypes>(def.MaxRank == 0 ? def.Name : FormatSkillName(def.Name, _rank - 1));

                if (SkillRankEnum.IsValid)
                {
                    ISkillDefinition _SkillDefinitionRank = Singleton<SkillData>.Instance.GetDefinition(SkillRankEnum);
                    if (_SkillDefinitionRank != null)
                    {
                        return _SkillDefinitionRank;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Splits on "::" and skips the first segment, the skill name. Example: "X::1.5::a::2"
        /// gives parameters [1.5, 2], because segments that do not parse as float are dropped. The
        /// skill type is taken from the whole string through ToEnum.
        /// </summary>
        public Enum<SkillTypes> ParseSkillString(string _skillString, out float[] _parameters)
        {
            s_parameters.Clear();
            string[] splittedSkillString = _skillString.Split(new string[] { "::" }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 1; i < splittedSkillString.Length; i++)
            {
                float fValue = 0.0f;
                if (float.TryParse(splittedSkillString[i], out fValue))
                {
                    s_parameters.Add(fValue);
                }
            }

            _parameters = s_parameters.ToArray();
            return _skillString.ToEnum<SkillTypes>();
        }

        /// <summary>
        /// Gets the buffed approach skill definition registered for the given interaction reason. Computational expensive because buffed skills have to be generated.
        /// </summary>
        /// <param name="_reason">Interaction reason.</param>
        /// <param name="_skillsCarrier">Skills carrier whose buffs are applied.</param>
        /// <returns>The buffed approach skill definition for the given interaction reason or null if no such skill exists.</returns>
        public IApproachSkillDefinition GetBuffedApproachSkillDefinition(EInteractionReason _reason, ISkillsCarrier _skillsCarrier)
        {
            // Invalid has no slot and is rejected first; otherwise the rank-0 skill for the reason
            // is found and replaced by the carrier's buffed definition of that type.
            if (_reason == EInteractionReason.Invalid)
            {
                return null;
            }

            ApproachSkillDefinition skill = m_SkillDefinitionsByInteractionReason[(int)_reason];
            return skill == null ? null : (IApproachSkillDefinition)_skillsCarrier.Skills.GetBuffedSkillDefinition(skill.Type);
        }

        /// <summary>
        /// Gets the active skill definitions.
        /// </summary>
        /// <value>The active skill definitions.</value>
        public ReadOnlyCollection<ISkillDefinition> ActiveSkillDefinitions
        {
            get
            {
                return m_ActiveSkillDefinitionsAccess;
            }
        }

        /// <summary>
        /// Gets the approach skill definitions.
        /// </summary>
        /// <value>The approach skill definitions.</value>
        public ReadOnlyCollection<IApproachSkillDefinition> ApproachSkillDefinitions
        {
            get
            {
                return m_ApproachSkillDefinitionsAccess;
            }
        }

        /// <summary>
        /// Builds the "name::value" form that ParseSkillString reads back; gives an empty string
        /// when the GUID does not lead to a SkillDefinition.
        /// </summary>
        public string MakeSkillString(string _skillGuid, float _effectValue)
        {
            GameID SkillGUID = Main.SafeGameDb.FindGameIdFromGuid(_skillGuid);
            SkillDefinition def = Main.SafeGameDb.GetItem<SkillDefinition>(SkillGUID);
            if (def != null)
            {
                return string.Format("{0}::{1}", def.Name, _effectValue);
            }
            return string.Empty;
        }

        /// <summary>
        /// Static cache keyed by skill string plus "_inverted" when inversion is asked for; failed
        /// previews are stored as null.
        /// </summary>
        private static readonly BBDictionary<string, SkillPreview> s_SkillPreviewCache = new BBDictionary<string, SkillPreview>();

        /// <summary>
        /// Summary of one number buff: the stat it changes, the rule stat that supplies its value,
        /// its size, and whether it adds or multiplies.
        /// </summary>
        public class SkillPreview
        {
            public enum EBonusType
            { 
                Invalid,
                Additive,
                Multiplicative,
            }

            public SkillPreview(Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType _statType, Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType _ruleStatType, float _magnitude, EBonusType _bonusType)
            {
                StatType = _statType;
                RuleStatType = _ruleStatType;
                Magnitude = _magnitude;
                BonusType = _bonusType;
            }

            public Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType StatType { get; private set; }

            public Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType RuleStatType { get; private set; }
            
            public float Magnitude { get; private set; }

            public EBonusType BonusType { get; private set; }
        }

        /// <summary>
        /// Tries to extract the first relevant number buff from a skill. This method returns null if something
        /// went wrong when trying to make a preview for the described skill.
        /// </summary>
        public SkillPreview GetSkillPreview(string _skillGuid, float _effectValue, bool _doInversion)
        {
            // An unknown GUID becomes an empty skill string, which the overload below then
            // handles.
            return GetSkillPreview(MakeSkillString(_skillGuid, _effectValue), _doInversion);
        }

        /// <summary>
        /// Tries to extract the first relevant number buff from a skill. This method returns null if something
        /// went wrong when trying to make a preview for the described skill.
        /// </summary>
        public SkillPreview GetSkillPreview(string _skillString, bool _doInversion)
        {
            SkillPreview retval = null;
            // The inversion flag is part of the key because it changes the buffs that are made.
            string sCacheKey = _skillString + (_doInversion ? "_inverted" : string.Empty);
            if (s_SkillPreviewCache.TryGetValue(sCacheKey, out retval))
            {
                return retval;
            }
            float[] fParams = null;
            Enum<SkillTypes> skillTypesEnum = ParseSkillString(_skillString, out fParams);
            ISkillDefinition skillDef = skillTypesEnum.GetDefinition();
            if (skillDef != null)
            {
				// The rule is created with its rule definition and the parsed parameters as
				// constructor arguments; a rule that is not a passive stat modifier for player
				// characters gives null and no preview.
				PassiveStatModifierRuleBase<PlayerCharacter> ruleInstance = Activator.CreateInstance(skillDef.RuleDefinition.InstanceType, skillDef.RuleDefinition, fParams) as PassiveStatModifierRuleBase<PlayerCharacter>;
                if (ruleInstance != null && ruleInstance.BuffGenerator != null)
                {
                    INumberBuff numberBuffPreview = null;
                    BBList<IBuff> previewBuffs = new BBList<IBuff>();
                    // Buffs are made with both context arguments null, only to read their values.
                    ruleInstance.BuffGenerator.MakeBuffs(previewBuffs, null, null, _doInversion);
                    for (int buffIter = 0; buffIter < previewBuffs.Count; ++buffIter)
                    {
                        INumberBuff numberBuff = previewBuffs[buffIter] as INumberBuff;
                        // Takes the first number buff with no activity predicate, so one that
                        // applies without a condition.
                        if (numberBuff != null && numberBuff.IsActivePredicate == null)
                        {
                            numberBuffPreview = numberBuff;
                            break;
                        }
                    }
                    if (numberBuffPreview != null)
                    {
                        // A number buff that is neither additive nor multiplicative keeps Invalid.
                        SkillPreview.EBonusType bonusType = SkillPreview.EBonusType.Invalid;

                        if (numberBuffPreview is IAdditiveNumberBuff)
                        {
                            bonusType = SkillPreview.EBonusType.Additive;
                        }
                        else if (numberBuffPreview is IMultiplicativeNumberBuff)
                        {
                            bonusType = SkillPreview.EBonusType.Multiplicative;
                        }

                        retval = new SkillData.SkillPreview(numberBuffPreview.StatType, ruleInstance.BuffGenerator.ValueRuleStat, numberBuffPreview.Magnitude, bonusType);
                    }
                }
            }
            // Stored even when null, so a skill that yields no preview is not rebuilt on the next
            // call.
            s_SkillPreviewCache[sCacheKey] = retval;
            return retval;
        }

        #region Internal part
        /// <summary>
        /// Ignored unless the DefinitionManager is initializing. The list grows with nulls until
        /// the type's index fits: with 3 entries and index 5, three nulls are added and the last is
        /// then replaced by this definition.
        /// </summary>
        private void AddDefinition(SkillDefinition _definition)
        {
            if (DefinitionManager.Instance.Status != DefinitionManager.EStatus.Initializing)
            {
                return;
            }

            var typeIndex = _definition.Type.Index;
            while (m_Definitions.Count <= typeIndex)
            {
                m_Definitions.Add(null);
            }

            m_Definitions[(int)_definition.Type] = _definition;

            // Active means every set flag of the activation type is inside the Actives mask; an
            // activation type of 0 also passes this test.
            if ((_definition.ActivationType & ESkillActivationType.Actives) == _definition.ActivationType)
            {
                m_ActiveSkillDefinitions.Add(_definition);
            }
        }
        private void AddApproachSkill(ApproachSkillDefinition _definition)
        {
            if (DefinitionManager.Instance.Status != DefinitionManager.EStatus.Initializing)
            {
                return;
            }

            // Only rank 0 is kept, so each approach skill appears once; a later skill with the
            // same interaction reason takes over the lookup slot while both stay in the list.
            if (_definition.Rank == 0)
            {
                m_SkillDefinitionsByInteractionReason[(int)_definition.InteractionReason] = _definition;
                m_ApproachSkillDefinitions.Add(_definition);
                // Re-sorted on each add to keep ascending Priority order.
                m_ApproachSkillDefinitions.Sort((l, r) => { return l.Priority.CompareTo(r.Priority); });
            }
        }
        #endregion

        #endregion
    }
}
