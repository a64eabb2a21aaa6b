/*
 * Fills in the player's starting mutable stats and recomputes player stats every turn.
 * InitializeMutable seeds kill-token, climbing, falling and death-protection values after the base
 * setup. UpdateComputedTurn records the closest threatening or normal enemy and keeps it out of
 * pooling, tracks restricted-area entry and exit, and turns the incognito-based stealth modifier
 * into enemy timing and notoriety intervals. It then resets a block of per-turn stats. The private
 * ApplyStealthModifier overloads share one formula: the span between a floor and a maximum is
 * divided by slope times stealth modifier.
 */
namespace Assets.Scripts.Mission.Logic.Stats
{
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Logic.Entities;
    using Stats;
    using static Assets.Scripts.Mission.MissionManager;
    using UnityEngine;
    using SolraDor.Utils;

    public class PlayerStatsHelper : StatsHelper<PlayerStatsHelper>
    {
        /// <summary>
        /// Floor fraction for the two-argument helpers: a maximum of 10 gives a floor of 5, and for
        /// modifiers of 1 or more their results stay between 5 and 10.
        /// </summary>
        private const float StealthModififiedValueFactor = .5f;

        public PlayerStatsHelper()
            : base(new StatTypes.StatsRange(StatTypes.EStatType.__Start_Immutable_Player, StatTypes.EStatType.__End_Immutable_Player), new StatTypes.StatsRange(StatTypes.EStatType.__Start_Mutable_Player, StatTypes.EStatType.__End_Mutable_Player), new StatTypes.StatsRange(StatTypes.EStatType.__Start_Computed_Player, StatTypes.EStatType.__End_Computed_Player))
        { }

        public override void InitializeMutable(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier)
        {
            // Runs first so the values below are the ones left for these stats, even if the base
            // setup also writes them.
            base.InitializeMutable(_stats, _instanceCarrier);

            _stats.Set_bool(StatTypes.EStatType.Player_KillTokenModeActive, false);
            _stats.Set_int(StatTypes.EStatType.Player_KillTokenCount, 0);
            _stats.Set_float(StatTypes.EStatType.Player_KillTokenDecayClock, 0.0f);

            _stats.Set_bool(StatTypes.EStatType.Player_ProtectedFromDeath, true);

            _stats.Set_int(StatTypes.EStatType.Player_ClimbingHitCount, 0);
            _stats.Set_float(StatTypes.EStatType.Player_LastFallingHeight, 0.0f);

            _stats.Set_bool(StatTypes.EStatType.Player_SprintInHighProfileOverride, false);
        }

