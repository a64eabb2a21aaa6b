/*
 * Holds pure formulas that turn raw ratings into derived combat values. Most take an override: any
 * value of 0 or more is returned as it is, and a negative value means the formula is used. Several
 * of the formulas go through DiminishingReturns, a piecewise-linear curve whose slope drops at
 * each of three breakpoints.
 */
namespace Assets.Scripts.Mission.Logic.Stats
{
    using UnityEngine;
    using System.Diagnostics.CodeAnalysis;

    public static class DerivedStatsHelper
    {
        public static float StrengthDamage(float _sourceStrength, float _overrideValue)
        {
            return (_overrideValue >= 0f) ? _overrideValue : _sourceStrength * 0.1f;
        }

        public static float StrengthDamageReduction(float _targetStrength, float _overrideValue)
        {
            return (_overrideValue >= 0f) ? _overrideValue : _targetStrength * 0.1f;
        }

        public static float ArmourDamageReduction(float _targetArmour, float _overrideValue)
        {
            if (_overrideValue >= 0f)
            {
                return _overrideValue;
            }
            // Armour 600 gives 500 * 0.1 + 100 * 0.05 = 55.
            return DiminishingReturns(_targetArmour, 500f, 1000f, 2000f, 0.1f, 0.05f, 0.025f, 0.01f);
        }

        public static float DodgeChance(float _evasion, float _overrideValue)
        {
            if (_overrideValue >= 0f)
            {
                return _overrideValue;
            }
            // Evasion 300 gives 250 * 0.06 + 50 * 0.03 = 16.5, which the 0.01 factor turns into a
            // chance of 0.165.
            float value = DiminishingReturns(_evasion, 250f, 500f, 1000f, 0.06f, 0.03f, 0.015f, 0.0075f);
            return value * 0.01f;
        }

        public static float CriticalChance(float _precision, float _overrideValue)
        {
            if (_overrideValue >= 0f)
            {
                return _overrideValue;
            }
            float value = DiminishingReturns(_precision, 250f, 500f, 1000f, 0.06f, 0.03f, 0.015f, 0.0075f);
            return value * 0.01f;
        }

        public static float ArmourPiercingFlat(float _precision, float _overrideValue)
        {
            if (_overrideValue >= 0f)
            {
                return _overrideValue;
            }
            return DiminishingReturns(_precision, 250f, 500f, 1000f, 0.2f, 0.1f, 0.05f, 0.02f);
        }

        public static float ArmourPiercingFactor(float _piercingSurprise)
        {
            // The result is kept within 0 to 1: a surprise of 1.5 gives 0, and a surprise of -0.5
            // gives 1.
            return Mathf.Clamp01(1f - _piercingSurprise);
        }

        public static float Feint(float _evasion, float _overrideValue)
        {
            // Evasion 150 gives a feint of 150 * 0.06666667, which is about 10.
            return (_overrideValue >= 0f) ? _overrideValue : _evasion * 0.06666667f;
        }

        public static float FeintDamage(float _feint)
        {
            return _feint;
        }

        public static float FeintDodgeChance(float _feint)
        {
            return _feint * 0.01f;
        }

        public static float StealthModifier(float _incognito)
        {
            // The result is never below 1: incognito 5 gives 1, and incognito 30 gives 3.
            return Mathf.Max(1, _incognito * 0.1f);
        }

        /// <summary>
        /// Each band adds its own slope, and the sums carried from the lower bands keep the curve
        /// continuous at t1, t2 and t3. With the armour settings, 1200 gives 50 + 25 + 25 + 200 *
        /// 0.01 = 102.
        /// </summary>
        private static float DiminishingReturns(float value, float t1, float t2, float t3, float f0, float f1, float f2, float f3)
        {
            if (value <= t1)
            {
                return value * f0;
            }
            if (value <= t2)
            {
                return t1 * f0 + (value - t1) * f1;
            }
            if (value <= t3)
            {
                return t1 * f0 + (t2 - t1) * f1 + (value - t2) * f2;
            }
            return t1 * f0 + (t2 - t1) * f1 + (t3 - t2) * f2 + (value - t3) * f3;
        }
    }
}
