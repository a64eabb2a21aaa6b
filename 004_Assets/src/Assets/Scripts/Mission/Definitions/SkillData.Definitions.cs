/*
 * Describes a skill as loaded from the game database and expands it into one registered definition
 * per rank. On import, Serialize reads the shared fields and, once the most-derived type has read
 * its own fields, FillRankDefinitions clones the loaded entry for each rank 0..MaxRank through the
 * virtual Clone. Every clone is registered with the SkillData singleton, and approach clones also
 * go into the approach tables. Each clone copies the source's settings and gets its own skill type
 * name and a rule type named after it. Approach skills add movement settings and read their
 * distance and height limits from the linked rule definition's stats.
 */
namespace Assets.Scripts.Mission.Definitions
{
    using System;
    using Assets.Scripts.Mission.Logic;
    using Assets.Scripts.Mission.Logic.RuleSystem;
    using static Assets.Scripts.Mission.Motion.TargetApproacher;
    using Assets.Scripts.Mission.UI.LogicInterface;
    using Assets.Scripts.Mission.Utilities;
    using static Data;
    using AcierProtocol;
    using AssetBundleInfo = AssetBundleData.AssetBundleInfo;
    using SharedBaseLib.Serialization;
    using SolraDor.Utils;
    using LocaKey = global::Database.LocaKey;
    using UnityResource = global::Database.UnityResource;
    using global::Database;

    public partial class SkillData : Singleton<SkillData>
    {
        /// <summary>
        /// Two kinds of instance exist: the entry read from data, whose rank stays -1 and which
        /// alone reports Export as true, and the per-rank clones made from it, whose rank runs from
        /// 0 to MaxRank.
        /// </summary>
        [DatabaseAttribute("SkillDefinition")]
        public class SkillDefinition : Definition, ISkillDefinition
        {
            /// <summary>
            /// Skill type of a rank clone; when MaxRank is above 0 the name carries a two-digit
            /// rank suffix, otherwise it equals the definition name.
            /// </summary>
            private Enum<SkillTypes> m_Type;
            private int m_Rank;
            /// <summary>
            /// Highest rank index, one less than the "MaxRank" value stored in the data; -1 means
            /// no rank clones are made.
            /// </summary>
            private int m_MaxRank;
            /// <summary>
            /// Type of the rank-0 clone, the same for all ranks of one skill.
            /// </summary>
            private Enum<SkillTypes> m_BaseSkillType;
            /// <summary>
            /// Rule named "Skill_" plus the skill type name, so each rank links to its own rule.
            /// </summary>
            private Enum<RuleTypes> m_RuleType;
            private ETriggerCategoryFlags m_Categories;
            private ESkillActivationType m_ActivationType;
            private int m_Priority;
            private bool m_Blocking;
            private bool m_Abortable;
            private bool m_ForceSkillWheel;

            /// <summary>
            /// Used when loading from data; the icons start empty and are filled by Serialize,
            /// which also creates the loca keys.
            /// </summary>
            public SkillDefinition(AssetBundleInfo _assetBundleInfo)
                : base(_assetBundleInfo)
            {
                IconUp = new UnityResource(_assetBundleInfo);
                IconDown = new UnityResource(_assetBundleInfo);
            }

            /// <summary>
            /// Builds rank _rank of _definition. Example: name "X" with MaxRank 3 and rank 1 gives
            /// type "X_02" and rule "Skill_X_02"; with MaxRank 0 the type is just "X". The loca
            /// keys are the same objects as in the source, so changing a key changes it for every
            /// rank.
            /// </summary>
            protected SkillDefinition(AssetBundleInfo _assetBundleInfo, SkillDefinition _definition, int _rank)
                : base(_assetBundleInfo, true, _definition)
            {
                m_Rank = _rank;
                m_MaxRank = _definition.m_MaxRank;
                m_Type = Enum<SkillTypes>.GetOrAdd(m_MaxRank > 0 ? FormatSkillName(Name, m_Rank) : Name);
                string ruleName = "Skill_" + m_Type.ToString();
                m_RuleType = Enum<RuleTypes>.GetOrAdd(ruleName);
                m_ActivationType = _definition.ActivationType;
                m_BaseSkillType = _definition.m_BaseSkillType;
                m_Categories = _definition.m_Categories;
                m_Priority = _definition.m_Priority;
                m_Abortable = _definition.m_Abortable;
                m_Blocking = _definition.m_Blocking;
                m_ForceSkillWheel = _definition.ForceSkillWheel;
                NameLocaKey = _definition.NameLocaKey;
                DescriptionLocaKey = _definition.DescriptionLocaKey;
                IconUp = _definition.IconUp;
                IconDown = _definition.IconDown;
            }

