/*
 * Drives one crowd member's optional stop at a nearby station: finding and claiming a free spot,
 * walking there, playing an idle, and leaving again. StopAtStationInit scans the stations that the
 * shared octree returns and claims the first one that passes every filter and the chance roll.
 * StopAtStationUpdate is then called each step and returns true while the member is busy with the
 * station. It hands off to GoToStationUpdate until the member is within the arrival threshold, and
 * to IsOnStationUptate after that. Claims are recorded in the station's CrowdOnStation list, and
 * LeaveStation is the single place that releases them and starts the cooldown in MinEnterTime.
 */
using Assets.Scripts.Animation;
using SharedBaseLib.Core;
using System;
using System.Collections.Generic;
using SolraDor;
using UnityEngine;

namespace Assets.Scripts.Crowd
{
    public class CrowdStopAtStation : MonoBehaviour
    {
        // ----------------------------------------------------------------
        // Tweaks
        // ----------------------------------------------------------------

        public static float CompletedCooldown = 20.0f;
        public static float RejectedCooldown = 5.0f;
        /// <summary>
        /// After each search, the next search is held off by a random span in [CheckIntervalMin,
        /// CheckIntervalMax].
        /// </summary>
        public static float CheckIntervalMin = 1.0f;
        public static float CheckIntervalMax = 5.0f;

        public static float SlowDownDamping = 0.5f;
        public static float RotateDamping = 0.3f;

        /// <summary>
        /// Angle in degrees between the member's facing and the station direction above which it
        /// keeps turning. Below it the member is left alone, which avoids constant tiny
        /// corrections.
        /// </summary>
        public static float AngleSensitivity = 10.0f;

        // ----------------------------------------------------------------
        // Runtime Fields
        // ----------------------------------------------------------------

        [HideInInspector]
        public CrowdBehavior CrowdBehavior;

        /// <summary>
        /// A non-null value means this member has claimed that station and is listed in its
        /// CrowdOnStation.
        /// </summary>
        public Crowd.CrowdStationData StationData;
        /// <summary>
        /// Becomes true only after the member has reached the spot and the spot was found free.
        /// GoToStationUpdate clears it again.
        /// </summary>
        public bool OnStation;
        /// <summary>
        /// The time at which the stop ends, drawn between the station's MinIdleDuration and
        /// MaxIdleDuration when the station is claimed.
        /// </summary>
        public float LeaveTime;
        /// <summary>
        /// No search runs until LogicMain.CurrentTime passes this value.
        /// </summary>
        public float MinEnterTime;
        /// <summary>
        /// IdleType.Invalid means no station idle has been chosen yet.
        /// </summary>
        public IdleType PlayingIdle = IdleType.Invalid;

        /// <summary>
        /// The NavMesh-snapped spot chosen at claim time. The update code measures distance to the
        /// station centre instead.
        /// </summary>
        public Vector3 TargetPosition = Vector3.zero;

        // ----------------------------------------------------------------
        // MonoBehavior Methods
        // ----------------------------------------------------------------

        public void OnDrawGizmosSelected()
        {
            if (StationData != null)
            {
            }
        }

        // ----------------------------------------------------------------
        // CrowdStopAtStation Methods
        // ----------------------------------------------------------------

        public void Reset()
        {
            LeaveStation();
            MinEnterTime = 0.0f;
        }

        /// <summary>
        /// Random.Range with int bounds excludes the upper bound, so any index of the chosen array
        /// can come back. The pick is written to the animator and returned so the caller can store
        /// it in PlayingIdle.
        /// </summary>
        public IdleType PlayStationAnimation()
        {
            global::UnityEngine.Animator animator = CrowdBehavior.Animator;

            IdleType[] idleTypeCollection = CrowdBehavior.IsFemale ? CrowdSettings.FemaleIdleTypes : CrowdSettings.MaleIdleTypes;
            IdleType idleType = idleTypeCollection[UnityEngine.Random.Range(0, idleTypeCollection.Length)];
            animator.SetCurrentIdleType(idleType);

            return idleType;
        }

        /// <summary>
        /// Does nothing when no station is held. Otherwise it removes this member from the station
        /// list and starts the CompletedCooldown.
        /// </summary>
        public void LeaveStation()
        {
            if (StationData != null)
            {
                StationData.Remove(CrowdBehavior);

                StationData = null;
                MinEnterTime = LogicMain.CurrentTime + CompletedCooldown;

                OnStation = false;

                PlayingIdle = IdleType.Invalid;
            }
        }

