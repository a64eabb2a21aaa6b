/*
 * Draws pooled screen-space health bars above non-player combat participants. Preload creates a
 * set of bars from a resource prefab under the icon pool. Get hands out an inactive bar, creating
 * one if none is free, and binds it to a target and a starting fraction. Release deactivates the
 * bar and raises OnRelease. Each LateUpdate fades the bar in or out, places it at the target's
 * head bone on screen, and animates two layers: the main bar eases from the old to the new health,
 * then the hit layer catches up after it. Preload must run before Get, because Get reads the
 * static instance list.
 */
using System;
using Assets.Scripts.Engine.ExtensionMethods;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.UI.Ingame;
using SharedBaseLib.Core;
using SolraDor;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;
using CombatController = Assets.Scripts.Mission.Logic.CombatController;

namespace Assets.Scripts.Mission.UI.Combat
{
    public class HealthBar : ICombatAnnotation
    {

        /// <summary>
        /// Fade-in and fade-out each last one second of LogicMain.CurrentTime.
        /// </summary>
        private const float FadeTime = 1f;
        private static UnityEngine.GameObject Pool;
        /// <summary>
        /// Shared list of every bar made by CreateHealthBar. An entry counts as free while its
        /// GameObject is inactive.
        /// </summary>
        private static BBList<HealthBar> Instances;
        private float m_healthBarPercentage;
        /// <summary>
        /// Health fraction before the latest change. Both layers interpolate from this value toward
        /// m_healthBarPercentage.
        /// </summary>
        private float m_healthBarPercentageOld;
        /// <summary>
        /// Time of the latest health change. Both the hit animation and the falloff animation count
        /// from here.
        /// </summary>
        private float m_healthBarPercentageChangeTime;
        private float m_alpha = 1.0f;
        /// <summary>
        /// Set when Alpha changes or when ForceInvisible flips. While it is false, SetAlpha(float)
        /// returns at once.
        /// </summary>
        private bool m_dirtyAlpha = true;
        /// <summary>
        /// Ratio of screen height to the reference height. It is refreshed each time Get hands out
        /// the bar.
        /// </summary>
        private float m_scale = 1.0f;
        private IGameEntity m_target;
        /// <summary>
        /// Reset sets this to -1, meaning no fade-out. FadeOut stores the start time here, and
        /// LateUpdate treats only a value above zero as a running fade-out.
        /// </summary>
        private float m_fadeOutTime;
        private float m_creationTime;
        /// <summary>
        /// Static switch shared by all bars. While it is true, every bar is drawn with alpha 0 and
        /// skips positioning.
        /// </summary>
        public static bool ForceInvisible = true;
        /// <summary>
        /// The ForceInvisible value this bar saw last. A mismatch marks the alpha dirty.
        /// </summary>
        private bool m_ownOverrideValue = !ForceInvisible;
        /// <summary>
        /// OnDestroy destroys the renderer materials only after SetAlpha has written to them.
        /// </summary>
        private bool m_destroyMaterials;
        
        public UnityEngine.GameObject m_background;
        public UnityEngine.GameObject m_bar;
        public UnityEngine.GameObject m_barHit;

        #region Prefab, Pool

        private static UnityEngine.Object Prefab = null;

        /// <summary>
        /// Pixel sizes at scale 1: the background is 512 by 128 and the bar 485 by 25, shifted 10
        /// to the right.
        /// </summary>
        private static readonly float[] ReferenceBgSize = new[] { 512.0f, 128.0f };
        private static readonly float[] ReferenceBarSize = new[] { 485.0f, 25.0f };
        private static readonly float[] ReferenceBarOffset = new[] { 10.0f, 0.0f };

        public static void Preload()
        {
            Prefab = UnityEngine.Resources.Load("UI/Combat/HealthBar");
            GameObject uiCanvas = UnityEngine.GameObject.FindGameObjectWithTag("UiIconCamera");
            Pool = uiCanvas.FindDirectChildByName(global::Assets.Scripts.UI.Ingame.Constants.IconPoolTag);
            int instanceCount = CombatController.Instance.MaxParticipantCount - 1; //-1 for "self" and since max.participants includes self this will result in one extra bar which is never used
            Instances = new BBList<HealthBar>(instanceCount);
            for (int i = 0; i < instanceCount; ++i)
            {
                CreateHealthBar();
            }
        }

        public static void Unload()
        {
            Prefab = null;
            Instances = null;
            Pool = null;
        }

        public static HealthBar Get(IGameEntity _target, float _initialValue)
        {
            // Reuses the first bar whose GameObject is inactive, meaning one never handed out or
            // already released.
            HealthBar result = Instances.Find(_d => !_d.gameObject.activeSelf);
            if (result == null)
            {
                result = CreateHealthBar();
            }

            // The scale comes from the current Screen.height, so a resized screen affects the next
            // bar handed out.
            result.UpdateScale();

            result.m_target = _target;
					result.gameObject.SetActive(true);
            // Reset makes the old and new fractions equal, so no hit animation plays, and restarts
            // the fade-in clock.
            result.Reset(_initialValue);
            return result;
        }

