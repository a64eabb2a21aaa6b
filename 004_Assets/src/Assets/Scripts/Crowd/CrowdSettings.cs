/*
 * Holds tuning values for the crowd system as static fields that other crowd code reads directly
 * and can change at runtime. They cover walking and fleeing speeds, damping and rotation rates,
 * avoidance priorities, NavMesh agent settings, extra margins for staying at and sharing a
 * station, and the idle animations a station stop may pick for male and female characters. It also
 * lists asset identifier strings.
 */
using Assets.Scripts.Animation;
using UnityEngine;

namespace Assets.Scripts.Crowd
{
    public class CrowdSettings
    {
        // ----------------------------------------------------------------
        // Tweaks
        // ----------------------------------------------------------------

        public static float MinSpeed = 1.5f;
        public static float MaxSpeed = 2.5f;
        public static float FleeSpeed = 5.12f;
        /// <summary>
        /// Station approach code uses this as a speed floor while walking in and as the speed it
        /// slows toward near the idle radius.
        /// </summary>
        public static float StopSpeed = 1.2f;
        public static float IdleThreshold = 0.1f;

        public static float FleeResponse = 0.5f;
        public static float FleeDamping = 0.7f;

        public static float EdgeAnticipationDistance = 2.0f;

        public static float VelocityDamping = 0.0f;
        public static float RotationDamping = 0.2f;
        public static float MinRotationSpeed = 90f;

        public static float AnimatorSpeedDamping = 0.1f;

        public static float MovementStateVelocityDamping = 0.25f;

        /// <summary>
        /// Station approach sets an agent's avoidancePriority to MaxAvoidancePriority once a
        /// station is claimed.
        /// </summary>
        public static int MinAvoidancePriority = 80;
        public static int MaxAvoidancePriority = 100;

        public static bool AnimatorLOD = false;
        public static bool AvoidanceLOD = true;

        public static bool RandomizeOnWarp = true;

        // Navigation settings:
        public static float DynamicWeightResponse = 100000f;
        public static float DirectionResponse = 100f;
        public static float AgentAcceleration = 500f;
        public static float AgentAngularSpeed = 1000f;
        public static float MaxSpeedToIdle = 0.15f;
        /// <summary>
        /// Computed once during static initialisation, giving 0.15 + 0.05 = 0.2. Changing
        /// MaxSpeedToIdle at runtime later does not move this value, so the two must be kept in
        /// step by hand.
        /// </summary>
        public static float MinSpeedToMove = MaxSpeedToIdle + 0.05f;
        public static float MaxSpeedToTurn = 1f;
        public static float UpdatePeriod = 0f;
        public static float CorrectPositionPeriod = 0f;

        public static float AgentRadius = 0.25f;

        public static bool IgnoreRootMotion = false;
        public static bool FadeCharacters = true;

        /// <summary>
        /// Extra distance added to the arrival threshold once a character is on a station. For
        /// example, with IdleRadius 1 and stoppingDistance 0.25 it arrives at 1.25 and leaves only
        /// beyond 1.5, so small drift doesn't send it walking again.
        /// </summary>
        public static float StayAtStationAddition = 0.25f;
        /// <summary>
        /// Added to the sum of both agents' radii when testing whether a station spot is taken. Two
        /// agents of radius 0.25 must be at least 0.75 apart.
        /// </summary>
        public static float StationSpotOccupiedAddition = 0.25f;

        /// <summary>
        /// Uses Unity's NavMesh obstacle-avoidance quality enum.
        /// </summary>
        public static ObstacleAvoidanceType AvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

        // ----------------------------------------------------------------
        // Variants
        // ----------------------------------------------------------------

        public static IdleType[] MaleIdleTypes = new IdleType[]
            {
                IdleType.CountingMale,
                IdleType.StandActArrogantMale,
                IdleType.StandAndArgumentMale,
                IdleType.StandAndTalkMale,
                IdleType.AdvertisingGoodsMale,
                IdleType.StandAndWaitMale,
                IdleType.Searching
            };

        public static IdleType[] FemaleIdleTypes = new IdleType[]
            {
                IdleType.StandAndListenFemale,
                IdleType.StandAndTalkFemale,
                IdleType.StandAndWaitFemale
            };

        // Assets
        public static string[] GuidList = new string[]
        {
            "15c667c9-4ec9-4044-84c7-965cf31ba7d7",
            "3ab3d8c0-3aa3-4675-a66a-28594a527d41",
            "4d0a5004-9f63-487b-bb3f-67ac58e7285b",
            "7ee7ed83-5975-4137-97ea-b15683283dd1",
            "86d505ad-c3ba-43ac-a5b9-101fff12be84",
            "9f772dc7-1c87-494c-a5eb-f96793122663",
            "ddac503d-625f-486e-a56d-7c552f579cbf",
            "b1e84e84-7424-4a9f-bfb9-d749385cc12c",
            "ef0eb7e6-310d-41c5-b17b-5eebe95c6293",
            "ba47c436-c31b-4792-9a71-3e7cd7d9e0de"
        };

        /// <summary>
        /// Prefab identifiers are kept as plain strings in the same format as GuidList.
        /// </summary>
        public static string MalePrefabGuid = "ee34f189-3b65-4618-ae57-f9d16499f3a2";
        public static string FemalePrefabGuid = "1ba1c2cf-babd-4445-9487-f45214038538";
    }
}
