/*
 * Defines the shared part of character definitions on top of entity definitions with stats. During
 * InitializePass1 it turns the character's skill strings and rule names into a list of rule
 * definitions with parameters. BuildRulesCollection later builds a RulesCollection from that list,
 * once. PostConstructor copies the fallback display name, portrait name keys and two position
 * offsets out of the stat collection. A static table maps idle types to animator state hashes, and
 * two idle types pick a random state on each call. Subclasses choose the idle types and may change
 * how skills are added or how hashes are chosen.
 */
using System.Collections.ObjectModel;
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.RuleSystem;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.Mission.Definitions
{
    public static class CharacterData
    {
        public abstract class CharacterDefinition : EntityData.EntityDefinition, ICharacterDefinition
        {
            /// <summary>
            /// The read-only wrapper is created once over the list below; ReadOnlyCollection wraps
            /// rather than copies, so later Adds show through it.
            /// </summary>
            private readonly ReadOnlyCollection<RulesCollection.RuleParamPair> m_ComplementedRuleDefinitionsAccess;
            private readonly BBList<RulesCollection.RuleParamPair> m_ComplementedRuleDefinitions = new BBList<RulesCollection.RuleParamPair>();

            /// <summary>
            /// Built the same way as the rule wrapper: a read-only view over the key list that
            /// fills in PostConstructor.
            /// </summary>
            private readonly ReadOnlyCollection<int> m_PortraitDisplayNameLocaKeysAccess;
            private readonly BBList<int> m_PortraitDisplayNameLocaKeys = new BBList<int>();

            /// <summary>
            /// Each concrete character type supplies its own idle choices.
            /// </summary>
            public abstract IdleType DefaultIdleType { get; }

            public abstract IdleType TransitionIdleType { get; }

            public abstract IdleType GetIdleType(AcierProtocol.ENpcIdleCategory _category);

            protected CharacterDefinition(IStatsHelper[] _statsHelpers, AssetBundleData.AssetBundleInfo _assetBundleInfo)
                : base(_statsHelpers, _assetBundleInfo)
            {
                m_ComplementedRuleDefinitionsAccess = new ReadOnlyCollection<RulesCollection.RuleParamPair>(m_ComplementedRuleDefinitions);
                m_PortraitDisplayNameLocaKeysAccess = new ReadOnlyCollection<int>(m_PortraitDisplayNameLocaKeys);
            }

            public override void Serialize(SharedBaseLib.Serialization.DataSerializerBase _s)
            {
                base.Serialize(_s);

                // The same key strings serve for reading and writing the GameIDs.
                HumanoidGameID = SerializeGameID("HumanoidGameID", _s, this, HumanoidGameID);
                ColorSet = SerializeGameID("ColorSet", _s, this, ColorSet);
            }

            public global::Database.GameID HumanoidGameID { get; set; }
            public global::Database.GameID ColorSet { get; set; }

            public string DisplayNameFallback { get; private set; }
            public ReadOnlyCollection<int> PortraitDisplayNameLocaKeys { get { return m_PortraitDisplayNameLocaKeysAccess; } }

            public Vector3 DetectionCastOffset { get; protected set; }

            public Vector3 DefaultProjectileSpawnOffset { get; protected set; }

            public ReadOnlyCollection<RulesCollection.RuleParamPair> ComplementedRuleDefinitions
            {
                get
                {
                    return m_ComplementedRuleDefinitionsAccess;
                }
            }

            /// <summary>
            /// By default this uses the static table; a subclass may override it to choose another
            /// state.
            /// </summary>
            public virtual AnimatorStateMachineStatic.StateHashValue GetStateHash(IdleType _idleType)
            {
                return GetStateHashStatic(_idleType);
            }

            public RulesCollection RulesCollection { get; private set; }

            /// <summary>
            /// Only crowd characters allow their logic update to be skipped.
            /// </summary>
            public override bool SkipLogicUpdateAllowed
            {
                get
                {
                    return EntityType == EType.CrowdCharacter;
                }
            }

            /// <summary>
            /// The base pass runs first and then the rule list is filled; the list must be complete
            /// before BuildRulesCollection is called.
            /// </summary>
            public override void InitializePass1()
            {
                base.InitializePass1();
                ComplementRuleDefinitions();
            }

            public override void InitializePass2()
            {
                base.InitializePass2();
            }

            protected void ComplementRuleDefinitions()
            {
                // Takes a string copy of the Character_Skills values, so the loop does not read
                // the live collection.
                string[] skillsArray = m_StatValueCollection.GetReadonlyStatCollectionValue(EStatType.Character_Skills).GetValuesCopy_string();

                for (int stringIdx = 0; stringIdx < skillsArray.Length; ++stringIdx)
                {
                    string skillStr = skillsArray.GetValue(stringIdx).ToString();
                    // Empty entries in the skills list are skipped.
                    if (string.IsNullOrEmpty(skillStr))
                        continue;

                    float[] parameter;
                    // ParseSkillString returns the skill type and writes the skill's numeric
                    // parameters to parameter. Strings that give an invalid type are dropped
                    // without notice.
                    Enum<SkillTypes> skillType = SolraDor.Utils.Singleton<SkillData>.Instance.ParseSkillString(skillStr, out parameter);

                    if (skillType.IsValid)
                    {
                        var skillDefinition = skillType.GetDefinition();
                        // This goes through a virtual hook so subclasses can also use the raw
                        // skill string.
                        AddToComplementedRuleCollection(skillStr, skillDefinition, parameter);
                    }
                }

                // Each name in Character_Rules is converted to a RuleTypes value and added with no
                // parameters.
                var rulesCollection = m_StatValueCollection.GetReadonlyStatCollectionValue(EStatType.Character_Rules);
                for (int ruleIdx = 0; ruleIdx < rulesCollection.Count; ++ruleIdx)
                {
                    var ruleDefinition = (rulesCollection.Get_string(ruleIdx).ToEnum<RuleTypes>()).GetDefinition();
                    m_ComplementedRuleDefinitions.Add(new RulesCollection.RuleParamPair { RuleDefinition = ruleDefinition });
                }

            }

            /// <summary>
            /// The collection is built only on the first call; entries added to the list afterwards
            /// do not reach it.
            /// </summary>
            internal void BuildRulesCollection()
            {
                if (RulesCollection == null)
                {
                    RulesCollection = new RulesCollection(m_ComplementedRuleDefinitions);
                }
            }

            protected virtual void PostConstructor()
            {
                // Reads the fallback name as a stat string; it is not localized here.
                DisplayNameFallback = m_StatValueCollection.Get_String(EStatType.Entity_DisplayNameFallback).ToString();

                var portraitDisplayNameLocaKeyCollection = m_StatValueCollection.GetReadonlyStatCollectionValue(EStatType.Character_PortraitDisplayNameLocaKeys);
                // Each int in Character_PortraitDisplayNameLocaKeys is appended in stat order to
                // the list behind PortraitDisplayNameLocaKeys.
                for (int portraitNameKeyIdx = 0; portraitNameKeyIdx < portraitDisplayNameLocaKeyCollection.Count; ++portraitNameKeyIdx)
                {
                    m_PortraitDisplayNameLocaKeys.Add(portraitDisplayNameLocaKeyCollection.Get_int(portraitNameKeyIdx));
                }

                DetectionCastOffset = m_StatValueCollection.Get_Vector3(EStatType.Character_DetectionCastOffset);
                DefaultProjectileSpawnOffset = m_StatValueCollection.Get_Vector3(EStatType.Character_DefaultProjectileSpawnOffset);
            }

            /// <summary>
            /// The default ignores the skill string and adds every rank of the skill.
            /// </summary>
            protected virtual void AddToComplementedRuleCollection(string _skillStr, SkillData.ISkillDefinition _skillDefinition, System.Collections.Generic.IList<float> _parameter)
            {
                AddToComplementedRuleCollectionInternal(_skillDefinition, _parameter);
            }

            protected void AddToComplementedRuleCollectionInternal(SkillData.ISkillDefinition _skillDefinition, System.Collections.Generic.IList<float> _parameter)
            {
                // The loop includes MaxRank itself. For example, MaxRank 2 adds ranks 0, 1 and 2,
                // which is three rules, and all three share the same parameter list.
                int rank = _skillDefinition.MaxRank;

                for (int rule = 0; rule <= rank; rule++)
                {
                    // Each rank's definition is found by stepping rule places forward from the
                    // base skill type.
                    var ruleDefinition = SolraDor.Utils.Singleton<SkillData>.Instance.GetDefinition(_skillDefinition.BaseSkillType.Plus(rule));

                    m_ComplementedRuleDefinitions.Add(new RulesCollection.RuleParamPair { RuleDefinition = ruleDefinition.RuleDefinition, Parameters = _parameter });
                }
            }
        }

        public interface ICharacterDefinition : Data.IDefinition, DataWithStats.IDefinitionWithStats, EntityData.IEntityDefinition, IRulesCollectionCarrier
        {
            global::Database.GameID HumanoidGameID { get; }
            global::Database.GameID ColorSet { get; }

            IdleType DefaultIdleType { get; }
            IdleType TransitionIdleType { get; }


            string DisplayNameFallback { get; }
            ReadOnlyCollection<int> PortraitDisplayNameLocaKeys { get; }

            Vector3 DetectionCastOffset { get; }

            Vector3 DefaultProjectileSpawnOffset { get; }

            ReadOnlyCollection<RulesCollection.RuleParamPair> ComplementedRuleDefinitions { get; }


            IdleType GetIdleType(AcierProtocol.ENpcIdleCategory _category);
            AnimatorStateMachineStatic.StateHashValue GetStateHash(IdleType _idleType);
        }

        /// <summary>
        /// Has 108 slots indexed by IdleType; idle types not set in the static constructor keep the
        /// array's default element.
        /// </summary>
        private static readonly AnimatorStateMachineStatic.StateHashValue[] m_idleStateHashes = new AnimatorStateMachineStatic.StateHashValue[108];

        /// <summary>
        /// Several idle types share a state on purpose. Strained, Neutral and both StandAndNodInactive
        /// types all use State_LowProfile_Idle_Footm.
        /// </summary>
        static CharacterData()
        {
            m_idleStateHashes[(int)IdleType.HighProfile] = AnimationStateHashes.State_HighProfile_Idle_Footl;
            m_idleStateHashes[(int)IdleType.Strained] = AnimationStateHashes.State_LowProfile_Idle_Footm;
            m_idleStateHashes[(int)IdleType.Neutral] = AnimationStateHashes.State_LowProfile_Idle_Footm;
            m_idleStateHashes[(int)IdleType.CountingMale] = AnimationStateHashes.State_Npc_Idle_Count;

            m_idleStateHashes[(int)IdleType.SittingCrossedLeg] = AnimationStateHashes.State_Npc_Idle_Sit_Crossed_Legs;
            m_idleStateHashes[(int)IdleType.StandingAndWaitingMale] = AnimationStateHashes.State_Npc_Idle_StandAndWaitMale_01;
            m_idleStateHashes[(int)IdleType.StandingAndTalkingMale] = AnimationStateHashes.State_Npc_Idle_StandAndTalkMale_01;
            m_idleStateHashes[(int)IdleType.StandingAndArgumentMale] = AnimationStateHashes.State_Npc_Idle_StandAndArgumentMale_02;
            m_idleStateHashes[(int)IdleType.StandActArrogantMale] = AnimationStateHashes.State_Npc_Idle_StandActArrogantMale_01;
            m_idleStateHashes[(int)IdleType.SittingOnGroundTalkingMale] = AnimationStateHashes.State_Npc_Idle_SittingOnGroundTalkingMale;
            m_idleStateHashes[(int)IdleType.AdvertisingMale] = AnimationStateHashes.State_Npc_Idle_AdvertisingGoodsMale;
            m_idleStateHashes[(int)IdleType.StandAndNodInactiveMale] = AnimationStateHashes.State_LowProfile_Idle_Footm;

            m_idleStateHashes[(int)IdleType.StandingAndWaitingFemale] = AnimationStateHashes.State_Npc_Idle_StandAndWaitFemale_Base;

            m_idleStateHashes[(int)IdleType.StandAndNodInactiveFemale] = AnimationStateHashes.State_LowProfile_Idle_Footm;
            m_idleStateHashes[(int)IdleType.StandingAndListeningFemale] = AnimationStateHashes.State_Npc_Idle_StandAndListenFemale_Base;

            m_idleStateHashes[(int)IdleType.SearchingMaleDownToEarth] = AnimationStateHashes.State_Npc_Idle_Searching_Base;

            m_idleStateHashes[(int)IdleType.CheeringJoy] = AnimationStateHashes.State_Npc_Idle_Cheer_Joy_01;
            m_idleStateHashes[(int)IdleType.DoctorWaiting] = AnimationStateHashes.State_DoctorIdle_DoctorWait_1;

        }

        /// <summary>
        /// Most idle types are a direct table lookup. CapturedNpcMale and Shocked instead draw an
        /// index from the shared LogicMain.Random, so two calls for the same type can return
        /// different states and each call moves the random sequence on.
        /// </summary>
        public static AnimatorStateMachineStatic.StateHashValue GetStateHashStatic(IdleType _idleType)
        {
            if (_idleType == IdleType.CapturedNpcMale)
            {
                var randomIdx = LogicMain.Random.Rand(0, AnimationStateHashes.States_CapturedNpcIdle.Length - 1);
                return AnimationStateHashes.States_CapturedNpcIdle[randomIdx];
            }

            if (_idleType == IdleType.Shocked)
            {
                var randomIdx = LogicMain.Random.Rand(0, AnimationStateHashes.States_Idle_Shocked_Loop.Length - 1);
                return AnimationStateHashes.States_Idle_Shocked_Loop[randomIdx];
            }

            // Idle type values outside 0 to 107 throw IndexOutOfRangeException.
            return m_idleStateHashes[(int)_idleType];
        }
    }

}
