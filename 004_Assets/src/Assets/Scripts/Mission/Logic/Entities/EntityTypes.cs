/*
 * Maps each EType value to its entity class through a parallel array indexed by the enum's integer
 * value. The enum order and the array order must match entry for entry; Count equals the array
 * length, 28.
 */
using System;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public static class EntityTypes
    {
        public enum EType
        {
            Invalid,
            Entity,
            GameLogic,
            OffMeshLinkEntity,
            GameEntity,
            Patrol,
            SpawnPoint,
            Character,
            AssassinCharacter,
            HirelingCharacter,
            PlayerCharacter,
            NpcCharacter,
            EnemyCharacter,
            CrowdCharacter,
            InteractionCharacter,
            AwareInteractionCharacter,
            Object,
            Projectile,
            InteractibleObject,
            HideoutObject,
            Haystack,
            Codex,
            InteractibleMissionObject,
            Bench,
            RooftopGarden,
            Pigeonry,
            StaticObject,
            StalkingZone,
            Count,

            /// <summary>
            /// None is an alias of Invalid (0), so both map to the null first entry.
            /// </summary>
            None = Invalid,
        }

        /// <summary>
        /// Index i holds the class for enum value i, for example Haystack (20) gives
        /// typeof(Haystack). Invalid (0) and HideoutObject (19) map to null.
        /// </summary>
        public static readonly Type[] EntityClassTypes = 
        {
            null,
            typeof(Entity),
            typeof(GameLogic),
            typeof(OffMeshLinkEntity),
            typeof(GameEntity),
            typeof(Patrol),
            typeof(SpawnPoint),

            typeof(Character),
            typeof(AssassinCharacter),
            typeof(HirelingCharacter),
            typeof(PlayerCharacter),
            typeof(NpcCharacter),
            typeof(EnemyCharacter),
            typeof(CrowdCharacter),
            typeof(InteractionCharacter),
            typeof(AwareInteractionCharacter),
            typeof(Object),
            typeof(Projectile),
            typeof(InteractableObject),
            null,
            typeof(Haystack),
            typeof(Codex),
            typeof(InteractableMissionObject),
            typeof(Bench),
            typeof(RooftopGarden),
            typeof(Pigeonry),
            typeof(StaticObject),
            typeof(StalkingZone)
        };

        /// <summary>
        /// The value is not range-checked: Count (28) or any cast integer outside 0..27 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static Type GetEntityClassType(EType _type)
        {
            return EntityClassTypes[(int)_type];
        }
    }
}