            /// <summary>
            /// Runs for both import and export; the Mode checks choose which side of each step
            /// applies, and import also derives the rank data and creates the rank clones.
            /// </summary>
            public override void Serialize(DataSerializerBase _s)
            {
                base.Serialize(_s);
                m_ActivationType = (ESkillActivationType)_s.SerializeEnum("ActivationType", m_ActivationType.GetType(), (int)m_ActivationType);
                if (_s.Mode == EMode.Import)
                {
                    switch(m_ActivationType)
                    {
                        case ESkillActivationType.TriggerSlot:
                        case ESkillActivationType.SelectSlot:
                        case ESkillActivationType.Passive:
                            m_MaxRank = 4; break;
                        default:
                            m_MaxRank = 0; break;
                    }
                    // Marks this as the data entry rather than a rank clone, which makes Export
                    // true.
                    m_Rank = -1; 
                }
                m_Categories = (ETriggerCategoryFlags)_s.SerializeEnum("Categories", m_Categories.GetType(), (int)m_Categories);
                m_Priority = _s.SerializeInt("Priority", m_Priority);
                m_Abortable = _s.SerializeBool("Abortable", m_Abortable);
                m_ForceSkillWheel = _s.SerializeBool("ForceSkillWheel", m_ForceSkillWheel);
                m_Blocking = _s.SerializeBool("Blocking", m_Blocking);
                if (_s.Mode == EMode.Import)
                {
                    // The data holds the number of ranks while memory holds the last rank index: a
                    // stored 4 becomes 3 (ranks 0..3) and a stored 0 becomes -1 (no ranks).
                    m_MaxRank = _s.SerializeInt("MaxRank", 0) - 1;
                }
                else
                {
                    // Writes the count form, MaxRank + 1, so a later import yields the same
                    // MaxRank again.
                    _s.SerializeInt("MaxRank", MaxRank + 1);
                }
                if (_s.Mode == EMode.Import)
                {
                    // Created here because the loading constructor leaves both keys unset and the
                    // next steps write into their Key.
                    NameLocaKey = new LocaKey();
                    DescriptionLocaKey = new LocaKey();
                }
                // Example: with MaxRank 3 this is "X_01", the type the rank-0 clone gets; with
                // MaxRank 0 or -1 it is the plain name "X".
                m_BaseSkillType = Enum<SkillTypes>.GetOrAdd(m_MaxRank > 0 ? FormatSkillName(Name, 0) : Name);
                NameLocaKey.Key = _s.SerializeInt("NameLocaKey", NameLocaKey.Key);
                DescriptionLocaKey.Key = _s.SerializeInt("DescriptionLocaKey", DescriptionLocaKey.Key);
                IconUp.Serialize("IconUp", _s, AssetBundleInfo);
                IconDown.Serialize("IconDown", _s, AssetBundleInfo);
                // The type check lets only the most-derived class fill ranks:
                // ApproachSkillDefinition calls this method first and reads its own fields
                // afterwards, so cloning here would copy approach settings that are not loaded
                // yet.
                if (_s.Mode == EMode.Import && GetType() == typeof(SkillDefinition))
                {
                    FillRankDefinitions(AssetBundleInfo);
                }
            }

            /// <summary>
            /// Only the data entry is exported; rank clones are rebuilt from it on every import.
            /// </summary>
            public override bool Export { get { return m_Rank == -1; } }

            #region ISkillDefintion members

            public Enum<SkillTypes> Type { get { return m_Type; } }

            public int Rank { get { return m_Rank; } }

            public Enum<SkillTypes> BaseSkillType { get { return m_BaseSkillType; } }

            public int MaxRank { get { return m_MaxRank; } }

            public Enum<RuleTypes> RuleType { get { return m_RuleType; } }

            /// <summary>
            /// Looked up in RuleData on each access, not stored.
            /// </summary>
            public RuleData.IRuleDefinition RuleDefinition { get { return RuleData.Instance.GetDefinition(RuleType); } }

            /// <summary>
            /// Passive skills are evaluated turn by turn, every other activation type frame by
            /// frame.
            /// </summary>
            public ETriggerFrequency Frequency
            {
                get
                {
                    switch (ActivationType)
                    {
                        case ESkillActivationType.Passive:
                            return ETriggerFrequency.Turnwise;
                    }
                    return ETriggerFrequency.Framewise;
                }
            }

            public LocaKey NameLocaKey { get; set; }

            public LocaKey DescriptionLocaKey { get; set; }

            public UnityResource IconUp { get; set; }

            public UnityResource IconDown { get; set; }

            public ETriggerCategoryFlags Categories { get { return m_Categories; } }

            public ESkillActivationType ActivationType { get { return m_ActivationType; } }

            public bool Blocking { get { return m_Blocking; } }

            public bool ForceSkillWheel { get { return m_ForceSkillWheel; } }

