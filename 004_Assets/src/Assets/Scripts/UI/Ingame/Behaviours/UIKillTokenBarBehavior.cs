using SolraDor.Utils;
using System.Collections.Generic;
using Assets.Scripts.Mission.UI;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    /// <summary>
    /// Token-count changes are queued as events and replayed one at a time with delays. Each
    /// replayed event sets the count the bar aims for, and DisplayProgress eases toward that count.
    /// LateUpdate then drives the sliders, effects and placement from DisplayProgress.
    /// </summary>
    public class UIKillTokenBarBehavior : UIBaseBehaviour
    {
        // the tweening factor for displaying the bar.
        public float DisplayDamping = 0.1f;

        // the amount of seconds before the first token when the bar fills up.
        public float DisplayInitialDelay = 0.25f;

        // the amount of seconds between tokens when the bar fills up.
        public float DisplayNextDelay = 0.125f;

        // the amount of seconds to wait for the bar to disable after it has completed being displayed. 
        public float DisableDelay = 1f;

        // the tweening factor for controlling the main widget position. 
        public float PositionDamping = 0.1f;

        // the width of every token - needed for calculating center placing.
        public float TokenWidth = 194f;

        // the maximum number of tokens that can be placed in the bar.
        public int MaxTokens = 3;

        // the tweening factor for controlling the end icon.
        public float EndIconDamping = 0.1f;

        /// <summary>
        /// Static, so this is shared by every instance of the bar.
        /// </summary>
        public static bool AttachToCharacter = false;
        public static bool HideFirstToken = true;

        // values which control display of tokens.
        public float DisplayProgress = 0;
        /// <summary>
        /// When true, a change in token count is queued as a single event. When false, it is queued
        /// as one event per token step.
        /// </summary>
        public bool GroupTokenEvents = false;

        // various ui elements.
        [SerializeField]
        private UnityEngine.Camera m_camera;
        [SerializeField]
        private UIWidget m_tokenBarWidget;
        [SerializeField]
        private List<UISlider> m_tokenSlider;
        [SerializeField]
        private List<UISprite> m_tokenForeground;
        [SerializeField]
        private List<ParticleSystem> m_tokenSplatterStartEffect;
        [SerializeField]
        private List<Animator> m_tokenAnimator;

        [SerializeField]
        private Transform m_centerTransform;
        [SerializeField]
        private ParticleSystem m_barFullFX;
        [SerializeField]
        private ParticleSystem m_triggerFX;
        [SerializeField]
        private ParticleSystem m_breakFX;
        [SerializeField]
        private ParticleSystem m_hideFX;
        [SerializeField]
        private ParticleSystem m_showFX;
        [SerializeField]
        private UISprite m_barFullForeground;

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.KillTokenBar; }
        }

        public void Start()
        {
            for (int i = 0; i < m_tokenAnimator.Count; i++)
            {
                var anim = m_tokenAnimator[i];
                anim.StopPlayback();
            }

            // Cached so the bar can return here when character anchoring stops.
            m_initialPosition = transform.localPosition;

            if (m_triggerFX)
            {
                // All three effects go to the Foreground layer at order 2 so they draw over the
                // bar.
                m_triggerFX.GetComponent<Renderer>().sortingLayerName = "Foreground";
                m_triggerFX.GetComponent<Renderer>().sortingOrder = 2;
            }

            if (m_breakFX)
            {
                m_breakFX.GetComponent<Renderer>().sortingLayerName = "Foreground";
                m_breakFX.GetComponent<Renderer>().sortingOrder = 2;
            }

            if (m_barFullFX)
            {
                m_barFullFX.GetComponent<Renderer>().sortingLayerName = "Foreground";
                m_barFullFX.GetComponent<Renderer>().sortingOrder = 2;
            }

            Reset();
        }

        /// <summary>
        /// DisplayProgress and the per-slot fill buffers are not cleared here, so after a reset the
        /// bar animates down from what it last showed.
        /// </summary>
        public void Reset()
        {
            m_currentTokensDisplayed = 0;
            m_currentTokenUpdateTime = 0f;
            m_currentTokenDelayed = false;
            m_cachedAttached = false;
            m_tokenEventList.Clear();
            m_currentTokens = 0;
            m_isFull = false;
            m_wasTriggered = false;
            m_displayed = false;
            m_disableTime = 0f;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Exclude()
        {
            gameObject.SetActive(false);
        }

        public void OnCombatKillTokenUiEvent(CombatKillTokenUiEvent _event)
        {
            int newTokenCount = _event.Value;
            // An event whose value equals the current count is queued unchanged. Enter and exit of
            // kill token mode arrive this way.
            if (m_currentTokens != newTokenCount)
            {
                int delta = newTokenCount - m_currentTokens;
                if (GroupTokenEvents)
                {
                    m_tokenEventList.Add(_event);
                }
                else
                {
                    // Delta is never zero here, so direction is always 1 or -1 and the loop stops
                    // exactly at newTokenCount. For example, going from 1 to 3 queues values 2 and
                    // 3 with the incoming event type.
                    int direction = Mathf.RoundToInt(Mathf.Sign(delta));
                    for (int i = m_currentTokens; i != newTokenCount; i += direction)
                    {
                        m_tokenEventList.Add(new CombatKillTokenUiEvent(_event.Type, i + direction));
                    }
                }
                m_currentTokens = newTokenCount;
            }
            else
            {
                m_tokenEventList.Add(_event);
            }
        }

        /// <summary>
        /// Updates the progress to the killtoken bar based on the player stats.
        /// Returns true if the bar should be visible.
        /// </summary>
        public bool UpdateProgress()
        {
            // cache the max tokens requirement from the stats.
            MaxTokens = LogicMain.PlayerEntity != null ? LogicMain.PlayerEntity.PlayerStats.Get_int(Mission.Logic.Stats.StatTypes.EStatType.Player_KillTokenRequiredForKill) : 0;

            // grab the current tokens from the player and update the UI representation if needed.
            int newTokenCount = LogicMain.PlayerEntity != null ? LogicMain.PlayerEntity.PlayerStats.Get_int(Mission.Logic.Stats.StatTypes.EStatType.Player_KillTokenCount) : 0;
            // Shares m_currentTokens with OnCombatKillTokenUiEvent, so a change already queued
            // there is not queued again. The event type comes from the sign of delta.
            if (m_currentTokens != newTokenCount)
            {
                int delta = newTokenCount - m_currentTokens;
                if (GroupTokenEvents)
                {
                    m_tokenEventList.Add(new CombatKillTokenUiEvent(delta > 0 ? CombatKillTokenUiEvent.EType.Get : CombatKillTokenUiEvent.EType.Spend, newTokenCount));
                }
                else
                {
                    int direction = Mathf.RoundToInt(Mathf.Sign(delta));
                    for (int i = m_currentTokens; i != newTokenCount; i += direction)
                    {
                        m_tokenEventList.Add(new CombatKillTokenUiEvent(delta > 0 ? CombatKillTokenUiEvent.EType.Get : CombatKillTokenUiEvent.EType.Spend, i + direction));
                    }
                }
                m_currentTokens = newTokenCount;
            }

            // process events from the queue.
            while (m_tokenEventList.Count > 0)
            {
                // The first event after an idle queue waits DisplayInitialDelay. Later events wait
                // DisplayNextDelay.
                if (!m_currentTokenDelayed)
                {
                    m_currentTokenDelayed = true;
                    m_currentTokenUpdateTime = LogicMain.CurrentTime + DisplayInitialDelay;
                }

                if (m_currentTokenDelayed && LogicMain.CurrentTime >= m_currentTokenUpdateTime)
                {
                    var e = m_tokenEventList[0];
                    m_tokenEventList.RemoveAt(0);
                    // Every event sets the displayed count, including enter and exit events, so
                    // their Value must carry the current count.
                    m_currentTokensDisplayed = e.Value;

                    // Only the most recently replayed event decides this, which is read when the
                    // bar drops from full.
                    m_wasTriggered = e.Type == CombatKillTokenUiEvent.EType.Spend;

                    // if killtoken mode is started and the bar is not displaying show it.
                    if (e.Type == CombatKillTokenUiEvent.EType.EnterKillTokenMode && !m_displayed)
                    {
                        if (!gameObject.activeSelf) Show();

                        m_displayed = true;
                        if (m_showFX)
                        {
                            m_showFX.Play();
                        }
                    }

                    // if killtoken mode is ended and the bar is displaying then hide it.
                    if (e.Type == CombatKillTokenUiEvent.EType.ExitKillTokenMode && m_displayed)
                    {
                        m_displayed = false;
                        if (m_hideFX)
                        {
                            m_hideFX.Play();
                        }
                    }

                    if (m_tokenEventList.Count > 0)
                    {
                        m_currentTokenDelayed = true;
                        m_currentTokenUpdateTime = LogicMain.CurrentTime + DisplayNextDelay;
                        // The loop re-checks the time at once. With a positive DisplayNextDelay it
                        // then breaks. With a delay of 0 or less, every queued event is replayed
                        // in the same call.
                        continue;
                    }

                    // The queue is empty, so the next event starts a fresh initial delay.
                    m_currentTokenDelayed = false;
                }

                // At most one wait is pending at a time. The rest of the queue waits for later
                // calls.
                break;
            }

            // update display progress of the bar.
            DisplayProgress = Mathf.Lerp(DisplayProgress, m_currentTokensDisplayed, LogicMain.FrameTime / (LogicMain.FrameTime + DisplayDamping));
            // DisplayProgress above moves toward the displayed count by FrameTime / (FrameTime +
            // DisplayDamping) per call. At 60 fps with a damping of 0.1 that is about 0.14 of the
            // remaining gap.
            return m_displayed;
        }

        // LateUpdate is needed for the rest of the code as this is where the external display progress is updated.
        public void LateUpdate()
        {
            // disable the bar and return early if not displayed and not delayed.
            if (!m_displayed && LogicMain.CurrentTime > m_disableTime)
            {
                // While hidden, the bar stays active until m_disableTime, which is DisableDelay
                // after it was last displayed, so the hide effect and the emptying can play out.
                // m_disableTime starts at 0, so a bar that was never displayed switches itself off
                // at once.
                Exclude();
                return;
            }

            // keep delaying the disable of the bar.
            if (m_displayed) m_disableTime = LogicMain.CurrentTime + DisableDelay;

            // control the individual tokens.
            int numTokens = m_tokenSlider.Count;

            // cache the index where the tokens should be displayed.
            int displayIndex = numTokens - MaxTokens;

            // Tokens are right-aligned. With 5 sliders and MaxTokens 3, displayIndex is 2, so
            // slots 2 to 4 show. If MaxTokens is 0 (no player), no slot shows. If MaxTokens is
            // larger than the slider count, all slots show.
            for (int i = 0; i < numTokens; i++)
            {
                var slider = m_tokenSlider[i];
                bool visible = i >= displayIndex;
                slider.alpha = visible ? 1 : 0;
                if (!visible) continue;

                // resize the buffers if needed.
                while (m_tokenFillRatio.Count <= i) m_tokenFillRatio.Add(0);
                while (m_tokenFillDelta.Count <= i) m_tokenFillDelta.Add(-1);

                // calculate the change from last update.
                float target = Mathf.Clamp01(displayIndex - i + DisplayProgress);
                // The target fill for each slot is clamp01(displayIndex - i + DisplayProgress).
                // With displayIndex 2 and progress 1.5, slots 2, 3 and 4 get 1, 0.5 and 0.
                float oldValue = m_tokenFillRatio[i];
                float deltaValue = target - oldValue;
                // The fill delta starts at -1, so the first rising frame of a slot counts as a
                // fill.
                float oldDeltaValue = m_tokenFillDelta[i];

                // save values for next frame.
                m_tokenFillRatio[i] = target;
                // Only movement is stored, so the buffer keeps the last direction of each slot.
                // The appear and disappear triggers fire only when that direction reverses, not on
                // every frame of change.
                if (Mathf.Abs(deltaValue) > float.Epsilon) m_tokenFillDelta[i] = deltaValue;

                // test for full triggers.
                if (deltaValue > 0f && oldDeltaValue < 0f) OnTokenTriggerFill(i, target);
                if (deltaValue < 0f && oldDeltaValue > 0f) OnTokenTriggerEmpty(i, target);

                // update the slider value.
                OnTokenUpdate(i, target);
            }

            // test for full trigger.
            bool isFilled = DisplayProgress >= MaxTokens - 0.1f;
            // The threshold is MaxTokens - 0.1 because the eased progress only approaches
            // MaxTokens. The effect plays and stops only on the edges of this state.
            if (m_barFullFX != null)
            {
                if (!m_isFull && isFilled)
                {
                    m_barFullFX.Play();
                }
                else if (m_isFull && !isFilled)
                {
                    m_barFullFX.Stop();
                }
            }

            // test for kill full bar trigger.
            if (m_triggerFX && m_isFull && !isFilled && m_wasTriggered)
            {
                // Fires only on the frame the bar drops from full, and only if the last replayed
                // event was a Spend. It emits emissionRate particles in one burst.
                m_triggerFX.Emit((int)m_triggerFX.emissionRate);
            }

            if (m_barFullForeground != null)
            {
                m_barFullForeground.alpha = Damping.Damp(m_barFullForeground.alpha, isFilled ? 1f : 0f, EndIconDamping, 1f);
            }

            // save the fillstate for next frame
            m_isFull = isFilled;

            // center the bar horizontally based on the number of active tokens
            if (m_centerTransform != null)
            {
                // Shifts left by half the width of the hidden slots. For example, 194 * 2 * 0.5 =
                // 194.
                float halfWidth = TokenWidth * displayIndex * 0.5f;
                m_centerTransform.localPosition = new Vector3(-halfWidth, 0f, 0f);
            }

            // anchor to the character
            if (AttachToCharacter && LogicMain.PlayerEntity != null)
            {
                // The player's position is projected by the main camera and unprojected by the UI
                // camera. The cast to Vector2 drops the screen depth.
                Vector2 screenPosition = Camera.main.WorldToScreenPoint(LogicMain.PlayerEntity.Position);
                Vector3 targetPosition = m_camera.ScreenToWorldPoint(screenPosition);
                if (!m_cachedAttached)
                {
                    // On the first attached frame the damping starts from where the widget already
                    // is, so the bar does not jump.
                    m_currentPosition = this.m_tokenBarWidget.transform.position;
                }
                m_currentPosition = Damping.Damp(m_currentPosition, targetPosition, PositionDamping, 1f);
                m_tokenBarWidget.transform.position = m_currentPosition;
                m_cachedAttached = true;
            }
            else if (m_cachedAttached)
            {
                // Restores the root position cached in Start.
                transform.localPosition = m_initialPosition;
                m_cachedAttached = false;
            }
        }

        private void OnTokenTriggerEmpty(int i, float _targetValue)
        {
            // when triggered play an effect.
            if (!Singleton<EffectManager>.Instance.HasCondition(EffectManager.ECondition.ReducedGore))
            {
                // The disappear animation is skipped under reduced gore. The slider still empties.
                m_tokenAnimator[i].Play("disappear");
            }
        }

        private void OnTokenTriggerFill(int i, float _targetValue)
        {
            if (!Singleton<EffectManager>.Instance.HasCondition(EffectManager.ECondition.ReducedGore))
            {
                // The appear animation and splatter are skipped under reduced gore.
                m_tokenAnimator[i].Play("appear");
                m_tokenSplatterStartEffect[i].Emit(1);
            }
        }

        private void OnTokenUpdate(int i, float _targetValue)
        {
            var slider = m_tokenSlider[i];
            // Foreground sprites are optional, so the list may be shorter than the slider list.
            var foreGround = i < m_tokenForeground.Count ? m_tokenForeground[i] : null;
            bool visible = _targetValue > 0.01f;
            slider.value = _targetValue;
            if (foreGround != null)
            {
                foreGround.enabled = visible;
                // Fill 0..1 maps to alpha 0.2..1, so a fill of 0.5 gives an alpha of 0.6. The
                // sprite is disabled at or below a fill of 0.01.
                foreGround.alpha = ReampRange(_targetValue, 0f, 1f, 0.2f, 1f);
            }
        }

        /// <summary>
        /// Linear remap with no clamping, so values outside the old range extrapolate. Equal old
        /// min and max divide by zero.
        /// </summary>
        private float ReampRange(float _value, float _oldMin, float _oldMax, float _newMin, float _newMax)
        {
            float oldRange = _oldMax - _oldMin;
            float newRange = _newMax - _newMin;
            //Compute the _value within the new range.
            float newValue = (((_value - _oldMin) * newRange) / oldRange) + _newMin;
            return newValue;
        }

        private int m_currentTokensDisplayed = 0;
        private float m_currentTokenUpdateTime = 0f;
        private bool m_currentTokenDelayed = false;
        private BBSimpleList<CombatKillTokenUiEvent> m_tokenEventList = new BBSimpleList<CombatKillTokenUiEvent>();
        private BBSimpleList<float> m_tokenFillRatio = new BBSimpleList<float>();
        private BBSimpleList<float> m_tokenFillDelta = new BBSimpleList<float>();
        private Vector3 m_initialPosition;
        private Vector3 m_currentPosition;
        private bool m_cachedAttached;
        private int m_currentTokens;
        private bool m_isFull;
        private bool m_wasTriggered;
        [SerializeField]
        private bool m_displayed;
        private float m_disableTime;
    }
}