        /// <summary>
        /// Calling this while a station is held first leaves it. That pushes MinEnterTime 20 into
        /// the future, so the time check below fails and no new search runs on this call.
        /// </summary>
        public void StopAtStationInit()
        {
            if (StationData != null)
            {
                LeaveStation();
            }

            if (LogicMain.CurrentTime > MinEnterTime)
            {
                NavMeshAgent agent = CrowdBehavior.Agent;

                Vector3 position = CrowdBehavior.Position;

                // Установка таймаута на проверку более близкой станции
                MinEnterTime = LogicMain.CurrentTime + UnityEngine.Random.Range(CheckIntervalMin, CheckIntervalMax);

                // Набор ближайших станций
                global::Octree<Crowd.CrowdStationData> stationOctree = Crowd.Instance.CrowdStationIndex;
                // The station list lives in a shared static cache, so it is cleared before
                // refilling and is valid only until the next search uses it.
                CrowdStaticCache.Stations.Clear();

                if (stationOctree != null)
                {
                    stationOctree.GetObjects(CrowdStaticCache.Stations, position, 0.0f);
                }

                BBList<Crowd.CrowdStationData> stationDataCollection = CrowdStaticCache.Stations;

                if (stationDataCollection.Count > 0)
                {
                    for (int i = 0; i < stationDataCollection.Count; i++)
                    {
                        Crowd.CrowdStationData stationData = stationDataCollection[i];
                        CrowdStation station = stationData.Station;

                        // Станция должна быть активна
                        if (station.enabled == false)
                        {
                            continue;
                        }

                        // На станции должны быть свободные места
                        if (stationData.CrowdOnStation.Count >= station.MaxCrowdOnStation)
                        {
                            continue;
                        }

                        // This vector runs from the station to the character, so the cone test
                        // below accepts characters standing in front of the station.
                        Vector3 toStation = position - station.CachedPosition;
                        toStation.y = 0.0f;

                        float distance = toStation.magnitude;

                        // Персонаж должен быть в радиусе притяжения станции
                        if (distance > station.AttractRadius)
                        {
                            continue;
                        }

                        // Персонаж должен быть в конусе притяжения станции
                        float attractAngle = Vector3.Angle(toStation, station.CachedRotation * Vector3.forward) * Mathf.Sign(Vector3.Dot(toStation, station.CachedRotation * Vector3.right));

                        // With AttractAngle 90 the cone spans ±45 degrees.
                        if (Mathf.Abs(attractAngle) > station.AttractAngle * 0.5f)
                        {
                            continue;
                        };

                        // Если персонаж очень близко, встать лицом к станции
                        attractAngle = Mathf.Clamp(attractAngle, -station.IdleAngle * 0.5f, station.IdleAngle * 0.5f);

                        Vector3 target = station.CachedPosition + Quaternion.Euler(0, attractAngle, 0) * station.CachedRotation * Vector3.forward * station.IdleRadius;

                        NavMeshHit navHit;

                        // The spot is snapped to the NavMesh within the agent's areas, and a
                        // station is skipped when no NavMesh is found nearby.
                        if (NavigationHelper.CascadingSamplePosition(target, out navHit, agent.areaMask) == false)
                        {
                            continue;
                        }

                        target = navHit.position;

                        // Должно быть свободное место у станции
                        if (IsSpotAtStationOccupied(stationData, CrowdBehavior, target))
                        {
                            continue;
                        }

                        NavMeshPath path = new NavMeshPath();

                        // Цель должна быть достижима
                        if (NavMesh.CalculatePath(position, target, agent.areaMask, path) == false)
                        {
                            continue;
                        }

                        if (path.status != NavMeshPathStatus.PathComplete)
                        {
                            continue;
                        }

                        // Verify chance
                        if (UnityEngine.Random.value > station.AcceptChance)
                        {
                            MinEnterTime = LogicMain.CurrentTime + RejectedCooldown;
                            break;
                        }

                        // Все успешно, подходим к станции
                        agent.SetPath(path);
                        agent.Resume();
                        agent.stoppingDistance = 0.25f;
                        agent.avoidancePriority = CrowdSettings.MaxAvoidancePriority;

                        StationData = stationData;
                        StationData.Add(CrowdBehavior);

                        // Lerp with Random.value gives a uniform duration between the station's
                        // minimum and maximum idle time.
                        LeaveTime = LogicMain.CurrentTime + Mathf.Lerp(station.MinIdleDuration, station.MaxIdleDuration, UnityEngine.Random.value);
                        TargetPosition = target;

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false once there is no claim, the station is disabled, time is up, the path has
        /// ended or the spot is taken, and in each of these cases except the first the claim is
        /// released. It returns true while walking or idling.
        /// </summary>
        public bool StopAtStationUpdate()
        {
            return StopAtStationUpdateInternal();
        }

        #region Helpers

        public bool StopAtStationUpdateInternal()
        {
            Crowd.CrowdStationData stationData = StationData;

            if (stationData == null)
            {
                return false;
            }

            CrowdStation station = stationData.Station;

            if (station != null && station.enabled == false)
            {
                LeaveStation();

                return false;
            }

            if (LogicMain.CurrentTime > LeaveTime)
            {
                LeaveStation();

                return false;
            }

            Vector3 position = CrowdBehavior.Position;
            NavMeshAgent agent = CrowdBehavior.Agent;
            float localDt = CrowdBehavior.LocalDt;

            // Установить требуемое направление и скорость
            Vector3 toOffset = station.CachedPosition - position;
            toOffset.y = 0f;

            float distanceToStation = toOffset.magnitude;

            // The arrival threshold is IdleRadius plus stoppingDistance, widened by
            // StayAtStationAddition once the member is on the station so the state doesn't flip
            // back and forth at the edge.
            float passIdleThresold = station.IdleRadius + agent.stoppingDistance;

            if (OnStation)
            {
                passIdleThresold += CrowdSettings.StayAtStationAddition;
            }

            // Если расстояние почти нулевое, то на станции
            bool atStation = distanceToStation <= passIdleThresold;

            Vector3 targetVelocity = Vector3.zero;

            // Without a path the target velocity stays zero, so an arrived member is damped to a
            // stop.
            if (agent.hasPath == true)
            {
                Vector3 velocity = agent.velocity;

                // Вычислить текущую скорость
                float currentSpeed = velocity.magnitude;

                // Вычислить желаемую скорость
                Vector3 desiredVelocity = agent.desiredVelocity;

                float desiredSpeed = desiredVelocity.magnitude;

                // Из двух векторов выбрать самый быстрый
                if (desiredSpeed > currentSpeed)
                {
                    velocity = desiredVelocity;
                    currentSpeed = desiredSpeed;
                }

                // Сам вектор скорости можно передать без модификаций
                // - получим путевое движение, но потеряем движения в сторону
                // Поэтому рассчитываем новый вектор используя минимальную скорость
                float speed = Mathf.Min(currentSpeed, agent.speed);

                // Если не на станции, требуется драться с деаксерацией
                // - поворот к станции может остановить персонажа насовсем
                if (atStation == false && speed < CrowdSettings.StopSpeed)
                {
                    // When the member is almost stationary its velocity has no usable direction,
                    // so the flat vector toward the station centre is used instead.
                    Vector3 direction = (currentSpeed < MathHelper.Epsilon) ? toOffset : velocity;

                    direction.Normalize();

                    // Keeps a walking member at least at StopSpeed until it arrives. For example,
                    // a speed of 0.6 is raised to 1.2 along its current heading.
                    targetVelocity = direction * CrowdSettings.StopSpeed;
                }
                else
                {
                    targetVelocity = (desiredVelocity.normalized * speed);
                }
            }

            // Установить целевую скорость
            CrowdBehavior.TargetVelocity = Vector3.Lerp(CrowdBehavior.TargetVelocity, targetVelocity, Damping.CalculateFactor(CrowdSettings.VelocityDamping, 1f, localDt));
            agent.velocity = Damping.Damp(agent.velocity, CrowdBehavior.TargetVelocity, CrowdSettings.VelocityDamping, 1f, CrowdBehavior.LocalDt);

            if (atStation == false)
            {
                return GoToStationUpdate(distanceToStation);
            }

            return IsOnStationUptate();
        }

        /// <summary>
        /// Returning true keeps the member walking toward the station. Returning false means the
        /// claim was released.
        /// </summary>
        private bool GoToStationUpdate(float _distanceToStation)
        {
            Crowd.CrowdStationData stationData = StationData;
            CrowdStation station = stationData.Station;
            NavMeshAgent agent = CrowdBehavior.Agent;
            Animator animator = CrowdBehavior.Animator;
            float localDt = CrowdBehavior.LocalDt;

            // Если путь окончен
            if (agent.hasPath == false && agent.pathPending == false)
            {
                LeaveStation();

                return false;
            }

            OnStation = false;
            PlayingIdle = IdleType.Invalid;

            // Вычисление требуемой скорости...
            float extraSpeed = Mathf.Clamp01(1.0f - (_distanceToStation - station.IdleRadius) / (station.AttractRadius - station.IdleRadius));
            float minSpeed = Mathf.Lerp(CrowdBehavior.BaseSpeed, CrowdSettings.StopSpeed, extraSpeed);
            agent.speed = Damping.Damp(agent.speed, minSpeed, SlowDownDamping, 1f, localDt);

            // Установка анимации движения
            float oldAnimatorSpeed = animator.GetCurrentSpeed();
            float newAnimatorSpeed = Mathf.Min(agent.velocity.magnitude, agent.speed) / 6.27f;

            // The animator speed is rewritten only when it differs from the new value by more than
            // 0.05.
            if (Mathf.Abs(oldAnimatorSpeed - newAnimatorSpeed) > 0.05f)
            {
                animator.SetCurrentSpeed(Mathf.Lerp(oldAnimatorSpeed, newAnimatorSpeed, Damping.CalculateFactor(CrowdSettings.AnimatorSpeedDamping, 1f, localDt)));
            }

            // Установка локального поворота
            Vector3 dir = agent.desiredVelocity.normalized;

            // A zero desired velocity gives no direction to look along, so the target rotation is
            // left as it is.
            if (dir.sqrMagnitude > float.Epsilon)
            {
                CrowdBehavior.TargetRotation = Damping.Damp(CrowdBehavior.TargetRotation, Quaternion.LookRotation(dir), RotateDamping, 1f, localDt);
            }

            return true;
        }

        /// <summary>
        /// Runs each step while the member is inside the arrival threshold. The first step after
        /// arrival decides whether the spot is still free.
        /// </summary>
        private bool IsOnStationUptate()
        {
            Crowd.CrowdStationData stationData = StationData;
            CrowdStation station = stationData.Station;
            Vector3 position = CrowdBehavior.Position;
            NavMeshAgent agent = CrowdBehavior.Agent;
            Animator animator = CrowdBehavior.Animator;
            float localDt = CrowdBehavior.LocalDt;

            if (OnStation == false)
            {
                // Перед тем как начать играть анимацию, убедиться что в точке нахождения никого нет
                if (IsSpotAtStationOccupied(stationData, CrowdBehavior, position))
                {
                    LeaveStation();
                    return false;
                }

                OnStation = true;

                if (agent.hasPath == true)
                {
                    agent.ResetPath();
                }

                // При входе в станцию подменить используемый граф на local
                CrowdBehavior.CrowdFollowCrowdGraph.Reset(stationData.NodeData ?? CrowdBehavior.CrowdFollowCrowdGraph.NodeData, null);
            }            

            // При проигрывании поведения на станции сохранять его в неизмененном виде
            if (PlayingIdle != IdleType.Invalid && animator.GetCurrentIdleType() == IdleType.Neutral
                && animator.GetCurrentMovementState() == MovementState.IdleStop)
            {
                animator.SetCurrentIdleType(PlayingIdle);
            }

            if (PlayingIdle == IdleType.Invalid)
            {
                // При полной остановке стандартные анимации заменить анимацией ожидания на станции
                AnimatorStateInfo animstateInfo = animator.GetCurrentAnimatorStateInfo(0);

                // A station idle is chosen only after the animator has actually reached that idle
                // state, so a member still slowing down doesn't start the idle yet.
                if (animstateInfo.fullPathHash == AnimationStateHashes.State_LowProfile_Idle_Footm.NameHash)
                {
                    PlayingIdle = PlayStationAnimation();
                }
            }

            // Вращение в сторону станции
            Vector3 toOffset = station.CachedPosition - position;
            toOffset.y = 0f;

            if (Vector3.Angle(CrowdBehavior.Rotation * Vector3.forward, toOffset) > CrowdStopAtStation.AngleSensitivity)
            {
                CrowdBehavior.TargetRotation = Damping.Damp(CrowdBehavior.TargetRotation, Quaternion.LookRotation(toOffset), RotateDamping, 1f, localDt);
            }

            return true;
        }

        /// <summary>
        /// The spot counts as taken when another listed member is within their two agent radii plus
        /// StationSpotOccupiedAddition of it. The other member's path destination is used when it
        /// has a path, so a spot someone is walking to is also taken. The member itself is skipped.
        /// </summary>
        private static bool IsSpotAtStationOccupied(Crowd.CrowdStationData _stationData, CrowdBehavior _crowdBehavior, Vector3 _target)
        {
            NavMeshAgent agent = _crowdBehavior.Agent;

            for (int i = 0; i < _stationData.CrowdOnStation.Count; i++)
            {
                CrowdBehavior behavior = _stationData.CrowdOnStation[i];

                if (behavior == _crowdBehavior)
                {
                    continue;
                }

                NavMeshAgent otherAgent = behavior.Agent;

                Vector3 otherDestination = otherAgent.hasPath ? otherAgent.destination : behavior.Position;

                if ((otherDestination - _target).magnitude < otherAgent.radius + agent.radius + CrowdSettings.StationSpotOccupiedAddition)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
