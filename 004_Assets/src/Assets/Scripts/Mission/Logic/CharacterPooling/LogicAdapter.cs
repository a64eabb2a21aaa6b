/*
 * Connects the character pool to the mission's entity system. EntityData wraps a GameEntity
 * together with the pool's per-frame priority, and CharacterCollection exposes the entity
 * manager's NPCs by index. The static helpers toggle a character GameObject's navigation agent,
 * renderers, shadows and weapon. EntityData hashes by its entity and compares by entity Id, so
 * hash sets and lookups treat two wrappers of the same entity as one. CharacterStats groups
 * counters into enemy, crowd and other sections.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic.Components;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Engine;
namespace Assets.Scripts.Mission.Logic.CharacterPooling
{
    public class CharacterStatsSection
    {
        public int Total;
        public int Local;
        public int Close;
        public int Forced;
        public int InFrustum;
        public int Drawn;
    }

    public class CharacterStats
    {
        public CharacterStatsSection Enemies;
        public CharacterStatsSection Crowd;
        public CharacterStatsSection Other;

        public CharacterStats()
        {
            Enemies      = new CharacterStatsSection();
            Crowd        = new CharacterStatsSection();
            Other        = new CharacterStatsSection();
        }

        /// <summary>
        /// Any type other than EnemyCharacter or CrowdCharacter is counted under Other.
        /// </summary>
        public CharacterStatsSection SelectSection(GameEntity _entity)
        {
            if (_entity.Type == EntityTypes.EType.EnemyCharacter)
            {
                return Enemies;
            }
            else if(_entity.Type == EntityTypes.EType.CrowdCharacter)
            {
                return Crowd;
            }
            else
            {
                return Other;
            }
        }
    }

    public static class LogicAdapter
    {
        public class EntityData
        {
            public readonly GameEntity Entity;
            public float Priority;

            public EntityData(GameEntity _entity)
            {
                Entity   = _entity;
                // Starting at float.MaxValue makes an unscored wrapper sort last under
                // OrderByPriorityComparator.
                Priority = float.MaxValue;
            }

            public bool Valid
            {
            get
            {
                return (Entity != null) && (Entity.Id != EntityId.InvalidId);
            }
            }

            public bool CanBePooled
            {
            get
            {
                return Entity.CanBePooled;
            }
            }

            public Vector3 Position
            {
            get
            {
                return Entity.Position;
            }
            }

            public EntityTypes.EType EntityType
            {
                get                
                {
                    return Entity.Type;
                }
            }

            /// <summary>
            /// The cast throws InvalidCastException when the entity is not an NpcCharacter.
            /// </summary>
            public NpcData.NpcType NpcType
            {
                get
                {
                    return ((NpcCharacter)Entity).NpcDefinition.Definition.Type;
                }
            }

            /// <summary>
            /// Uses full 3D distance, unlike the manager's CalculateDistanceSq, which ignores
            /// height.
            /// </summary>
            public float DistanceToSq(Vector3 _location)
            {
                return (_location - Position).sqrMagnitude;
            }

            /// <summary>
            /// A point counts as inside when it lies no more than 3 units outside each plane.
            /// Example: a distance of -2 passes, and -4 on any plane fails. A null plane array
            /// gives false.
            /// </summary>
            public bool InsideFrustum(Plane[] _frustumPlanes)
            {
                if (_frustumPlanes == null)
                {
                    return false;
                }

                bool isInfront = true;
                int count = _frustumPlanes.Length;
                for(int i = 0; i < count; ++i)
                {
                    isInfront &= (_frustumPlanes[i].GetDistanceToPoint(Position) > -3f);
                }

                return isInfront;
            }

            public override int GetHashCode()
            {
                return Entity.GetHashCode();
            }

            /// <summary>
            /// Two wrappers are equal when their entity Ids match. Any other object falls back to
            /// reference equality.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is EntityData)
                {
                    EntityData ed = (EntityData)obj;
                    return Entity.Id == ed.Entity.Id;
                }
                else
                {
                    return base.Equals(obj);
                }
            }

            public int CompareTo(EntityData other)
            {
                return Entity.Id.CompareTo(other.Entity.Id);
            }

            public override string ToString()
            {
                return Entity.Id.ToString();
            }

            public static bool operator == (EntityData _left, EntityData _right)
            {
                return (_left.Entity.Id == _right.Entity.Id);
            }

            public static bool operator != (EntityData _left, EntityData _right)
            {
                return !(_left == _right);
            }
        }

        public class OrderByPriorityComparator : IComparer<EntityData>
        {
            /// <summary>
            /// Lower priority sorts first. Example: two entries at priority 6 with Ids 3 and 7
            /// always sort as 3 before 7.
            /// </summary>
            public int Compare(EntityData _left, EntityData _right)
            {
                int diff = _left.Priority.CompareTo(_right.Priority);
                if (diff == 0)
                {
                    // This sorting is pretty unstable, so we also "sort" by Ids
                    diff = _left.Entity.Id.CompareTo(_right.Entity.Id);
                }
                return diff;
            }
        }

        /// <summary>
        /// Count is read live from the entity manager, and each indexer read allocates a new
        /// EntityData.
        /// </summary>
        public class CharacterCollection
        {
            public int Count
            {
            get
            {
                return LogicMain.EntityManager.NpcCharacterCount;
            }
            }

            public EntityData this[int _index]
            {
            get
            {
                var character = LogicMain.EntityManager.GetNpcCharacter(_index);
                return new EntityData(character);
            }
            }
        }

        public static readonly CharacterCollection Characters = new CharacterCollection();

        public static void OnSetActive(GameObject _go, bool _activate)
        { 
            var agent = _go.GetComponent<NavMeshAgent>();
            OnSetActive(_go, agent, _activate);
        }

        /// <summary>
        /// The agent's enabled state follows _activate, and obstacle avoidance is raised only when
        /// activating. Visibility is then toggled in every case, even when there is no agent.
        /// </summary>
        public static void OnSetActive(GameObject _go, NavMeshAgent _agent, bool _activate)
        {
            if (_agent)
            {
                _agent.enabled = _activate;

                if (_activate)
                {
                    _agent.obstacleAvoidanceType = ObstacleAvoidanceType.GoodQualityObstacleAvoidance;
                }
            }

            ShowCharacter(_go, _activate);
        }

        /// <summary>
        /// GetComponentsInChildren without arguments skips inactive children. transform.Find looks
        /// for a direct child named "Shadows".
        /// </summary>
        public static void ShowCharacter(GameObject _go, bool _show)
        {
            LODGroup lod = _go.GetComponent<LODGroup>();
            if (lod != null)
            {
                lod.enabled = _show;
            }

            Renderer[] renderers = _go.GetComponentsInChildren<Renderer>();
            for(int i = 0; i < renderers.Length; ++i)
            {
                renderers[i].enabled = _show;
            }

            var shadow = _go.transform.Find("Shadows");
            if (shadow)
            {
                shadow.gameObject.SetActive(_show);
            }

            WeaponHandler wc = _go.GetComponent<WeaponHandler>();
            if (wc != null)
            {
                wc.ShowWeapon(_show);
            }
        }

        public static void OnMissionUnload()
        {
        }

        public static void OnMissionLoad()
        {
        }

        /// <summary>
        /// The manager skips its per-frame work while this is false, and PlayerPosition needs a
        /// player entity to exist.
        /// </summary>
        public static bool Active
        {
        get
        {
            return LogicMain.PlayerEntity != null;
        }
        }

        public static int CharacterCount
        {
        get
        {
            return LogicMain.EntityManager.NpcCharacterCount;
        }
        }

        public static Vector3 PlayerPosition
        {
        get
        {
            return LogicMain.PlayerEntity.Position;
        }
        }
    }
}
