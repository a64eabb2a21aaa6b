/*
 * Player skill trigger that takes its target from the skill payload. It is active when both the
 * player and the target are in combat and the player's next combat target is that same
 * participant.
 */
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class CombatTargetMatchPayloadSkillTrigger<TPayload> : SkillTriggerBase<PlayerCharacter, TPayload>
        where TPayload : ISkillPayload
    {
        /// <summary>
        /// Reuses the CombatCanReact trigger type, with per-frame frequency and the InCombat
        /// category fixed.
        /// </summary>
        public CombatTargetMatchPayloadSkillTrigger(IRule _owner)
            : base(ETriggerType.CombatCanReact, _owner, ETargetSource.Payload)
        {
            Frequency = ETriggerFrequency.Framewise;
            Categories = ETriggerCategoryFlags.InCombat;
        }

        protected override bool IsActive(PlayerCharacter _playerEntity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_playerEntity, _stats))
            {
                return false;
            }

            var target = TargetEntityId.TryGetEntity<IParticipantCarrier>();
            // Both sides must be in combat before their participants are compared.
            if (target == null || !target.CombatParticipantProxy.IsInCombat || !_playerEntity.CombatParticipantProxy.IsInCombat)
            {
                return false;
            }

            CombatParticipant targetParticipant = target.CombatParticipantProxy.CombatParticipant;
            CombatParticipant playerParticipant = _playerEntity.CombatParticipantProxy.CombatParticipant;
            // NextTarget must be the very participant object of the payload target. A null
            // participant on either side makes the trigger inactive.
            return playerParticipant != null && targetParticipant != null && playerParticipant.NextTarget == targetParticipant;
        }
    }
}
