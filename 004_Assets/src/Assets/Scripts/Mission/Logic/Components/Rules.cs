using System.Linq;
using System.Collections.Generic;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Core;
using SolraDor.Debug;
using UnityEngine;
using SolraDor;
using Assets.Scripts.Mission.Logic;


namespace Assets.Scripts.Mission.Logic.Components
{
    /// <summary>
    /// Main system to store and apply (different) rules.
    /// </summary>
    public class Rules : FrameUpdateableComponent
    {
        #region members

        /// <summary>
        /// Turn in which the current trigger category flags were last updated.
        /// </summary>
        int m_CurrentTriggerCategoryFlagsUpdateTurn;

        /// <summary>
        /// Stores data per rule type. 
        /// </summary>
        readonly RuleInfo[] m_RuleInfos = new RuleInfo[Enum<RuleTypes>.Count];

        /// <summary>
        /// List of currently applied effects.
        /// </summary>
        readonly BBList<IEffectInstance> m_EffectInstances = new BBList<IEffectInstance>();

        /// <summary>
        /// Currently active/current trigger categories.
        /// </summary>
        ETriggerCategoryFlags m_CurrentTriggerCategoryFlags = RulesHelper.Include(ETriggerCategoryFlags.Other, ETriggerCategoryFlags.None);

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public Rules(IEntity _entity)
            : base(_entity)
        {
        }

        #region properties

        /// <summary>
        /// The entity's rules carrier attachment.
        /// </summary>
        public IRulesCarrier RulesCarrier
        {
            get
            {
                // Throws InvalidCastException if the entity does not implement IRulesCarrier.
                return (IRulesCarrier)Entity;
            }
        }

        #endregion

        public override void OnRegistered()
        {
            base.OnRegistered();

            IsActive = true;

            // One RuleInfo per rule type, indexed by the type's integer value. The slots are only
            // filled here, so DoFrameUpdate, AbortEffects and GetLastApplicationTurn need the
            // component to be registered first.
            for (int i = 0; i < m_RuleInfos.Length; i++)
            {
                m_RuleInfos[i] = new RuleInfo();
            }
        }

        #region properties

        /// <summary>
        /// All current trigger categories. Updated once per turn.
        /// </summary>
        public ETriggerCategoryFlags CurrentTriggerCategoryFlags
        {
            get
            {
                // deliver turn up to date trigger categories
                if (m_CurrentTriggerCategoryFlagsUpdateTurn != LogicMain.CurrentTurn)
                {
                    m_CurrentTriggerCategoryFlags = GetCurrentTriggerCategoryFlags();
                    m_CurrentTriggerCategoryFlagsUpdateTurn = LogicMain.CurrentTurn;
                }
                return m_CurrentTriggerCategoryFlags;
            }
        }

        /// <summary>
        /// Rules collection.
        /// </summary>
        public RulesCollection RulesCollection
        {
            get
            {
                return Entity.Cast<IDefinitionCarrier>().Definition.EntityDefinition.Cast<IRulesCollectionCarrier>().RulesCollection;
            }
        }

        #endregion

        public override int Priority
        {
            get
            {
                return (int)LogicConstants.ComponentPriorities.Rules;
            }
        }

        #region rule processing

        /// <summary>
        /// An empty list that is passed to the RulesHelper.ApplyRules() function to help the GC a bit.
        /// </summary>
        static readonly BBList<IEffectInstance> s_ReturnedEffectInstances = new BBList<IEffectInstance>();

        /// <summary>
        /// Per frame update.
        /// </summary>
        public override void DoFrameUpdate(float _deltaTime)
        {
            // get new effects and add to list
            IEffectInstance effectInstance;
            // This buffer is static and shared by every Rules instance. It must be cleared before
            // each call and fully consumed before the next one.
            s_ReturnedEffectInstances.ClearIfNotEmpty<IEffectInstance>();
            // Turn-frequency rules are evaluated only during the turn update. All other calls
            // evaluate frame-frequency rules.
            RulesHelper.ApplyRules(RulesCarrier, LogicMain.IsInTurnUpdate ? ETriggerFrequency.Turn : ETriggerFrequency.Frame, s_ReturnedEffectInstances);
            for (int i = 0; i < s_ReturnedEffectInstances.Count; i++)
            {
                effectInstance = s_ReturnedEffectInstances[i];
                // Each instance goes into both the flat list and its rule type's list. Every
                // removal path takes it out of both, so the two stay in step.
                m_EffectInstances.Add(effectInstance);
                var ruleInfo = m_RuleInfos[(int)effectInstance.Effect.Owner.Type];
                ruleInfo.EffectInstances.Add(effectInstance);
                // Only advances when at least one instance of this type was returned in this call.
                ruleInfo.LastApplicationTurn = LogicMain.CurrentTurn;
            }

            // update and get rid of expired
            for (int i = 0; i < m_EffectInstances.Count; i++)
            {
                effectInstance = m_EffectInstances[i];
                // Aborting removes every active instance of this rule type from m_EffectInstances.
                // Indexes past this point are then stale, so the scan is restarted.
                if (effectInstance.DemandAbortAll)
                {
                    AbortEffects(effectInstance.Effect.Owner.Type, null);
                    i = 0; // abort others as well
                    continue;
                }
                // Update returning false means the instance has ended. The index is stepped back
                // so the element that shifted into slot i is still visited.
                if (!effectInstance.Update(RulesCarrier))
                {
                    m_EffectInstances.RemoveAt(i);
                    i--;
                    m_RuleInfos[(int)effectInstance.Effect.Owner.Type].EffectInstances.Remove(effectInstance);
                }
            }

            base.DoFrameUpdate(_deltaTime);
        }