        private static HealthBar CreateHealthBar()
        {
            GameObject newGameObject = UnityEngine.Object.Instantiate(Prefab) as GameObject;
            newGameObject.transform.parent = Pool.transform;
            HealthBar result = newGameObject.GetComponent<HealthBar>();
            result.m_destroyMaterials = false;
            // New instances start fully transparent, and the Alpha setter marks them dirty.
            result.Alpha = 0f;
            Instances.Add(result);
            return result;
        }
        #endregion

        public override IGameEntity Target
        {
            get { return m_target; }
        }

        public override float Height
        {
            // Scales the 128 px background height. For example, a 540 px screen with reference
            // 1080 gives 0.5 * 128 = 64.
            get { return m_scale * ReferenceBgSize[1]; }
        }

        public override float StackOffset { get; set; }

        public override void Release()
        {
            // Deactivating the bar returns it to the pool for Get. The target is cleared before
            // TriggerOnRelease runs.
            gameObject.SetActive(false);
            m_target = null;
            TriggerOnRelease();
        }

        public float Alpha
        {
            get { return m_alpha; }
            set
            {
                // Only a real change marks the alpha dirty, so setting the same value every frame
                // does not rewrite the materials.
                if (m_alpha != value)
                {
                    m_dirtyAlpha = true;
                    m_alpha = value;
                }
            }
        }

        public void FadeOut()
        {
            m_fadeOutTime = LogicMain.CurrentTime;
        }

        private void Reset(float _initialValue)
        {
            m_healthBarPercentage = _initialValue;
            m_healthBarPercentageOld = _initialValue;
            // Both clocks start now: the fade-in from m_creationTime, and the empty hit animation
            // from the change time.
            m_healthBarPercentageChangeTime = m_creationTime = LogicMain.CurrentTime;
            m_fadeOutTime = -1f;
            m_dirtyAlpha = true;
        }

        private void OnDestroy()
        {
            // During shutdown the material cleanup is skipped.
            if (SharedMain.IsShuttingDown == false)
            {
                if (m_destroyMaterials)
                {
                    m_barHit.GetComponent<Renderer>().material.DestroyAuto();
                    m_bar.GetComponent<Renderer>().material.DestroyAuto();
                    m_background.GetComponent<Renderer>().material.DestroyAuto();
                }
            }
        }

