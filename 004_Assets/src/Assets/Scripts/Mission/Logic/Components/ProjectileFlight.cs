/*
 * Moves a projectile toward its target character every frame, following its flight state machine.
 * While flying, it looks up the target by the id in its stats, and ProjectileHelper decides
 * arrival and computes the next position. The projectile either tumbles by a fixed step (parabolic
 * flights) or turns to face its direction of travel. Once arrived, it stays attached to the
 * target's transform, and the expire state does nothing here.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Logic.StateMachines;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Components
{
    public class ProjectileFlight : FrameUpdateableComponent
    {
        /// <summary>
        /// Euler angles in degrees added to the transform on every frame of a parabolic flight. The
        /// step is per frame and not scaled by delta time.
        /// </summary>
        private float SwerveX = 13.0f;
        private float SwerveY = 3.9f;
        private float SwerveZ = 4.8f;

        public ProjectileFlight(IEntity _entity)
            : base(_entity)
        {
        }

        public override int Priority
        {
            get
            {
                return (int)LogicConstants.ComponentPriorities.Projectile;
            }
        }

        public override void OnRegistered()
        {
            base.OnRegistered();
            IsActive = true;
        }

   		public override void DoFrameUpdate(float _deltaTime)
        {
            var projectile = Engine.Helpers.Cast<Projectile>(Entity);
            var projectileStats = projectile.ProjectileStats;
            var projectileFlight = projectile.ProjectileStateMachines.ProjectileFlight;

            switch (projectileFlight.CurrentStateType)
            {
                case EStateType.Projectile_Flying:
                {
                    var target = projectileStats.Get_EntityId(EStatType.Projectile_TargetId).TryGetEntity<Character>();
                    // When the target entity no longer resolves, the projectile switches to
                    // arrived and is not moved this frame.
                    if (target == null)
                    {
                        // Target disappeared -> Remove
                        projectileFlight.ChangeState(EStateType.Projectile_Arrived);
                        return;
                    }
                    var entityPos = projectile.Position;
                    var targetPos = ProjectileHelper.GetTargetPos(projectile, target);
                    // Arrival changes state, but the move below still runs, so the projectile
                    // takes its final step in the same frame.
                    if (ProjectileHelper.DecideArrivedAtTarget(projectile, target, targetPos))
                    {
                        projectileFlight.ChangeState(EStateType.Projectile_Arrived);
                    }

                    var moveNext = ProjectileHelper.Interpolate(projectile, entityPos, targetPos, _deltaTime);
                    var diff = moveNext - entityPos;

                    // Steps shorter than 0.01 units skip rotation, which also keeps LookRotation
                    // from receiving a zero vector.
                    if (diff.sqrMagnitude > 0.0001f)
                    {
                        var flightType = (EProjectileFlightType)projectile.ProjectileStats.Get_int(EStatType.Projectile_FlightType);
                        if (flightType == EProjectileFlightType.Parabolic)
                        {
                            //Make projectiles rotate
                            projectile.GameObject.transform.Rotate(new Vector3(
                                SwerveX,
                                SwerveY,
                                SwerveZ));
                        }
                        else
                        {
                            projectile.Rotation = Quaternion.LookRotation(diff);
                        }



                    }
                    projectile.Position = moveNext;
                    break;
                }
                case EStateType.Projectile_Arrived:
                {
                    var target = projectileStats.Get_EntityId(EStatType.Projectile_TargetId).TryGetEntity<Character>();
                    if (target != null)
                    {
                        // After arrival, the transform is set to the target every frame, so the
                        // projectile follows a moving target. A missing target leaves it where it
                        // stopped.
                        ProjectileHelper.SetTransformToTarget(projectile, target);
                    }
                    break;
                }
                case EStateType.Projectile_Expire:
                {
                    break;
                }
            }

            base.DoFrameUpdate(_deltaTime);
        }
    }
}