        /// <summary>
        /// _deltaTurns is not read; every value here is recomputed from the current state rather
        /// than advanced by the delta.
        /// </summary>
        public override void UpdateComputedTurn(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier, int _deltaTurns)
        {
            float distance;
            int awareEnemies;
            int chasingEnemies;

            // Read before recomputing so that a change of closest enemy can be detected below.
            var prevClosestEnemyThreateningOrNormal = _stats.Get_EntityId(StatTypes.EStatType.Player_ClosestEnemyThreateningOrNormal).TryGetEntity<EnemyCharacter>();

            var player = Engine.Helpers.Cast<AssassinCharacter>(_instanceCarrier.Entity);
            var closestEnemyThreateningOrNormal = player.ComputeEnemyInformation(out distance, out awareEnemies, out chasingEnemies);
            // On a change the previous enemy becomes poolable again and the new one is held out of
            // the pool, so only the enemy referenced by this stat stays pinned; finding the same
            // enemy again changes nothing.
            if (prevClosestEnemyThreateningOrNormal != closestEnemyThreateningOrNormal)
            {
                if (prevClosestEnemyThreateningOrNormal != null)
                {
                    prevClosestEnemyThreateningOrNormal.CanBePooled = true;
                }
                if (closestEnemyThreateningOrNormal != null)
                {
                    closestEnemyThreateningOrNormal.CanBePooled = false;
                }
            }
            // With no enemy the id is invalid and both distances are float.MaxValue, written
            // directly because squaring it would overflow to infinity; otherwise a distance of 3
            // stores 9 as the square.
            _stats.Set_EntityId(StatTypes.EStatType.Player_ClosestEnemyThreateningOrNormal, closestEnemyThreateningOrNormal == null ? EntityId.InvalidId : closestEnemyThreateningOrNormal.Id);
            _stats.Set_float(StatTypes.EStatType.Player_ClosestEnemyDistance, closestEnemyThreateningOrNormal == null ? float.MaxValue : distance);
            _stats.Set_float(StatTypes.EStatType.Player_ClosestEnemyDistanceSqr, closestEnemyThreateningOrNormal == null ? float.MaxValue : distance*distance);

            _stats.Set_int(StatTypes.EStatType.Player_AwareEnemies, awareEnemies);
            _stats.Set_int(StatTypes.EStatType.Player_ChasingEnemies, chasingEnemies);

            {
                Vector3 currentPosition = _instanceCarrier.GameEntity.GameObjectProxy.Position;

                var isInRestrictedArea = Singleton<MissionManager>.Instance.AreaManager.IsInArea(currentPosition, AcierProtocol.EMissionAreaType.restricted);
                // Work happens only when the in-area state flips, so staying inside or outside
                // sends nothing.
                if (_stats.Get_bool(StatTypes.EStatType.Player_IsInRestrictedArea) != isInRestrictedArea)
                {
                    _stats.Set_bool(StatTypes.EStatType.Player_IsInRestrictedArea, isInRestrictedArea);

                    // Leaving always qualifies; entering qualifies only when the IsInArea overload
                    // with its extra true argument also reports the position inside, and the event
                    // is sent only for a PlayerCharacter entity.
                    var updateNotificationForPlayerOnly = !isInRestrictedArea || Singleton<MissionManager>.Instance.AreaManager.IsInArea(currentPosition, AcierProtocol.EMissionAreaType.restricted, true);
                    if (updateNotificationForPlayerOnly && _instanceCarrier.GameEntity is PlayerCharacter)
                    {
                        LogicMain.LogicInterface.OnSendInfo(isInRestrictedArea ? AcierProtocol.EInfoEventType.RestrictedAreaEnter : AcierProtocol.EInfoEventType.RestrictedAreaLeave);
                    }
                }
            }

            {
                // Read before the Copy between base and actual incognito further down in this
                // method runs.
                var incognito = _stats.Get_float(StatTypes.EStatType.Player_ActualIncognito);
                var stealthModifier = DerivedStatsHelper.StealthModifier(incognito);

                _stats.Set_float(StatTypes.EStatType.Player_StealthModifier, stealthModifier);

                var enemyWaitAfterStareDuration = LogicMain.GameDefinition.MaxWaitAfterStareDuration;
                // Max 10, modifier 2: 5 + 5/2 = 7.5; modifier 1 gives 10, so a higher modifier
                // shortens the wait.
                enemyWaitAfterStareDuration = ApplyStealthModifierInversed(enemyWaitAfterStareDuration, stealthModifier);

                _stats.Set_float(StatTypes.EStatType.Player_EnemyWaitAfterStareDuration, enemyWaitAfterStareDuration);

                var enemyPushDelay = LogicMain.GameDefinition.MaxPushDelay;
                // Max 10, modifier 2: 10 - 5/2 = 7.5; modifier 1 gives 5, so a higher modifier
                // lengthens the delay.
                enemyPushDelay = ApplyStealthModifier(enemyPushDelay, stealthModifier);

                _stats.Set_float(StatTypes.EStatType.Player_EnemyPushDelay, enemyPushDelay);

                var notorietyDecreaseDelay = LogicMain.GameDefinition.NotorietyDecreaseDelay;

                _stats.Set_float(StatTypes.EStatType.Player_NotorietyDecreaseDelay, notorietyDecreaseDelay);

                var minNotorietyInterval = LogicMain.GameDefinition.MinNotorietyInterval;
                var maxNotorietyInterval = LogicMain.GameDefinition.MaxNotorietyInterval;
                var slopeNotorietyInterval = LogicMain.GameDefinition.SlopeNotorietyInterval;
                // Only the product of slope and stealth modifier divides the span, so the order of
                // the last two arguments does not change the result. Min 2, max 10, product 2:
                // max(2, 10 - 8/2) = 6; product 0.5: 10 - 16 = -6, clamped to 2.
                var notorietyInterval = ApplyStealthModifier(minNotorietyInterval, maxNotorietyInterval, slopeNotorietyInterval, stealthModifier);

                var notorietyIncreaseDelay = player.PlayerStats.Get_float(StatTypes.EStatType.Character_Conspicuous_NotorietyIncreaseDelay);
                // The delay is read from the player's PlayerStats and used as a percentage: 20
                // turns an interval of 6 into 7.2.
                notorietyInterval *= 1.0f + notorietyIncreaseDelay / 100.0f;

                _stats.Set_float(StatTypes.EStatType.Player_NotorietyInterval, notorietyInterval);

                var minNotorietyDecreaseInterval = LogicMain.GameDefinition.MinNotorietyDecreaseInterval;
                var maxNotorietyDecreaseInterval = LogicMain.GameDefinition.MaxNotorietyDecreaseInterval;
                var slopeNotorietyDecreaseInterval = LogicMain.GameDefinition.SlopeNotorietyDecreaseInterval;
                // Min 2, max 10, product 2: min(10, 2 + 8/2) = 6; product 0.5: 2 + 16 = 18, capped
                // at 10.
                var notorietyDecreaseInterval = ApplyStealthModifierInversed(minNotorietyDecreaseInterval, maxNotorietyDecreaseInterval, stealthModifier, slopeNotorietyDecreaseInterval);

                _stats.Set_float(StatTypes.EStatType.Player_NotorietyDecreaseInterval, notorietyDecreaseInterval);
            }

            {
                _stats.Set_bool(StatTypes.EStatType.Player_IsHiding, player.GetIsInHaystack() || player.GetIsOnBench() || player.GetIsInRooftopGarden() || player.GetIsHidingInPatrol() || player.GetIsStalking());
                // From here on stats are reset to fixed values or refreshed by Copy on every turn,
                // so anything needing a different value must write it again after this update.
                _stats.Set_bool(StatTypes.EStatType.Player_Disguise, false);
                _stats.Set_bool(StatTypes.EStatType.Player_EagleVision, false);
                _stats.Copy(StatTypes.EStatType.Player_BaseIncognito, StatTypes.EStatType.Player_ActualIncognito);
                _stats.Set_float(StatTypes.EStatType.Player_EnemyEscapeKillTokenChance, 0.0f);

                _stats.Set_int(StatTypes.EStatType.Player_GlitchHidingSpots, 0);

                _stats.Copy(StatTypes.EStatType.Player_BaseFearsomeFactor, StatTypes.EStatType.Player_ActualFearsomeFactor);

                _stats.Set_bool(StatTypes.EStatType.Player_DoubleIdentityActive, false);

                _stats.Set_float(StatTypes.EStatType.Player_FallingDamageReductionFactor, 0.0f);

                _stats.Set_bool(StatTypes.EStatType.Player_WasJustRevived, false);

                _stats.Set_bool(StatTypes.EStatType.Player_Invulnerable, false);
            }
        }

