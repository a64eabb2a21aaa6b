/*
 * Shows an animated news icon for the configured news type. SetupDisplay builds the matching
 * evaluator, points the sprite at the Animus atlas and adds a scale tween driven by a curve built
 * from four parallel arrays. The component polls the evaluator every frame, and the evaluator
 * reports changes through OnValueChanged. That callback restarts WaitForShow, which hides the
 * icon, optionally waits a second, then plays the tween and shows it, or simply hides it.
 * OnDestroy unsubscribes and destroys the evaluator, which this component owns.
 */
using System;
using System.Collections;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Notifications
{
	public class UINewsDisplay : MonoBehaviour 
	{
        #region members
        [SerializeField]
        private UISprite m_icon = null;

        [SerializeField]
        private ENewsType m_type = ENewsType.Invalid;
        #endregion

        #region members
        /// <summary>
        /// Owned by this component: created in SetupDisplay, replaced when Type changes, destroyed
        /// in OnDestroy.
        /// </summary>
        private UINewsEvaluatorBase m_evaluator;
        /// <summary>
        /// Only created for types other than Invalid; PlayTweenDelayed is only reached for those
        /// types.
        /// </summary>
        private BBTweenScale m_tweener;

        /// <summary>
        /// The four arrays are parallel, one entry per keyframe, and must share InTangents' length.
        /// Read by index, the keyframes are value 0 at time 0, 0.6 at time 0.07 and 0.25 at time
        /// 0.5.
        /// </summary>
        private static readonly float[] InTangents = {30.65112f, 0f, -0.009468615f};
        private static readonly float[] OutTangents = {30.65112f, 0f, -0.009468615f};
        private static readonly float[] Times = {0f, 0.07f, 0.5f};
        private static readonly float[] Values = {0f, 0.6f, 0.25f};
		#endregion
		#region public
		/// <summary>
		/// Write-only; assigning the current type is a no-op, and any other value rebuilds
		/// evaluator, sprite and tween at once.
		/// </summary>
		public ENewsType Type
        {
            set
            {
                if (m_type != value)
                {
                    m_type = value;
                    SetupDisplay();
                }
            }
        }

        #endregion

        #region private

        /// <summary>
        /// Skips setup when the Type setter already built an evaluator before Start ran.
        /// </summary>
        private void Start()
        {
            if (m_evaluator == null)
            {
                SetupDisplay();
            }
        }

        // =======================================================================
        private void SetupDisplay()
        {
            // The previous evaluator is destroyed before its replacement is created, so its event
            // subscriptions are released.
            if (m_evaluator != null)
            {
                m_evaluator.Destroy();
            }
            m_evaluator = CreateEvaluator(m_type, OnValueChanged);
            // The icon stays hidden until WaitForShow decides to show it.
            m_icon.enabled = false;
            if(m_type != ENewsType.Invalid)
            {
                // The Invalid type gets no atlas, sprite or tween, which is why the visibility
                // check also excludes Invalid.
                UIAtlas atlas = UIScreenManager.Instance.GetAtlasByType(UIScreenManager.EAtlasType.Animus);
                m_icon.atlas = atlas;
                m_icon.spriteName = m_evaluator.DisplayIcon;

                AnimationCurve curve = new AnimationCurve();
                
                var keyframes = new Keyframe[InTangents.Length];
                for (var i = 0; i < InTangents.Length; ++i)
                {                    
                    keyframes[i].inTangent = InTangents[i];
                    keyframes[i].outTangent = OutTangents[i];
                    keyframes[i].time = Times[i];
                    keyframes[i].value = Values[i];
                }
                curve.keys = keyframes;

                m_tweener = m_icon.gameObject.AddComponent<BBTweenScale>();
                m_tweener.animationCurve = curve;
                m_tweener.ActivateOnPlay = true;
                m_tweener.Target = m_icon.gameObject;
                m_tweener.from = Vector3.zero;
                m_tweener.to = new Vector3(4, 4, 4);
            }
            // An initial evaluation; if it changes Value, OnValueChanged fires and schedules
            // WaitForShow.
            m_evaluator.Update();   
        }

        private void OnDestroy()
        {
            if (m_evaluator != null)
            {
                m_evaluator.OnValueChanged -= OnValueChanged;
                m_evaluator.Destroy();
                m_evaluator = null;
            }
        }
      
        private void OnEnable()
        {
            // Started by name so the StopCoroutine("WaitForShow") in OnValueChanged can cancel it.
            StartCoroutine("WaitForShow", true);
        }

        private IEnumerator WaitForShow(bool _includeWait)
        {
            if (m_evaluator != null)
            {
                // All three must hold: the evaluator has news, the type is real, and the header
                // for that type is unlocked.
                bool visible = m_evaluator.Value && m_type != ENewsType.Invalid && IsNewsTypeUnlocked(m_type);
                if (visible)
                {
                    // Hiding first means a repeated show replays the tween from a hidden icon
                    // instead of popping an already visible one.
                    m_icon.gameObject.SetActive(false);
                    m_icon.enabled = false;
                    if (_includeWait)
                    {
                        // Only the coroutine path waits; when OnValueChanged runs the enumerator
                        // by hand, _includeWait is false and nothing yields.
                        yield return new WaitForSeconds(1.0f);
                    }


                    PlayTweenDelayed(0.0f); // And be carefull when enable the icon at the same time as playing the tween!!! -> We had a flicker frame previously
                    m_icon.gameObject.SetActive(visible);
                    m_icon.enabled = visible;                    
                }
                else
                {
                    //If this UINewsDisplay is not visible, we have to hide the icon's gameObject and sprite here
                    m_icon.gameObject.SetActive(visible);
                    m_icon.enabled = visible;
                }
            }
        }
	    /// <summary>
	    /// Sets the tween delay and plays it forward; it needs m_tweener, which exists only for
	    /// types other than Invalid.
	    /// </summary>
	    public void PlayTweenDelayed(float _delay)
	    {
	        m_tweener.delay = _delay;
            m_tweener.StartTweenPlayForward();
	    }

	    /// <summary>
	    /// Any pending show is cancelled first so two delayed shows cannot overlap. Unity cannot
	    /// start coroutines on an inactive object, so in that case the enumerator is drained with
	    /// MoveNext. With no wait, the loop ends immediately and the icon state is applied
	    /// synchronously.
	    /// </summary>
	    private void OnValueChanged(bool _value)
        {
            StopCoroutine("WaitForShow");
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("WaitForShow", true);
            }
            else
            {
                var enumable = WaitForShow(false);
                while (enumable.MoveNext()){}
            }
        }

        // ======================================================================================
        private static UINewsEvaluatorBase CreateEvaluator(ENewsType _type, UINewsEvaluatorBase.HandleValueChange _callback)
        {
            UINewsEvaluatorBase evaluator;
            switch(_type)
            {
                case ENewsType.Social:
                    UIAggregatedNewsEvaluator aggregated = new UIAggregatedNewsEvaluator();
                    aggregated.Add(new UIMailsEvaluator());
                    aggregated.Add(new UIFriendsEvaluator());
                    aggregated.Add(new UIAchievementsEvaluator());
                    evaluator = aggregated;
                    break;
                case ENewsType.Mail:
                    evaluator = new UIMailsEvaluator();
                    break;
                case ENewsType.Friends:
                    evaluator = new UIFriendsEvaluator();
                    break;
                case ENewsType.Assassins:
                    UIAggregatedNewsEvaluator assassins = new UIAggregatedNewsEvaluator();
                    assassins.Add(new UIMysteryBoxEvaluator());
                    assassins.Add(new UIInventoryEvaluator());
                    assassins.Add(new UIAllAssassinsEvaluator());
                    assassins.Add(new UIModulesEvaluator());
                    evaluator = assassins; 
                    break;
                case ENewsType.Inventory:
                    evaluator = new UIInventoryEvaluator();
                    break;
                case ENewsType.Forge:
                    evaluator = new UIForgeEvaluator();
                    break;
                case ENewsType.Codex:
                    evaluator = new UICodexEvaluator();
                    break;
                case ENewsType.Achievements:
                    evaluator = new UIAchievementsEvaluator();
                    break;
                case ENewsType.Invalid:
                    evaluator = new UINullnewsEvaluator();
                    break;
                case ENewsType.SkillPointsCurrent:
                    evaluator = new UICurrentAssasinEvaluator();
                    break;
                case ENewsType.Modules:
                    evaluator = new UIModulesEvaluator();
                    break;
                case ENewsType.Shop:
                    evaluator = new UIShopEvaluator();
                    break;
                case ENewsType.MysteryBox:
                    evaluator = new UIMysteryBoxEvaluator();
                    break;
                case ENewsType.Campaign:
                    evaluator = new UICampaignEvaluator();
                    break;
                case ENewsType.Event:
                    evaluator = new UIEventChallengesEvaluator();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("_type");
            }
            evaluator.Init();
            evaluator.OnValueChanged += _callback;
            return evaluator;
        }

        /// <summary>
        /// A header-level gate separate from each evaluator's own check: Social, Assassins, Codex,
        /// Shop and Event need their header button unlocked, and every other type passes.
        /// </summary>
        private static bool IsNewsTypeUnlocked(ENewsType _type)
        {
            switch(_type)
            {
                case ENewsType.Social:
                    return UIButtonHeaderUtil.IsButtonHeaderTypeUnlocked(Behaviours.Buttons.UIButtonHeader.EHeaderType.Social);
                case ENewsType.Assassins:
                    return UIButtonHeaderUtil.IsButtonHeaderTypeUnlocked(Behaviours.Buttons.UIButtonHeader.EHeaderType.Assassin);
                case ENewsType.Codex:
                    return UIButtonHeaderUtil.IsButtonHeaderTypeUnlocked(Behaviours.Buttons.UIButtonHeader.EHeaderType.Codex);
                case ENewsType.Shop:
                    return UIButtonHeaderUtil.IsButtonHeaderTypeUnlocked(Behaviours.Buttons.UIButtonHeader.EHeaderType.Shop);
                case ENewsType.Event:
                    return UIButtonHeaderUtil.IsButtonHeaderTypeUnlocked(Behaviours.Buttons.UIButtonHeader.EHeaderType.Events);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Polled every frame while active, so evaluators without change events still refresh. The
        /// sprite name is reassigned because an evaluator may report a different icon over time.
        /// </summary>
        private void Update()
        {
            if (gameObject.activeInHierarchy && m_evaluator != null)
            {
                m_icon.spriteName = m_evaluator.DisplayIcon; // The spritename can change, depending on the evaluator.
                m_evaluator.Update();
            }
        }
        #endregion
    }
}