        /// <summary>
        /// Makes all active effects of the given type abort.
        /// </summary>
        public void AbortEffects(Enum<RuleTypes> _type, IList<IEffectInstaceResult> _results)
        {
            var activeEffects = m_RuleInfos[(int)_type].EffectInstances;
            // The type list is cleared after the loop rather than during it, so index i stays
            // valid while instances are removed from the flat list.
            for (int i = 0; i < activeEffects.Count; i++)
            {
                activeEffects[i].Abort(RulesCarrier);
                // _results may be null. Only non-null results are collected.
                if (_results != null && activeEffects[i].Result != null)
                    _results.Add(activeEffects[i].Result);
                m_EffectInstances.Remove(activeEffects[i]);
            }
            activeEffects.ClearIfNotEmpty<IEffectInstance>();
        }

        /// <summary>
        /// Gets turn in which effects of said type have been last applied.
        /// </summary>
        public int GetLastApplicationTurn(Enum<RuleTypes> _type)
        {
            // Returns -2 until effects of this type have been applied at least once.
            return m_RuleInfos[(int)_type].LastApplicationTurn;
        }

        /// <summary>
        /// Collects flags about the current state of the game.
        /// </summary>
        ETriggerCategoryFlags GetCurrentTriggerCategoryFlags()
        {
            ETriggerCategoryFlags trigCats = ETriggerCategoryFlags.None;

            // While waiting for an animation, the state the player will enter after the delay is
            // used instead of the current one.
            bool buisy = PlayerMainCarrierEntityExtensions.GetIsWaitingForAnim(RulesCarrier);

            EStateType playerState = buisy ? DelayState.GetDelayedNextState(RulesCarrier.PlayerMainCarrier.PlayerMain, RulesCarrier.PlayerMainCarrier.PlayerMain.CurrentStateType)
                                           : RulesCarrier.PlayerMainCarrier.PlayerMain.CurrentStateType;
            // Exactly one state flag is set here. Every state not listed maps to Other.
            switch (playerState)
            {
                case EStateType.CombatCharacterMain_Roaming:
                    trigCats |= ETriggerCategoryFlags.Roaming;
                    break;
                case EStateType.CombatCharacterMain_Combat:
                    trigCats |= ETriggerCategoryFlags.InCombat;
                    break;
                case EStateType.PlayerMain_HidingInObject:
                    trigCats |= ETriggerCategoryFlags.HidingInObject;
                    break;
                case EStateType.PlayerMain_HidingInPatrol:
                    trigCats |= ETriggerCategoryFlags.HidingInPatrol;
                    break;
                case EStateType.PlayerMain_BeingChased:
                    trigCats |= ETriggerCategoryFlags.BeingChased;
                    break;
                case EStateType.CombatCharacterMain_Parcour:
                    trigCats |= ETriggerCategoryFlags.Parcour;
                    break;
                default:
                    trigCats |= ETriggerCategoryFlags.Other;
                    break;
            }

            var assassin = Entity as AssassinCharacter;
            if (assassin != null && AssassinExtensions.GetIsStalking(assassin))
            {
                trigCats |= ETriggerCategoryFlags.HidingInStalkingZone;
            }
            if (buisy)
            {
                trigCats |= ETriggerCategoryFlags.NonInteractive;
            }

            var skillCarrier = RulesCarrier as ISkillsCarrier;
            // Also set when the carrier has no skills at all.
            if (skillCarrier == null || skillCarrier.Skills.GetTriggeredSlotSkillsCount(SkillTypes.Invalid, ESkillActivationType.All) == 0)
            {
                trigCats |= ETriggerCategoryFlags.NoSkillFired;
            }

            // Set on every turn except the one recorded as the character's birth turn.
            if (RulesCarrier.EntityStats.Get_int(EStatType.Character_BirthTurn) != LogicMain.CurrentTurn)
            {
                trigCats |= ETriggerCategoryFlags.NoBirth;
            }
            return trigCats;
        }

        /// <summary>
        /// Maintains rule-specific data.
        /// </summary>
        class RuleInfo
        {
            /// <summary>
            /// Creates an RuleInfo object.
            /// </summary>
            public RuleInfo()
            {
                this.EffectInstances = new BBList<IEffectInstance>();
                // Value reported by GetLastApplicationTurn until effects of this rule type are
                // first applied.
                LastApplicationTurn = -2;
            }

            /// <summary>
            /// Effect instances per rule.
            /// </summary>
            public BBList<IEffectInstance> EffectInstances
            {
                get;
                private set;
            }

            /// <summary>
            /// Turn in which effects of this rule type were last applied.
            /// </summary>
            public int LastApplicationTurn
            {
                get;
                set;
            }
        }
        #endregion
    }
}
