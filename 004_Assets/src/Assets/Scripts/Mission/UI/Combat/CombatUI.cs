/*
 * Turns combat events from the mission logic into on-screen feedback: floating annotations grouped
 * by target entity, a pool of ParticipantHandler objects for the entities in a fight, and a colour
 * vignette when the player takes damage. OnMissionLoaded subscribes to the logic events and
 * preloads the display classes, but only outside the lobby. Events then fill m_ActiveAnnotations,
 * m_ParticipantHandlers and m_HitVignette. UpdateFrame runs each frame to tick the active
 * handlers, fade the vignette and re-stack overlapping annotations. OnMissionUnload releases the
 * annotations, detaches the handlers, resets the counters and removes the listeners that
 * OnMissionLoaded added.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Ingame;
using AcierProtocol;
using SharedBaseLib;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SolraDor;
using SolraDor.Messenger;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission.UI.Combat
{
    using Camera = UnityEngine.Camera;

    public class CombatUI : IUiSubSystem
    {
        /// <summary>
        /// Multiplies each measured overlap between stacked annotations, so 1.2 leaves 20% extra
        /// spacing beyond the bare overlap.
        /// </summary>
        private const float StackOffsetFactor = 1.2f;

        public CombatUI()
        {
            IsInCombat = false;
            // Reset zeroes the vignette state and the fighter count so the first mission starts
            // clean.
            Reset();
            IsActive = false;
            // Each new instance replaces the static Instance, so the most recently constructed
            // CombatUI is the one reachable through it.
            Instance = this;
        }

        public static CombatUI Instance { get; private set; }

        /// <summary>
        /// Set by OnPlayerStateChange; while false, UpdateFrame skips the participant handlers.
        /// </summary>
        private bool IsInCombat { get; set; }

        public bool IsActive { get; private set; }

        public bool InitiallyVisible
        {
            get { return true; }
        }

        public Vector2 BorderOffset { get; set; }
        public ScreenAnchor ScreenAnchor { get; set; }

        #region IUi

        public EUISubSystem SubSystem
        {
            get { return EUISubSystem.Combat; }
        }

        public void UpdateFrame(float _deltaTime)
        {
            // are you really in fight
            if (IsInCombat)
            {
                // Only the first m_ParticipantsInFight handlers are live; entries past that count
                // stay in the list so Enter can reuse them.
                for (int index = m_ParticipantsInFight, i = 0; i < index; i++)
                {
                    m_ParticipantHandlers[i].Update(_deltaTime);
                }
            }

            // update vignette
            if (m_vignette != null)
            {
                CombatUiData uiData = CombatController.Instance.CombatUiData;

                float hitStrength = 0f;
                // m_HitVignette.x holds the hit strength and .y the seconds left; the call eases
                // the strength down and counts .y toward zero, and once .y is zero hitStrength
                // stays 0.
                GetInterpolatedValue(_deltaTime, ref m_HitVignette, uiData.m_Vignette_Hit_Duration, out hitStrength);

                m_vignette.SetVignetteColor(Vignette.Type.Color, uiData.m_Vignette_Hit, hitStrength);
            }

            // update the stacking offset for the combat annotations    
            foreach (BBList<ICombatAnnotation> annotations in m_ActiveAnnotations.Values)
            {
                float offset = 0f;
                ICombatAnnotation annotationPrevious = null;
                // Walks each target's list from the newest annotation to the oldest, so the newest
                // gets no offset and each older one is pushed up past the one after it. Example:
                // two annotations at y 0 with zero StackOffset and height 20 give previousTop 10
                // and currentButtom -10, so the older one gets offset (10 - -10) * 1.2 = 24.
                for (int i = annotations.Count - 1; i >= 0; --i)
                {
                    var annotation = annotations[i];
                    if (annotationPrevious != null)
                    {
                        float previousTop = annotationPrevious.gameObject.transform.localPosition.y - annotationPrevious.StackOffset + (annotationPrevious.Height / 2.0f);
                        float currentButtom = annotation.gameObject.transform.localPosition.y - annotation.StackOffset - (annotation.Height / 2.0f);
                        offset += (previousTop - currentButtom) * StackOffsetFactor;
                        // Keeps the accumulated offset between zero and the screen height.
                        offset = Mathf.Clamp(offset, 0.0f, Screen.height);
                        annotation.StackOffset = offset;
                    }
                    annotationPrevious = annotation;
                }
            }
        }

        public bool Tap(TapEvent _event)
        {
            return false;
        }

        #endregion

        #region Events

        public void OnMissionLoad()
        {
        }

        public void OnMissionLoaded()
        {
            // Lobby missions get no combat UI; no listeners are added and the vignette stays null.
            IsActive = (UiMain.Instance.MissionType != EMissionType.EMT_Lobby);

            if (IsActive)
            {
                UiMain.Instance.LogicInterface.AddListener<PlayerStateChangeEvent>(OnPlayerStateChange);
                UiMain.Instance.LogicInterface.AddListener<CombatUiEvent>(OnCombatUiEvent);
                UiMain.Instance.LogicInterface.AddListener<CombatKillTokenUiEvent>(OnCombatKillTokenUiEvent);

                IconDisplay.Preload();
                MissionTargetIndicatorRenderer.Preload();
                CombatAnnotation.Preload();
                HealthBar.Preload();

                // If the main camera has no Vignette component, this is null and UpdateFrame skips
                // the vignette step.
                m_vignette = Camera.main.GetComponent<Vignette>();
            }
            else
            {
                m_vignette = null;
            }
        }

        public void OnMissionUnload()
        {
            SetComboTokensActive(false);

            foreach (BBList<ICombatAnnotation> annotations in m_ActiveAnnotations.Values)
            {
                // The loop ends only because each Release fires OnRelease, and OnAnnotationRelease
                // then removes that annotation from this list.
                while (annotations.Count > 0)
                {
                    annotations[0].Release();
                }
            }
            m_ActiveAnnotations.Clear();

            // Detaches every pooled handler, not just the live ones, before Reset sets the fighter
            // count to zero.
            for (int i=0; i < m_ParticipantHandlers.Count; i++)
            {
                m_ParticipantHandlers[i].CombatParticipant = null;
            }

            // Destroys every combo token GameObject created by AdjustComboCounterAmount.
            AdjustComboCounterAmount(0);

            Reset();

            m_vignette = null;

            // The listeners and preloads exist only when OnMissionLoaded found the mission active,
            // so they are undone only in that case.
            if (IsActive)
            {
                UiMain.Instance.LogicInterface.RemoveListener<CombatUiEvent>(OnCombatUiEvent);
                UiMain.Instance.LogicInterface.RemoveListener<PlayerStateChangeEvent>(OnPlayerStateChange);
                UiMain.Instance.LogicInterface.RemoveListener<CombatKillTokenUiEvent>(OnCombatKillTokenUiEvent);

                IconDisplay.Unload();
                MissionTargetIndicatorRenderer.Unload();
                CombatAnnotation.Unload();
                HealthBar.Unload();

                IsActive = false;
            }
        }

        public void OnMissionUnloaded()
        {
        }

        public void OnMissionOutroStarted()
        {
        }

        public bool IsOnUi(Vector2 _mousePosition)
        {
            return false;
        }

        public void OnSceneLoaded()
        {
        }

        public void OnSceneUnload()
        {
        }

        public void OnCameraCreated()
        {
        }

        public void OnSharedUILoaded()
        {
        }

        public void OnUIAlignmentChanged(bool _isRightHanded)
        {
        }

        public void OnUIReadyToUse()
        {
        }

        public void SetVisible(bool _value)
        {
        }

        public void OnMissionEnded()
        {
            SetComboTokensActive(false);
        }

        #endregion

        #region functionality

        /// <summary>
        /// Returns the eased strength in _value and counts _val.y down by the frame time. Example:
        /// strength 0.6, duration 1.5, 0.75 s left gives 0.6 * Ease01(0.5). It returns true only on
        /// the frame where .y reaches zero; with .y already zero, _value is 0.
        /// </summary>
        private bool GetInterpolatedValue(float _deltaTime, ref Vector2 _val, float _total, out float _value)
        {
            _value = 0f;

            bool valDone = false;
            if (_val.y > 0f)
            {
                float digitScale = Interpolate.Ease01(CombatController.Instance.CombatUiData.m_Vignette_Ease,
                                                        _val.y / _total);
                _value = _val.x * digitScale;

                // Math.Max keeps the remaining time from going negative on a long frame.
                _val.y = Math.Max(_val.y - _deltaTime, 0f);
                valDone = MathHelper.Approximately(_val.y, 0f);
            }

            return valDone;
        }

        /// <summary>
        /// Entering the Combat state only enables handler updates. Any other state also clears the
        /// participant on every pooled handler, so none keeps showing a combat tooltip.
        /// </summary>
        private void OnPlayerStateChange(PlayerStateChangeEvent _event)
        {
            Assets.Scripts.Mission.UI.LogicInterface.EPlayerState state = _event.PlayerState;
            if (state == Assets.Scripts.Mission.UI.LogicInterface.EPlayerState.Combat)
            {
                IsInCombat = true;
            }
            else
            {
                // force remove all combat tooltips from screen
                IsInCombat = false;
                for (int i=0; i<m_ParticipantHandlers.Count; i++)
                {
                    m_ParticipantHandlers[i].CombatParticipant = null;
                }
            }
        }

        private void OnCombatUiEvent(CombatUiEvent _event)
        {
            // characters or missiontargets may despawn at any time so this can be null of course
            if (_event.Target != null)
            {
                // Events whose target has an invalid id or is no longer attached are dropped.
                // Events with a null target pass through to the switch.
                if (_event.Target.Id == EntityId.InvalidId || !_event.Target.IsAttached)
                {
                    return;
                }
            }

            switch (_event.Type)
            {
                case CombatUiEvent.EType.DodgeNormal:
                    {
                        AddAnnotation(CombatAnnotation.GetLocalizationKey(_event, CombatAnnotation.Type.DodgedNormal));
                        break;
                    }
                case CombatUiEvent.EType.DodgeMiss:
                    {
                        AddAnnotation(CombatAnnotation.GetLocalizationKey(_event, CombatAnnotation.Type.DodgedMiss));
                        break;
                    }
                case CombatUiEvent.EType.KillMoveDeflect:
                    {
                        AddAnnotation(CombatAnnotation.GetLocalizationKey(_event, CombatAnnotation.Type.KillMoveDeflect));
                        break;
                    }
                case CombatUiEvent.EType.Timer:
                    {
                        AddAnnotation(CombatAnnotation.GetNumber(_event, _event.Delta, CombatAnnotation.Type.Timer));
                        break;
                    }
                case CombatUiEvent.EType.SoftCurrency:
                    {
                        AddAnnotation(CombatAnnotation.GetNumber(_event, _event.Delta, CombatAnnotation.Type.SoftCurrency));
                        break;
                    }
                case CombatUiEvent.EType.Heal:
                    {
                        AddAnnotation(CombatAnnotation.GetNumber(_event, _event.Delta, CombatAnnotation.Type.Heal));
                        break;
                    }
                case CombatUiEvent.EType.MissionGoalLoot:
                    {
                        break;
                    }
                case CombatUiEvent.EType.SkillAvailable:
                    {
                        // A skill becoming available or unavailable produces an annotation only
                        // for the skill type with exactly this name.
                        if (_event.SkillType.Name == "Disguise_01")
                        {
                            AddAnnotation(CombatAnnotation.GetLocalizationKey(_event, CombatAnnotation.Type.SkillAvailable));
                        }
                        break;
                    }
                case CombatUiEvent.EType.SkillUnavailable:
                    {
                        if (_event.SkillType.Name == "Disguise_01")
                        {
                            AddAnnotation(CombatAnnotation.GetLocalizationKey(_event, CombatAnnotation.Type.SkillUnavailable));
                        }
                        break;
                    }
                case CombatUiEvent.EType.Hit:
                    {
                        CombatAnnotation.Type type = CombatAnnotation.Type.Damage;
                        // A hit with the Critical flag bit set uses the critical damage annotation
                        // type instead of plain damage.
                        if ((_event.Flags & Logic.Components.LogicInterface.ECombatEventModifierFlags.Critical) > 0)
                        {
                            type = CombatAnnotation.Type.CriticalDamage;
                        }

                        AddAnnotation(CombatAnnotation.GetNumber(_event, _event.Delta, type));

                        // trigger vignette
                        if (_event.Target != null && UiMain.Instance.LogicInterface.PlayerId == _event.Target.Id && _event.Delta > 0f)
                        {
                            // The vignette strength is the damage as a fraction of the player's
                            // actual max health. Example: 30 damage on 200 max gives 0.15, which
                            // the clamp raises to the 0.4 minimum; 150 damage gives 0.75.
                            float maxHp = _event.Target.EntityStats.Get_float(StatTypes.EStatType.Character_Conflict_ActualMaxHealth);
                            float percentHp = _event.Delta / maxHp;
                            CombatUiData uiData = CombatController.Instance.CombatUiData;

                            m_HitVignette.x = Mathf.Clamp(percentHp, uiData.m_Vignette_Hit_Min, 1f);
                            // Restarts the fade at full duration, so a new hit replaces any
                            // vignette still fading rather than adding to it.
                            m_HitVignette.y = uiData.m_Vignette_Hit_Duration;
                        }

                        break;
                    }
                case CombatUiEvent.EType.Enter:
                    {
                        // Enter grows the live count by one and fills the handler at the new last
                        // index, appending a new handler only when the pool has none free.
                        m_ParticipantsInFight++;

                        // in case => New Outline
                        if (m_ParticipantsInFight > m_ParticipantHandlers.Count)
                        {
                            m_ParticipantHandlers.Add(new ParticipantHandler(this));
                        }

                        // set state
                        m_ParticipantHandlers[m_ParticipantsInFight - 1].CombatParticipant =
                            global::Assets.Scripts.Engine.Helpers.Cast<IParticipantCarrier>(_event.Target).CombatParticipantProxy;

                        break;
                    }
                case CombatUiEvent.EType.Exit:
                    {
                        // Exit searches only the live handlers for the one whose participant's
                        // character is the event target. It removes that handler from the list and
                        // reduces the count; without a match, nothing changes.
                        for (int i = 0; i < m_ParticipantsInFight; i++)
                        {
                            if (m_ParticipantHandlers[i].CombatParticipant != null
                                && m_ParticipantHandlers[i].CombatParticipant.Character == _event.Target)
                            {
                                m_ParticipantHandlers.RemoveAt(i);
     
                                m_ParticipantsInFight--;
                                break;
                            }
                        }
                        break;
                    }
            }
        }

        private void OnCombatKillTokenUiEvent(CombatKillTokenUiEvent _event)
        {
        }
        #endregion

        #region helpers

        private readonly BBDictionary<IGameEntity, BBList<ICombatAnnotation>> m_ActiveAnnotations = new BBDictionary<IGameEntity, BBList<ICombatAnnotation>>(5);
        private readonly BBList<ParticipantHandler> m_ParticipantHandlers = new BBList<ParticipantHandler>();

        private int m_ParticipantsInFight = 0;
        private Vignette m_vignette = null;
        private Vector2 m_HitVignette = new Vector2(0, 0);

        private readonly BBList<GameObject> m_ComboCounter = new BBList<GameObject>();
        private bool m_wasHidden = true;

        /// <summary>
        /// Grows or shrinks the combo token list to _amount. It does nothing when the count already
        /// matches or no object is tagged UiIconCamera. Tokens are parented under the icon pool
        /// child of that camera object.
        /// </summary>
        private void AdjustComboCounterAmount(int _amount)
        {
            if (m_ComboCounter.Count == _amount)
                return;

            GameObject cameraRoot = GameObject.FindGameObjectWithTag("UiIconCamera");

            if (cameraRoot == null)
                return;

            GameObject parent = cameraRoot.FindDirectChildByName(global::Assets.Scripts.UI.Ingame.Constants.IconPoolTag);

            if (m_ComboCounter.Count > _amount)
            {
                for (int i = _amount; i < m_ComboCounter.Count; i++)
                {
                    var token = m_ComboCounter[i];
                    UnityEngine.Object.Destroy(token);
                }

                // Repeatedly removes at index _amount, so the tail entries destroyed above leave
                // the list one by one.
                while (m_ComboCounter.Count > _amount)
                    m_ComboCounter.RemoveAt(_amount);
            }
            else
            {
                for (int i = m_ComboCounter.Count; i < _amount; i++)
                {
                    var token = GameObject.CreatePrimitive(PrimitiveType.Quad);
                    // The quad primitive comes with a collider, which is destroyed at once because
                    // the token is only drawn.
                    UnityEngine.Object.Destroy(token.GetComponent<Collider>());

                    token.layer = Layers.NonInteractableUiLayer;

                    token.GetComponent<Renderer>().material =
                       Singleton<IconManager>.Instance
                       .GetMaterial(IconMaterial.InteractAssassinate);

                    // Pin size to length in one dimension
                    float size = 0.05f * Mathf.Min(Screen.width, Screen.height);
                    // The token's side is 5% of the shorter screen dimension, for example 0.05 *
                    // 1080 = 54 on a 1920x1080 screen.
                    token.transform.localScale = new Vector3(size, size, 1);
                    token.transform.parent = parent.transform;

                    m_ComboCounter.Add(token);
                }
            }
        }
        
        private void SetComboTokensActive(bool _value)
        {
            for (int i = 0; i < m_ComboCounter.Count; i++)
            {
                var token = m_ComboCounter[i];
                if (token != null)
                    token.SetActive(_value);
            }
        }

        private void UpdateComboTokens()
        {
            CombatController combatController = CombatController.Instance;
            int killTokensToPerformKill = LogicMain.PlayerEntity.PlayerStats.Get_int(StatTypes.EStatType.Player_KillTokenCount);

            // Tokens are hidden when kill-token kills are disabled, or when the player holds no
            // kill tokens and is not in combat.
            bool shouldHide = killTokensToPerformKill <= 0 && !IsInCombat || !combatController.EnableKillTokenKill;

            // While the tokens are already hidden and should stay hidden, the method returns
            // before the camera search in AdjustComboCounterAmount.
            if (m_wasHidden && shouldHide)
                return;

            AdjustComboCounterAmount(combatController.KillTokenCountRequired);

            if (shouldHide)
            {
                m_wasHidden = true;
                SetComboTokensActive(false);
                return;
            }
            else
            {
                if (m_wasHidden)
                {
                    m_wasHidden = false;
                    SetComboTokensActive(true);
                }
            }

            Vector2 resolution = new Vector2(Screen.width, Screen.height);
            Vector3 position = LogicMain.PlayerEntity.Position;
            // Projects the player position to camera pixels, divides by the camera's pixel size to
            // get 0..1, then scales by the screen resolution below.
            position = Vector3.Scale(Camera.main.WorldToScreenPoint(position), new Vector3(1f / Camera.main.pixelWidth, 1f / Camera.main.pixelHeight, 1f));
            position = Vector2.Scale(position, resolution);
            
            for (int i = 0; i < m_ComboCounter.Count; i++)
            {
                var t = m_ComboCounter[i];

                if (t.GetComponent<Renderer>().material.HasProperty("_Color"))
                {
                    Color col = t.GetComponent<Renderer>().material.color;
                    // Tokens the player already holds are fully opaque and the rest drawn at 0.2
                    // alpha; materials without _Color instead hide the tokens not yet held.
                    col.a = i < killTokensToPerformKill ? 1f : 0.2f;
                    t.GetComponent<Renderer>().material.color = col;
                }
                else
                {
                    t.SetActive(i < killTokensToPerformKill);
                }

                // Centres the row on the player. Example: with 3 required tokens of size 54, token
                // 0 sits at x - 27 - 54, token 1 at x - 27 and token 2 at x - 27 + 54.
                t.transform.localPosition = 
                    new Vector3 (
                        position.x - t.transform.localScale.x * 0.5f - ((combatController.KillTokenCountRequired - 1) * 0.5f - i) * t.transform.localScale.x,
                        position.y - t.transform.localScale.y * 0.5f,
                        0f);
            }
        }

        /// <summary>
        /// Clears the vignette fade and the live fighter count; the handler pool itself is kept for
        /// reuse.
        /// </summary>
        private void Reset()
        {
            m_HitVignette.Set(0f, 0f);

            m_ParticipantsInFight = 0;
        }

        private void AddAnnotation(ICombatAnnotation _annotation)
        {
            // An annotation whose target is gone was already released by its creation.
            if (_annotation.Target == null)
                return;

            // Subscribing here lets OnAnnotationRelease drop the annotation from its list once it
            // is released.
            _annotation.OnRelease += OnAnnotationRelease;

            var entity = _annotation.Target;
            BBList<ICombatAnnotation> activeAnnotations;
            // Annotations are bucketed per target entity; a target's list is created on its first
            // annotation with capacity 5.
            if (m_ActiveAnnotations.TryGetValue(entity, out activeAnnotations) == false)
            {
                activeAnnotations = new BBList<ICombatAnnotation>(5);
                m_ActiveAnnotations[entity] = activeAnnotations;
            }
            activeAnnotations.Add(_annotation);
        }

        /// <summary>
        /// Removes the released annotation from its target's list if that list exists, and always
        /// unsubscribes so a later release cannot call back.
        /// </summary>
        private void OnAnnotationRelease(ICombatAnnotation _o)
        {
            BBList<ICombatAnnotation> activeAnnotations;
            if (m_ActiveAnnotations.TryGetValue(_o.Target, out activeAnnotations) == true)
            {
                activeAnnotations.Remove(_o);
            }
            _o.OnRelease -= OnAnnotationRelease;
        }

        #endregion
    }
}
