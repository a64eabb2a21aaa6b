/*
 * Smooths a value toward a target. Each call moves the fraction distance / (distance + damping) of
 * the way, where distance is dt times speed. The overloads without dt use the Timer singleton's
 * deltaTime. CalculateFactor returns the same fraction, with guards for non-positive speed or
 * damping.
 */
using SolraDor.Utils;
using UnityEngine;

public static class Damping
{
    #region Variables

    /// <summary>
    /// When damping plus distance is below this, Damp returns the target instead of dividing by a
    /// near-zero sum.
    /// </summary>
    const float Threshold = 0.000001f;

    #endregion

    #region Damp

    public static float Damp(float _from, float _to, float _damping, float _speed)
    {
        return Damp(_from, _to, _damping, _speed, SolraDor.Utils.Singleton<Timer>.Instance.deltaTime);
    }

    public static Vector2 Damp(Vector2 _from, Vector2 _to, float _damping, float _speed)
    {
        return Damp(_from, _to, _damping, _speed, SolraDor.Utils.Singleton<Timer>.Instance.deltaTime);
    }

    public static Vector3 Damp(Vector3 _from, Vector3 _to, float _damping, float _speed)
    {
        return Damp(_from, _to, _damping, _speed, SolraDor.Utils.Singleton<Timer>.Instance.deltaTime);
    }

    public static Quaternion Damp(Quaternion _from, Quaternion _to, float _damping, float _speed)
    {
        return Damp(_from, _to, _damping, _speed, SolraDor.Utils.Singleton<Timer>.Instance.deltaTime);
    }

    #endregion

    #region CalculateFactor

    public static float CalculateFactor(float _damping, float _speed)
    {
        return CalculateFactor(_damping, _speed, SolraDor.Utils.Singleton<Timer>.Instance.deltaTime);
    }

    #endregion

    #region Custom damp

    public static float Damp(float _from, float _to, float _damping, float _speed, float _dt)
    {
        float distance = _dt * _speed;
        float dampedDistance = _damping + distance;
        // Example: dt 0.02 and speed 5 give a distance of 0.1. With damping 0.4 the fraction is
        // 0.2, so a step from 0 to 10 returns 2, and damping 0 returns the target.
        return dampedDistance < Threshold ? _to : Mathf.Lerp(_from, _to, distance / dampedDistance);
    }

    public static Vector2 Damp(Vector2 _from, Vector2 _to, float _damping, float _speed, float _dt)
    {
        float distance = _dt * _speed;
        float dampedDistance = _damping + distance;
        return dampedDistance < Threshold ? _to : Vector2.Lerp(_from, _to, distance / dampedDistance);
    }

    public static Vector3 Damp(Vector3 _from, Vector3 _to, float _damping, float _speed, float _dt)
    {
        float distance = _dt * _speed;
        float dampedDistance = _damping + distance;
        return dampedDistance < Threshold ? _to : Vector3.Lerp(_from, _to, distance / dampedDistance);
    }

    public static Quaternion Damp(Quaternion _from, Quaternion _to, float _damping, float _speed, float _dt)
    {
        float distance = _dt * _speed;
        float dampedDistance = _damping + distance;
        return dampedDistance < Threshold ? _to : Quaternion.Lerp(_from, _to, distance / dampedDistance);
    }

    /// <summary>
    /// Non-positive speed gives 0 and non-positive damping gives 1, before any division. Unlike
    /// Damp, speed 0 with damping 0 yields 0 here, not a jump to the target.
    /// </summary>
    public static float CalculateFactor(float _damping, float _speed, float _dt)
    {
        if (_speed <= 0f)
        {
            return 0f;
        }
        else if (_damping <= 0f)
        {
            return 1f;
        }

        float distance = _dt * _speed;

        return distance / (distance + _damping);
    }

    #endregion
}
