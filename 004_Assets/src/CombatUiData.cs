/*
 * Holds the tunable values for the combat UI as public fields with defaults; [Serializable] lets
 * Unity store and edit them as part of another object. CombatUI reads the vignette group through
 * CombatController.Instance.CombatUiData: the easing curve, the hit colour, the minimum strength
 * and the fade duration.
 */
using System;
using UnityEngine;

[Serializable]
public class CombatUiData
{
    // screen info
    public int m_ReferenceScreenHeight = 1536;

    // health bar
    public bool m_ShowHealthBars = true;

    public float m_HealthBar_HitTime = 0.3f;
    public float m_HealthBar_HitFalloffTime = 2.5f;
    /// <summary>
    /// Two-component offset and scale for the health bar; the offsets further down are given as
    /// pairs in the same way.
    /// </summary>
    public Vector2 m_HealthBar_Offset2d = new Vector2(0.48f, 0.17f);
    public Vector2 m_HealthBar_CustomScale = new Vector2(0.5f, 0.5f);
    public Interpolate.EaseType m_HealthBar_InterpolationType = Interpolate.EaseType.EaseOutCubic;

    // digits/indicators
    public Vector2 m_Digits_Offset2d = new Vector2(50, 40);
    public float m_Digits_LifeTime = 1.4f;
    public float m_Digits_LootLifetime = 3f;
    public float m_Digits_FadeOutTime = 0.6f;

    public Vector2 m_Digits_TargetOffset2d = new Vector2(0f, 150f);
    public Interpolate.EaseType m_Digits_MoveInterpolation = Interpolate.EaseType.EaseOutCubic;
    public Interpolate.EaseType m_Digits_ScaleInterpolation = Interpolate.EaseType.EaseOutCubic;
    public Interpolate.EaseType m_Digits_FadeInterpolation = Interpolate.EaseType.EaseOutCubic;

    public float m_Digits_PositionBlendFactor = 1.5f;

    public Color m_Digits_ColorDefault = Color.white;
    /// <summary>
    /// Colors built from three components get an alpha of 1.
    /// </summary>
    public Color m_Digits_ColorHit = new Color(0.96f, 0.82f, 0.00f);
    public Color m_Digits_ColorCrit = new Color(1.00f, 0.00f, 0.00f);
    public Color m_Digits_ColorHeal = new Color(0.74f, 0.07f, 0.00f);
    public Color m_Digits_ColorTimer = Color.black;
    public Color m_Digits_ColorDodged = Color.white;
    public Color m_Digits_ColorDodgedMiss = Color.white;
    public Color m_Digits_ColorKillMoveDeflect = Color.white;
    public Color m_Digits_ColorCoins = Color.white;
    public Color m_Digits_ColorLockpicks = Color.white;

    public float m_Digits_BaseScaleFactor = 2.5f;

    public float m_Digits_ScaleDefault = 0.75f;
    public float m_Digits_ScaleHit = 0.5f;
    public float m_Digits_ScaleCrit = 0.75f;
    public float m_Digits_ScaleHeal = 0.5f;
    public float m_Digits_ScaleTimer = 0.75f;
    public float m_Digits_ScaleDodged = 0.75f;
    public float m_Digits_ScaleDodgedMiss = 0.75f;
    public float m_Digits_ScaleKillMoveDeflect = 0.75f;
    public float m_Digits_ScaleCoins = 0.9f;
    public float m_Digits_ScaleItems = 0.9f;

    public float m_Digits_ScaleLockpick = 0.5f;

    // backgrounds
    public string[] m_Digits_BackgroundHit = new string[] { "background_damage_01", "background_damage_02", "background_damage_03" };

    public string m_Digits_BackgroundHeal = "background_heal";
    public string m_Digits_BackgroundTimer = "background_timer";
    public string m_Digits_BackgroundGeneral = "background_general";

    // vignette on damage
    public Interpolate.EaseType m_Vignette_Ease = Interpolate.EaseType.EaseInOutExpo;

    public Color m_Vignette_Hit = new Color(0.93f, 0.00f, 0.00f);
    /// <summary>
    /// Lower bound on vignette strength for any damaging hit on the player; CombatUI clamps the
    /// damage-to-max-health ratio into the range from this value to 1.
    /// </summary>
    public float m_Vignette_Hit_Min = 0.4f;
    /// <summary>
    /// Seconds the hit vignette takes to fade out. With 1.5 at 60 frames per second, the fade runs
    /// about 90 frames before the strength reaches zero.
    /// </summary>
    public float m_Vignette_Hit_Duration = 1.5f;

    // small combo counter
    public Vector2 m_Combo_Offset2d = new Vector2(70, 10);

    public float m_Combo_LifeTime = 1.4f;
    public float m_Combo_FadeOutTime = 0.6f;

    public Vector2 m_Combo_Movement2d = new Vector2(-15, -30);

    public Interpolate.EaseType m_Combo_MoveInterpolation = Interpolate.EaseType.EaseInOutExpo;
    public Interpolate.EaseType m_Combo_FadeInterpolation = Interpolate.EaseType.EaseOutQuint;

    public Color m_Combo_Color = new Color(0.93f, 0.00f, 0.00f);
}