            public bool Abortable { get { return m_Abortable; } }

            public int Priority { get { return m_Priority; } }

            #endregion

            public override Type InstanceType { get { return null; } }

            /// <summary>
            /// After base initialization, tells the rule definition of the same rule type which
            /// skill it belongs to; a missing rule definition is skipped.
            /// </summary>
            public override void InitializePass1()
            {
                base.InitializePass1();

                RuleData.IRuleDefinition ruleDef = RuleData.Instance.GetDefinition(m_RuleType);
                if (ruleDef != null)
                {
                    ((RuleData.RuleDefinition)ruleDef).SetSkillType(m_Type);
                }

            }

            /// <summary>
            /// Does nothing when the SkillData singleton does not exist. For MaxRank 3 it makes
            /// four clones, ranks 0 to 3; for MaxRank -1 the loop body never runs.
            /// </summary>
            protected void FillRankDefinitions(AssetBundleInfo _assetBundleInfo)
            {
                if (Singleton<SkillData>.IsAvailable)
                {
                    for (int iRank = 0; iRank <= m_MaxRank; ++iRank)
                    {
                        SkillDefinition rankDef = Clone(_assetBundleInfo, iRank);
                        Singleton<SkillData>.Instance.AddDefinition(rankDef);
                        // Approach clones are also passed to AddApproachSkill, which keeps only
                        // rank 0.
                        if (rankDef is ApproachSkillDefinition)
                        {
                            Singleton<SkillData>.Instance.AddApproachSkill((ApproachSkillDefinition)rankDef);
                        }
                    }
                }
            }
            /// <summary>
            /// Overridden by subclasses so each rank clone has the same runtime type as the source
            /// and carries the subclass fields.
            /// </summary>
            protected virtual SkillDefinition Clone(AssetBundleInfo _assetBundleInfo, int _rank)
            {
                return new SkillDefinition(_assetBundleInfo, this, _rank);
            }
        }

        /// <summary>
        /// Adds approach settings to a skill definition; they are read after the base fields and
        /// copied into every rank clone.
        /// </summary>
        public class ApproachSkillDefinition : SkillDefinition, IApproachSkillDefinition

        {
            private Assets.Scripts.Mission.Logic.EInteractionReason m_InteractionReason;
            private IconMaterial m_IconMaterial;
            private AcierProtocol.EMovementSpeed m_Speed;
            private bool m_StopAfterApproaching;
            private bool m_RetainPathAfterApproaching;
            private bool m_KeepSelectionAfterApproaching;
            private Assets.Scripts.Mission.Motion.TargetApproacher.EModeFlags m_ApproachingModeFlags;

            public ApproachSkillDefinition(AssetBundleInfo _assetBundleInfo)
                : base(_assetBundleInfo)
            {
            }

            /// <summary>
            /// Copies the approach settings after the base clone constructor has set rank, type and
            /// rule.
            /// </summary>
            protected ApproachSkillDefinition(AssetBundleInfo _assetBundleInfo, ApproachSkillDefinition _definition, int _rank)
                : base(_assetBundleInfo, _definition, _rank)
            {
                m_InteractionReason = _definition.m_InteractionReason;
                m_IconMaterial = _definition.m_IconMaterial;
                m_Speed = _definition.m_Speed;
                m_StopAfterApproaching = _definition.StopAfterApproaching;
                m_RetainPathAfterApproaching = _definition.m_RetainPathAfterApproaching;
                m_KeepSelectionAfterApproaching = _definition.m_KeepSelectionAfterApproaching;
                m_ApproachingModeFlags = _definition.ApproachingModeFlags;
            }

            public override void Serialize(DataSerializerBase _s)
            {
                // The base call reads the shared fields first; its rank fill is skipped for this
                // type, so ranks are made below once these fields are read.
                base.Serialize(_s);
                m_InteractionReason = (EInteractionReason)_s.SerializeEnum("InteractionReason", m_InteractionReason.GetType(), (int)m_InteractionReason);
                m_IconMaterial = (IconMaterial)_s.SerializeEnum("IconMaterial", m_IconMaterial.GetType(), (int)m_IconMaterial);
                m_Speed = (EMovementSpeed)_s.SerializeEnum("Speed", m_Speed.GetType(), (int)m_Speed);
                m_StopAfterApproaching = _s.SerializeBool("StopAfterApproaching", m_StopAfterApproaching);
                m_RetainPathAfterApproaching = _s.SerializeBool("RetainPathAfterApproaching", m_RetainPathAfterApproaching);
                m_KeepSelectionAfterApproaching = _s.SerializeBool("KeepSelectionAfterApproaching", m_KeepSelectionAfterApproaching);
                m_ApproachingModeFlags = (EModeFlags)_s.SerializeEnum("ApproachingModeFlags", m_ApproachingModeFlags.GetType(), (int)m_ApproachingModeFlags);
                // The same exact-type check as in the base lets a further subclass finish its own
                // fields before ranks are cloned.
                if (_s.Mode == EMode.Import && GetType() == typeof(ApproachSkillDefinition))
                {
                    FillRankDefinitions(AssetBundleInfo);
                }
            }