        /// <summary>
        /// Returns _max minus half of _max over the modifier, with no clamp: modifier 0.5 on a
        /// maximum of 10 gives 0, below the floor of 5.
        /// </summary>
        private static float ApplyStealthModifier(float _max, float _stealthModifier)
        {
            float min;
            float remainder;
            float remainderModified;
            ApplyStealthModifier(_max, _stealthModifier, out min, out remainder, out remainderModified);

            return min + remainder - remainderModified;
        }

        /// <summary>
        /// Returns half of _max plus that half over the modifier, uncapped: modifier 0.5 on 10
        /// gives 15.
        /// </summary>
        private static float ApplyStealthModifierInversed(float _max, float _stealthModifier)
        {
            float min;
            float remainder;
            float remainderModified;
            ApplyStealthModifier(_max, _stealthModifier, out min, out remainder, out remainderModified);

            return min + remainderModified;
        }

        /// <summary>
        /// Clamped below at _min only; with _min under _max and a positive product the result
        /// already stays under _max.
        /// </summary>
        private float ApplyStealthModifier(float _min, float _max, float _stealthModifier, float _slope)
        {
            float remainder;
            float remainderModified;
            ApplyStealthModifier(_min, _max, _stealthModifier, _slope, out remainder, out remainderModified);

            return Mathf.Max(_min, _min + remainder - remainderModified);
        }

        /// <summary>
        /// Capped at _max only; with _min under _max and a positive product the result already
        /// stays above _min.
        /// </summary>
        private float ApplyStealthModifierInversed(float _min, float _max, float _stealthModifier, float _slope)
        {
            float remainder;
            float remainderModified;
            ApplyStealthModifier(_min, _max, _stealthModifier, _slope, out remainder, out remainderModified);

            return Mathf.Min(_max, _min + remainderModified);
        }

        private static void ApplyStealthModifier(float _max, float _stealthModifier, out float _min, out float _remainder, out float _remainderModified)
        {
            _min = _max * StealthModififiedValueFactor;
            ApplyStealthModifier(_min, _max, 1.0f, _stealthModifier, out _remainder, out _remainderModified);
        }

        /// <summary>
        /// _remainder is the span from floor to maximum; _remainderModified is that span divided by
        /// slope times modifier, and callers combine the two.
        /// </summary>
        private static void ApplyStealthModifier(float _min, float _max, float _slope, float _stealthModifier, out float _remainder, out float _remainderModified)
        {
            _remainder = (_max - _min);
            _remainderModified = _remainder / (_slope * _stealthModifier);
        }
    }
}
