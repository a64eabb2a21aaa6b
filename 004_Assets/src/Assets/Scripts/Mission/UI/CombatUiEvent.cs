/*
 * Combat messages sent from logic to UI. The constructors are private, so each event comes from a
 * factory method that fixes its Type and fills only the fields that type uses. Delta holds
 * amounts, countdowns, coins or preparation time. Flags holds hit and heal modifiers, SkillType
 * holds availability, and MissionGoalLoot holds loot. Enter, Exit, Timer, Select, SoftCurrency and
 * MissionGoalLoot leave Source null, which ParticipantHandler checks before reading it.
 */
using SolraDor.Messenger;

using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Utilities;
using AcierProtocol;

namespace Assets.Scripts.Mission.UI
{
    public class CombatUiEvent : LogicUiEvent
    {
        public enum EType
        {
            Hit,
            Heal,
            DodgeNormal,
            DodgeMiss,
            KillMoveDeflect,
            Enter,
            Exit,
            Select,
            PrepareAttack,
            Timer,
            SoftCurrency,
            SkillAvailable,
            SkillUnavailable,
            MissionGoalLoot,
        }

        /// <summary>
        /// Type stays at its default, Hit, unless the caller sets it.
        /// </summary>
        private
          CombatUiEvent(
            Character _source,
            GameEntity _target
            )
        {
            Source = _source;
            Target = _target;
        }

        private
          CombatUiEvent(
            Character _source,
            GameEntity _target,
            EType _type
            ) : this(_source, _target)
        {
            Type = _type;
        }

        public static CombatUiEvent CreateHitEvent(Character _source, Character _target, float _delta, Logic.Components.LogicInterface.ECombatEventModifierFlags _flags)
        {
            // Delta is stored as passed. ParticipantHandler only tests whether it is near zero and
            // reads actual health from stats.
            return new CombatUiEvent(_source, _target, EType.Hit) { Delta = _delta, Flags = _flags };
        }

        public static CombatUiEvent CreateHealEvent(Character _source, Character _target, float _delta, Logic.Components.LogicInterface.ECombatEventModifierFlags _flags)
        {
            return new CombatUiEvent(_source, _target, EType.Heal) { Delta = _delta, Flags = _flags };
        }

        public static CombatUiEvent CreateDodgeEvent(Character _source, Character _target, bool _missed)
        {
            // _missed selects DodgeMiss; otherwise the type is DodgeNormal.
            return new CombatUiEvent(_source, _target, _missed ? EType.DodgeMiss : EType.DodgeNormal);
        }

        public static CombatUiEvent CreateKillMoveDefelectEvent(Character _source, Character _target)
        {
            return new CombatUiEvent(_source, _target, EType.KillMoveDeflect);
        }

        public static CombatUiEvent CreateTimerEvent(Character _target, int _countdown)
        {
            // The integer countdown is stored in the float Delta.
            return new CombatUiEvent(null, _target, EType.Timer) { Delta = _countdown};
        }

        public static CombatUiEvent CreateSoftCurrencyEvent(Character _target, int _coins)
        {
            return new CombatUiEvent(null, _target, EType.SoftCurrency) { Delta = _coins };
        }

        public static CombatUiEvent CreateEnterEvent(Character _target)
        {
            return new CombatUiEvent(null, _target, EType.Enter);
        }

        public static CombatUiEvent CreateExitEvent(Character _target)
        {
            return new CombatUiEvent(null, _target, EType.Exit);
        }

        public static CombatUiEvent CreateSelectTargetEvent(Character _target)
        {
            return new CombatUiEvent(null, _target, EType.Select);
        }

        public static CombatUiEvent CreatePrepareAttack(Character _source, Character _target, float _delta)
        {
            // For PrepareAttack, Delta is the time span ParticipantHandler adds to GameTime to
            // decide how long the combat icon shows.
            return new CombatUiEvent(_source, _target, EType.PrepareAttack) { Delta = _delta };
        }

        public static CombatUiEvent CreateMissionGoalLoot(GameEntity _targetEntity, MissionGoalLoot _loot)
        {
            // Accepts any GameEntity as target, not only a Character.
            return new CombatUiEvent(null, _targetEntity, EType.MissionGoalLoot) { Target = _targetEntity, MissionGoalLoot = _loot };
        }

        public static ILogicUiEvent CreateSkillAvailabilityEvent(Character _source, Enum<LogicInterface.SkillTypes> _skillType, bool _available)
        {
            // Uses the two-argument constructor and sets Type in the initializer. The source is
            // also the target.
            return new CombatUiEvent(_source, _source) { Type = _available ? EType.SkillAvailable : EType.SkillUnavailable, SkillType = _skillType };
        }

        #region Properties
        public Character Source { get; private set; }
        public GameEntity Target { get; private set; }
        /// <summary>
        /// The meaning of Delta depends on Type.
        /// </summary>
        public float Delta { get; private set; }
        public EType Type { get; private set; }
        public Enum<LogicInterface.SkillTypes> SkillType { get; private set; }
        public Logic.Components.LogicInterface.ECombatEventModifierFlags Flags { get; private set; }
        public MissionGoalLoot MissionGoalLoot { get; private set; }
        #endregion
    }
}