            #region IApproachSkillDefinition members

            public EInteractionReason InteractionReason
            {
                get
                {
                    return m_InteractionReason;
                }
            }

            public IconMaterial IconMaterial
            {
                get
                {
                    return m_IconMaterial;
                }
            }

            /// <summary>
            /// Gets the max distance to the reference point of overlap resremap.
            /// </summary>
            /// <value>The max distance.</value>
            public float MaxDistance
            {
                get
                {
                    // Each distance and height getter reads the current stat of this skill's rule
                    // definition, so a rule definition for RuleType must exist when it is called.
                    return RuleData.Instance.GetDefinition(RuleType).StatValueCollection.Get_float(Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType.Rule_ApproachMaxDistance);
                }
            }

            /// <summary>
            /// Gets the min distance to the reference point of overlap resremap.
            /// </summary>
            /// <value>The min distance.</value>
            public float MinDistance
            {
                get
                {
                    return RuleData.Instance.GetDefinition(RuleType).StatValueCollection.Get_float(Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType.Rule_ApproachMinDistance);
                }
            }

            public float StartDistance
            {
                get
                {
                    return RuleData.Instance.GetDefinition(RuleType).StatValueCollection.Get_float(Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType.Rule_ApproachStartDistance);
                }
            }

            /// <summary>
            /// Gets the min height to the reference point of overlap resremap.
            /// </summary>
            /// <value>The min height.</value>
            public float MinHeight
            {
                get
                {
                    return RuleData.Instance.GetDefinition(RuleType).StatValueCollection.Get_float(Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType.Rule_ApproachMinHeight);
                }
            }

            public float StartHeight
            {
                get
                {
                    return RuleData.Instance.GetDefinition(RuleType).StatValueCollection.Get_float(Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType.Rule_ApproachStartHeight);
                }
            }

            public EMovementSpeed Speed
            {
                get
                {
                    return m_Speed;
                }
            }

            public bool StopAfterApproaching
            {
                get
                {
                    return m_StopAfterApproaching;
                }
            }

            public bool RetainPathAfterApproaching
            {
                get
                {
                    return m_RetainPathAfterApproaching;
                }
            }

            public bool KeepSelectionAfterApproaching
            {
                get 
                { 
                    return m_KeepSelectionAfterApproaching; 
                }
            }

            public EModeFlags ApproachingModeFlags
            {
                get 
                { 
                    return m_ApproachingModeFlags; 
                }
            }

            #endregion

            /// <summary>
            /// Makes approach rank clones, so FillRankDefinitions can register them as approach
            /// skills.
            /// </summary>
            protected override SkillDefinition Clone(AssetBundleInfo _assetBundleInfo, int _rank)
            {
                return new ApproachSkillDefinition(_assetBundleInfo, this, _rank);
            }
        }

        /// <summary>
        /// Read-only view of an approach skill, handed out by SkillData lists and lookups.
        /// </summary>
        public interface IApproachSkillDefinition : IDefinition, ISkillDefinition
        {
            EInteractionReason InteractionReason { get; }
            IconMaterial IconMaterial { get; }
            float MaxDistance { get; }
            float MinDistance { get; }
            float StartDistance { get; }
            float MinHeight { get; }
            float StartHeight { get; }
            EMovementSpeed Speed { get; }
            bool StopAfterApproaching { get; }
            bool RetainPathAfterApproaching { get; }
            bool KeepSelectionAfterApproaching { get; }
            EModeFlags ApproachingModeFlags { get; }
        }

        /// <summary>
        /// Read-only view of a skill definition, used by callers outside the definition classes.
        /// </summary>
        public interface ISkillDefinition : IDefinition
        {
            Enum<SkillTypes> Type { get; }

            int Rank { get; }

            Enum<SkillTypes> BaseSkillType { get; }

            int MaxRank { get; }

            Enum<RuleTypes> RuleType { get; }

            RuleData.IRuleDefinition RuleDefinition { get; }

            ETriggerFrequency Frequency { get; }

            LocaKey NameLocaKey { get; }

            LocaKey DescriptionLocaKey { get; }

            UnityResource IconUp { get; }

            UnityResource IconDown { get; }

            ETriggerCategoryFlags Categories { get; }

            ESkillActivationType ActivationType { get; }

            bool Blocking { get; }

            bool ForceSkillWheel { get; }
            
            bool Abortable { get; }

            int Priority { get; }
        }
    }
}
