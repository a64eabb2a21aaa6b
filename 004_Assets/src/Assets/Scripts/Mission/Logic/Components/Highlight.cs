/*
 * Drives an entity's highlight look by writing colors and shader keywords into its renderers'
 * materials and by toggling an optional HighlightBehaviour. Callers set a selection mode per
 * highlight layer, and the nonzero mode on the highest-numbered layer wins; ApplyCurrentColor
 * pushes that mode to every material. Entering or leaving the Hiding mode starts a timed
 * noise-glow transition that DoFrameUpdate advances each frame. After that, the frame interval
 * falls back to float.MaxValue while nothing is highlighted. Attach scans the game object before
 * applying the color, and Deactivate clears all layers and blocks SetMode until Activate is
 * called.
 */
using System;
using Assets.Scripts.Audio;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Entities;
using Database;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Components
{
    public class Highlight : FrameUpdateableComponent
    {
        // Entity selection state.
        public enum ESelectionMode
        {
            Off = 0,
            On,
            Enemy,
            Objective,
            Hiding,
            Friendly,
            Count
        }

        /// <summary>
        /// Global switch: when false, the On mode is applied as Off for the material keywords only,
        /// while colors and the HighlightBehaviour still follow On.
        /// </summary>
        public static bool ms_HighlightingActive = true;

        /// <summary>
        /// Indexed by ESelectionMode, so the entries follow the enum order Off through Friendly;
        /// Count has no entry.
        /// </summary>
        private static readonly Color[] s_selectionColors = new Color[]
            {
            new Color(0f, 0f, 0f, 248f/256f),
            new Color(128f/256f, 128f/256f, 128f/256f, 216f/256f),
            new Color(1f, 0f, 0f, 88f/256f),
            new Color(1f, 1f, 0f, 152f/256f),
            new Color(0f, 0f, 1f, 24f/256f),
            new Color(0f, 0f, 1f, 24f/256f)
        };

        private Renderer[] m_renderers;
        private HighlightBehaviour m_highlightEffect;
        /// <summary>
        /// Progress of the hiding transition, rising from 0 by half the real frame time, so it
        /// reaches 1 after about two seconds.
        /// </summary>
        private float m_state;
        /// <summary>
        /// True while that transition is still running; it is cleared once m_state reaches 1.
        /// </summary>
        private bool m_changing;
        /// <summary>
        /// Last applied hiding state, compared in ApplyCurrentColor so that a transition starts
        /// only on a change.
        /// </summary>
        private bool m_hiding;
        /// <summary>
        /// Set when the attached entity is an NpcCharacter, which lets DoFrameUpdate switch the
        /// Base layer off after death.
        /// </summary>
        private bool m_WasAlive;

        public Highlight(IEntity _entity)
            : base(_entity)
        {

        }

        public Type HightlightEffectType => m_highlightEffect.GetType();

        public enum EHighlightLayer
        {
            Base = 0,       // Object highlight on Selection.
            Hiding,         // Entity is hiding.
            Combat
            , Selection
            , Fleeing
        }

        /// <summary>
        /// One stored mode per EHighlightLayer (five entries), with 0 meaning the layer is unused.
        /// </summary>
        private int[] m_highlightFrames = new int[System.Enum.GetValues(typeof(EHighlightLayer)).Length];

        private readonly BBList<EntityId> m_relevantEntities = new BBList<EntityId>();
        

        public static Vector4 ObjectiveHighlightColor
        {
            get { return s_selectionColors[(int)ESelectionMode.Objective]; }
        }

        public override int Priority
        {
            get { return (int)LogicConstants.ComponentPriorities.Highlight; }
        }

        public BBList<EntityId> RelevantEntities
        {
            get { return m_relevantEntities; }
        }

        public override void Attach(EntityWrapperComponent _wrapperComponent)
        {
            base.Attach(_wrapperComponent);
            m_WasAlive = (_wrapperComponent.Entity as NpcCharacter) != null;
            RescanGameObjects();
            ApplyCurrentColor();
        }

        public void RescanGameObjects()
        {
            m_highlightEffect = GameEntity.GameObject.GetComponentLimitedRecursive<HighlightBehaviour>(2);

            // For AnimusWallHighlightBehavior the renderer list is not rescanned and keeps its
            // previous value.
            if (!(m_highlightEffect is AnimusWallHighlightBehavior))
                m_renderers = GameEntity.GameObject.GetComponentsInChildren<Renderer>();
        }

        public override void Detach()
        {
            // Applies the current color while the renderers are still known, then drops them.
            ApplyCurrentColor();
            m_renderers = null;
            base.Detach();
        }
		
        public void RemoveMode(EHighlightLayer _layer)
        {
            if (_layer == EHighlightLayer.Hiding)
                AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ability_unblend);

            m_highlightFrames[(int)_layer] = 0;

            ApplyCurrentColor();
        }

        public void SetMode(EHighlightLayer _layer, ESelectionMode _mode)
        {
            // After Deactivate, every SetMode call is ignored until Activate; RemoveMode has no
            // such check.
            if (!m_isHighlightActive)
                return;
            if (_layer == EHighlightLayer.Hiding && _mode == ESelectionMode.Hiding)
            {
                AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ability_blend);
            }

            m_highlightFrames[(int)_layer] = (int)_mode;

            ApplyCurrentColor();
        }

        public void PlayAppearEffect()
        {
            if (m_highlightEffect != null)
            {
                m_highlightEffect.PlayAppearEffect();
            }
        }

        public void ApplyCurrentColor()
        {
            ESelectionMode mode = GetHighlightFrame();

            if (m_renderers != null)
            {
                // Only a change into or out of Hiding restarts the transition; repeated calls with
                // the same state leave m_state running.
                if (mode == ESelectionMode.Hiding)
                {
                    if (!m_hiding)
                    {
                        m_changing = true;
                        m_state = 0.0f;
                        m_hiding = true;
                    }
                }
                else if (m_hiding)
                {
                    m_changing = true;
                    m_hiding = false;
                    m_state = 0.0f;
                }

                for (int i = 0; i < m_renderers.Length; ++i)
                {
                    Renderer renderer = m_renderers[i];
                    if (renderer != null)
                    {
                        Material[] mats = renderer.materials;
                        for (int m = 0; m < mats.Length; ++m)
                        {
                            Material mat = mats[m];
                            mat.SetColor("_RimColor", s_selectionColors[(int)mode]);
                            mat.SetColor("_TintColor", s_selectionColors[(int)mode]);
                            mat.SetInt("_ApplyRimIntensity", GameEntity.HighlightUsesRimColor ? 1 : 0);

                            ESelectionMode effectiveMode = mode;
                            if (!ms_HighlightingActive && mode == ESelectionMode.On)
                                effectiveMode = ESelectionMode.Off;
                            switch (effectiveMode)
                            {
                                case ESelectionMode.Off:
                                    ConfigureMaterial(mat, FX_MODE.FX_OFF);
                                    break;
                                // Hiding leaves the keywords untouched here, because DoFrameUpdate
                                // sets them during the transition.
                                case ESelectionMode.Hiding:
                                    break;
                                default:
                                    ConfigureMaterial(mat, FX_MODE.FX_HIGHLIGHT);
                                    break;
                            }
                        }
                        renderer.materials = mats;
                    }
                }

            }

            if (m_highlightEffect != null)
            {
                // The effect component is switched on only for Objective and off for Off or On;
                // other modes leave it as it is.
                switch (mode)
                {
                case ESelectionMode.Off:
                case ESelectionMode.On:
                        m_highlightEffect.Deactivate();
                        break;
                case ESelectionMode.Objective:
                        m_highlightEffect.Activate();
                        break;
                default:
                        break;
                }
            }

            ScheduleFrameUpdate(false);
        }

        /// <summary>
        /// Scans from the highest layer down. For example, Base set to On and Combat set to Enemy
        /// yields Enemy, because Combat has the higher index. With all layers at 0 it returns Off.
        /// </summary>
        private ESelectionMode GetHighlightFrame()
        {
            for (int i = m_highlightFrames.Length - 1; i >= 0; --i)
            {
                if (m_highlightFrames[i] != 0)
                    return (ESelectionMode)m_highlightFrames[i];
            }
            return ESelectionMode.Off;
        }

        public override void OnRegistered()
        {
            base.OnRegistered();
            IsActive = true;
            // No frame updates are needed until a mode or a transition requires them.
            m_FrameUpdateIntervalSeconds = float.MaxValue;
        }

        private float m_FrameUpdateIntervalSeconds;

        public override float FrameUpdateIntervalSeconds
        {
            get { return m_FrameUpdateIntervalSeconds; }
        }

        private bool m_isHighlightActive = true;

        public void Activate()
        {
            m_isHighlightActive = true;
            ApplyCurrentColor();
        }

        public void Deactivate()
        {
            m_isHighlightActive = false;
            // Clears every layer so that ApplyCurrentColor below resolves to Off.
            for (int i = m_highlightFrames.Length-1; i >= 0; --i)
            {
                m_highlightFrames[i] = 0;
            }
            ApplyCurrentColor();
        }

        public override void DoFrameUpdate(float _deltaTime)
        {
            if (m_WasAlive)
            {
                // highlight off if entity died.
                NpcCharacter npc = Entity as NpcCharacter;
                // Once the NPC is dead, the Base layer is set to Off each frame; SetMode still
                // requires the highlight to be active.
                if (npc != null && npc.GetIsDead())
                {
                    SetMode(EHighlightLayer.Base, ESelectionMode.Off);
                }
            }

            if (m_renderers != null && m_changing)
            {
                bool rescan = false;
                m_state += Singleton<Timer>.Instance.realDeltaTime * 0.5f;
                m_changing = (m_state < 1.0f);

                for (int i = 0; i < m_renderers.Length; ++i)
                {
                    Renderer renderer = m_renderers[i];
                    // A destroyed renderer is skipped and triggers a rescan after the loop.
                    if (renderer == null)
                    {
                        rescan = true;
                        continue;
                    }
                    Material[] mats = renderer.materials;
                    for (int m = 0; m < mats.Length; ++m)
                    {
                        Material mat = mats[m];
                        // Hiding samples the ease curve over 0 to 0.5 and unhiding over 0.5 to 1;
                        // for example, m_state 0.4 gives 0.2 when hiding and 0.7 when unhiding.
                        float easeValue = EffectHelper.m_easeCurve.Evaluate((m_state * 0.5f) + (m_hiding ? 0.0f : 0.5f));
                        float fadeValue = EffectHelper.m_fadeCurve.Evaluate(m_state);

                        // On the final frame of an unhide the noise glow is switched off, and the
                        // highlight keyword is restored only while eagle eye is in use.
                        if (!m_changing && !m_hiding)
                        {
                            ConfigureMaterial(mat, FX_MODE.FX_OFF);

                            if (PlayerHelper.IsUsingEagleEye)
                            {
                                ConfigureMaterial(mat, FX_MODE.FX_HIGHLIGHT);
                            }
                        }
                        else
                        {
                            ConfigureMaterial(mat,  FX_MODE.FX_NOISEGLOW);
                            // The first three components shrink as the ease value grows, and the
                            // fourth grows with m_state scaled by the fade curve.
                            mat.SetVector("_NoiseGlow", new Vector4(1.0f - (0.3f * easeValue), 1.0f - (0.3f * easeValue), 1.0f - (0.1f * easeValue), m_state * fadeValue));
                        }
                    }
                    renderer.materials = mats;
                }
                
                if (rescan)
                    RescanGameObjects();
            }

            // The interval is 0 (every frame) while any layer is set or a transition runs,
            // otherwise float.MaxValue.
            m_FrameUpdateIntervalSeconds = (GetHighlightFrame() == ESelectionMode.Off && !m_changing) ? float.MaxValue : 0f;
            base.DoFrameUpdate(_deltaTime);
        }

        public enum FX_MODE
        {
            FX_OFF,
            FX_NOISEGLOW,
            FX_HIGHLIGHT,
            FX_HIGHLIGHT_NOISEGLOW,

            /// <summary>
            /// The aliases share the values above, so ConfigureMaterial treats each alias like the
            /// mode it names.
            /// </summary>
            NONE = FX_OFF,
            FX = FX_NOISEGLOW,
            SCANNER = FX_HIGHLIGHT,
            SCANNER_MODE = FX_HIGHLIGHT_NOISEGLOW,
        };
        /// <summary>
        /// Sets the three shader keywords as a group so that only the requested ones are enabled;
        /// FX_HIGHLIGHT_NOISEGLOW enables two of them.
        /// </summary>
        public void ConfigureMaterial(Material _mat,  FX_MODE _mode)
        {
            switch (_mode)
            {
                case FX_MODE.FX_OFF:
                    _mat.EnableKeyword("FX_OFF");
                    _mat.DisableKeyword("FX_NOISEGLOW");
                    _mat.DisableKeyword("FX_HIGHLIGHT");
                    break;
                case FX_MODE.FX_NOISEGLOW:
                    _mat.DisableKeyword("FX_OFF");
                    _mat.EnableKeyword("FX_NOISEGLOW");
                    _mat.DisableKeyword("FX_HIGHLIGHT");
                    break;
                case FX_MODE.FX_HIGHLIGHT:
                    _mat.DisableKeyword("FX_OFF");
                    _mat.DisableKeyword("FX_NOISEGLOW");
                    _mat.EnableKeyword("FX_HIGHLIGHT");
                    break;
                case FX_MODE.FX_HIGHLIGHT_NOISEGLOW:
                    _mat.DisableKeyword("FX_OFF");
                    _mat.EnableKeyword("FX_NOISEGLOW");
                    _mat.EnableKeyword("FX_HIGHLIGHT");
                    break;
                default:
                    break;
            }
        }
    }
}