        private void LateUpdate()
        {
            CombatUiData data = CombatController.Instance.CombatUiData;
            // The bar is hidden while health bars are switched off, while the target is at full
            // health (fraction 1), or while the target is detached. In each case it keeps its
            // target and stays handed out.
            if ((data.m_ShowHealthBars == false) || (m_healthBarPercentage >= 1f) || (m_target.IsAttached == false))
            {
                Alpha = 0f;
                SetAlpha(ForceInvisible ? 0f : Alpha);
                return;
            }

            float scale = m_scale;
            if (m_fadeOutTime > 0.0f)
            {
                // Fade-out example: 0.25 s after FadeOut, Alpha = 1 - ExponentialOut(0.25). Once
                // FadeTime has passed, the bar releases itself.
                float dt = LogicMain.CurrentTime - m_fadeOutTime;
                if (dt < FadeTime)
                {
                    Alpha = 1f - Interpolate.Ease01(Interpolate.EaseType.Exponential_Out, dt / FadeTime);
                }
                else
                {
                    Release();
                    return;
                }
            }
            else
            {
                //fade in animation
                float t = Interpolate.Ease01(Interpolate.EaseType.Exponential_InOut,
                  Mathf.Clamp01((LogicMain.CurrentTime - m_creationTime) / FadeTime));
                Alpha = t;
                UnityEngine.Animator animator = m_target.UnityComponentCache.Animator;
                Position3d = animator.GetBoneTransform(HumanBodyBones.Head).position;
            }

            // Flipping ForceInvisible forces one material update, even when Alpha itself did not
            // change.
            if (ForceInvisible != m_ownOverrideValue)
            {
                m_dirtyAlpha = true;
                m_ownOverrideValue = ForceInvisible;
            }

            SetAlpha(ForceInvisible ? 0f : Alpha);
            if (ForceInvisible) return;

            Vector3 offset = data.m_HealthBar_Offset2d * scale * ReferenceBgSize[0];
            Vector2 position;
						Vector2 screenSize = new Vector2(Screen.width, Screen.height);
            // Divides by the camera's pixel size to get 0..1 coordinates, then scales them by the
            // full screen size. The two sizes can differ when the camera renders to part of the
            // screen.
            var screenPos = Vector3.Scale(UnityEngine.Camera.main.WorldToScreenPoint(Position3d),
              new Vector3(1f/UnityEngine.Camera.main.pixelWidth, 1f/UnityEngine.Camera.main.pixelHeight, 1f));
            screenPos = Vector2.Scale(screenPos, screenSize);
            position.x = screenPos.x + offset.x * data.m_HealthBar_CustomScale.x;
            position.y = screenPos.y + offset.y * data.m_HealthBar_CustomScale.y;
            transform.position = new Vector3(position.x, position.y, 20f); //20 = nicht zu nah, nicht zu weit
            transform.localScale = new Vector3(transform.localScale.x * data.m_HealthBar_CustomScale.x, transform.localScale.y * data.m_HealthBar_CustomScale.y, 1f);

            m_background.transform.localScale = new Vector3(scale * ReferenceBgSize[0], scale * ReferenceBgSize[1], 1f);

            float deltaChange = LogicMain.CurrentTime - m_healthBarPercentageChangeTime;
            // The main bar eases from the old to the new fraction over m_HealthBar_HitTime. For
            // example, old 0.8, new 0.5 and t 0.5 give 0.65.
            float tOld = Interpolate.Ease01(data.m_HealthBar_InterpolationType, Mathf.Clamp01(deltaChange/data.m_HealthBar_HitTime));
            float oldPercentage = tOld*m_healthBarPercentage + (1f-tOld)*m_healthBarPercentageOld;
            // Moving left by half of the missing width keeps position minus half of the width
            // fixed at offset minus half of the full width. The bar therefore shrinks toward its
            // left end.
            float delta = 0.5f*scale*ReferenceBarSize[0]*(1-oldPercentage);
            m_bar.transform.localScale = new Vector3(oldPercentage*scale*ReferenceBarSize[0], scale * ReferenceBarSize[1], 1f);
            // The main bar sits at z -2 and the hit layer at z -1, so the two never share a depth.
            m_bar.transform.localPosition = new Vector3(scale*ReferenceBarOffset[0] - delta, scale*ReferenceBarOffset[1], -2f);

            float tHit = 0f;
            // The hit layer holds the old fraction for the whole hit time. It then eases to the
            // new fraction over m_HealthBar_HitFalloffTime.
            if (deltaChange > data.m_HealthBar_HitTime)
            {
                tHit = Interpolate.Ease01(data.m_HealthBar_InterpolationType, Mathf.Clamp01((LogicMain.CurrentTime - m_healthBarPercentageChangeTime - data.m_HealthBar_HitTime) / data.m_HealthBar_HitFalloffTime));
            }
            float alpha = tHit * m_healthBarPercentage + (1f - tHit) * m_healthBarPercentageOld;
            float delta2 = 0.5f * scale * ReferenceBarSize[0] * (1 - alpha);
            m_barHit.transform.localScale = new Vector3(alpha * scale * ReferenceBarSize[0], scale * ReferenceBarSize[1], 1f);
            m_barHit.transform.localPosition = new Vector3(scale * ReferenceBarOffset[0] - delta2, scale * ReferenceBarOffset[1], -1f);
        }

        private void UpdateScale()
        {
            CombatUiData data = CombatController.Instance.CombatUiData;
            // For example, a Screen.height of 1440 with a reference of 1080 gives 1.333.
            m_scale = (float)Screen.height/data.m_ReferenceScreenHeight;
        }

        #region Properties
        public float HealthBarPercentage
        {
            get { return m_healthBarPercentage; }
            set
            {
                // The value is clamped to 0..1. Changes within MathHelper.Approximately are
                // ignored, so the animation does not restart.
                float v = Mathf.Clamp01(value);
                if (MathHelper.Approximately(v, m_healthBarPercentage) == false)
                {
                    // The start point is the previous target value, not the value shown
                    // mid-animation.
                    m_healthBarPercentageOld = m_healthBarPercentage;
                    m_healthBarPercentage = v;
                    m_healthBarPercentageChangeTime = LogicMain.CurrentTime;
                }
            }
        }

        Vector3 Position3d { get; set; }
        #endregion

        #region Alpha

        private void SetAlpha(float _alpha)
        {
            if (m_dirtyAlpha == false) return;
            SetAlpha(m_background, _alpha);
            SetAlpha(m_bar, _alpha);
            SetAlpha(m_barHit, _alpha);

            //parent scale for animation
            transform.localScale = new Vector3(1f, _alpha);
            m_destroyMaterials = true;
        }

        private static void SetAlpha(GameObject _obj, float _value)
        {
            // Layers with alpha below half of one 8-bit step (0.5/255) are deactivated instead of
            // drawn transparent.
            _obj.SetActive(_value >= (0.5f/255f));
            // Reading Renderer.material gives this renderer its own material instance. OnDestroy
            // destroys that instance.
            Material m = _obj.GetComponent<Renderer>().material;
            Color mc = m.color;
            mc.a = _value;
            m.color = mc;
        }
        #endregion
    }
}
