/*
 * Switches the loadout panel between a mission-briefing body and a history body with a rotation
 * tween, and plays the content tweens that LoadoutScreenData uses to hide and show its data. A
 * click on the info button changes NextInfoTypeShown, whose setter starts the rotation forward.
 * When the rotation finishes, OnTweenFinished sets a flag, and the next Update swaps the visible
 * body and plays the rotation back. ResetNow returns every tween and flag to the briefing starting
 * state.
 */
using System;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Ingame.Behaviours.Misc;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using SolraDor;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.LoadoutScreen
{
  public class LoadoutScreenNavigation : MonoBehaviour
  {
    private enum EInfoType
    {
      MissionBriefing,
      History
    }

  [SerializeField]
  private GameObject m_InfoButton;
  [SerializeField]
  private GameObject m_Body1;
  [SerializeField]
  private GameObject m_Body2;
  [SerializeField]
  private UIScrollBar m_scrollBar;
  [SerializeField]
  private BBTweenRotation m_tweenRotation;
  [SerializeField]
  private GameObject m_difficultyIndicator;
  [SerializeField]
  private GameObject m_startButton;
  [SerializeField]
  private UITweener m_showHeaderAnimation;

  [SerializeField]
  private UITweener[] ShowAnimationsAlwaysOn;
  [SerializeField]
  private UITweener[] ShowAnimations;
  
  /// <summary>
  /// m_isClosingOldInfo is set while the forward rotation runs, and m_startTweenOnUpdate once it
  /// has finished. While either is set, clicks only change the target type, and the pending flip
  /// shows whichever type was chosen last.
  /// </summary>
  private bool m_isClosingOldInfo;
  private bool m_startTweenOnUpdate;
  private EInfoType m_infoTypeShown;

  private EInfoType NextInfoTypeShown
  {
    get
    {
      return m_infoTypeShown;
    }
    set
    {
      if(m_infoTypeShown == value)
        return;

      m_infoTypeShown = value;
      if(!m_isClosingOldInfo && !m_startTweenOnUpdate)
      {
        m_isClosingOldInfo = true;
        // One-shot listener, so each flip gets exactly one OnTweenFinished.
        EventDelegate.Add(m_tweenRotation.onFinished, OnTweenFinished, true);
        m_tweenRotation.StartTweenPlayForward();
        AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_whoosh_small);
      }
    }
  }

        /// <summary>
        /// Each tween is first forced to forward direction and rewound, so it plays from its start
        /// even if Hide left it reversed; a null callback is skipped.
        /// </summary>
        public void Show(Action _onUpdateContent)
        {
            m_showHeaderAnimation.PlayForward();

            for (int i = 0; i < ShowAnimations.Length; i++)
            {
                UITweener tween = ShowAnimations[i];

                ResetTween(tween);

                tween.PlayForward();
            }

            for(int i = 0; i < ShowAnimationsAlwaysOn.Length; ++i)
            {
                UITweener animation = ShowAnimationsAlwaysOn[i];

                ResetTween(animation);
                animation.PlayForward();
            }

            if (_onUpdateContent != null)
            {
                _onUpdateContent();
            }
        }

        /// <summary>
        /// Content tweens are reversed only while the briefing is the target view; the always-on
        /// tweens are reversed either way. The callback runs right after the tweens start, not when
        /// they finish.
        /// </summary>
        public void Hide(Action _onUpdateContent)
        {
            if (NextInfoTypeShown == EInfoType.MissionBriefing)
            {
                for (int i = 0; i < ShowAnimations.Length; i++)
                {
                    UITweener tween = ShowAnimations[i];

                    // Toggle turns a forward tween into a reverse one, so after ResetToBeginning,
                    // PlayReverse runs it from its shown state back.
                    if(tween.direction == AnimationOrTween.Direction.Forward)
                        tween.Toggle();

                    tween.ResetToBeginning();

                    tween.PlayReverse();
                }
            }
            
            for(int i = 0; i < ShowAnimationsAlwaysOn.Length; ++i)
            {
                UITweener animation = ShowAnimationsAlwaysOn[i];

                if (animation.direction == AnimationOrTween.Direction.Forward)
                            animation.Toggle();

                        animation.ResetToBeginning();
                        animation.PlayReverse();
            }

            _onUpdateContent();
        }

    /// <summary>
    /// Removing the finished listener stops a flip that was still closing from swapping bodies
    /// later.
    /// </summary>
    public void ResetNow()
    {
      m_showHeaderAnimation.ResetToBeginning();

      EventDelegate.Remove(m_tweenRotation.onFinished, OnTweenFinished);
      m_isClosingOldInfo = false;
      m_startTweenOnUpdate = false;
      m_infoTypeShown = EInfoType.MissionBriefing;
      SetShopTypeVisibility(EInfoType.MissionBriefing, true);
      m_tweenRotation.SetTweenToBeginning();
      for(int i = 0; i < ShowAnimations.Length; i++)
      {
        UITweener tween = ShowAnimations[i];

        if(tween.direction == AnimationOrTween.Direction.Forward)
          tween.Toggle();

        tween.ResetToBeginning();
      }

        for (int i = 0; i < ShowAnimationsAlwaysOn.Length; ++i)
        {
            UITweener animation = ShowAnimationsAlwaysOn[i];
            if (animation.direction == AnimationOrTween.Direction.Forward)
                animation.Toggle();

            animation.ResetToBeginning();
        }
    }

    private void Awake()
    {
    }

    void Start()
    {
      // Ensures the info button has a UIButton before binding the click.
      UIButton infoButton = m_InfoButton.AddComponentIfNotExist<UIButton>();
      EventDelegate.Add(infoButton.onClick, OnClicked);
    }

    /// <summary>
    /// Performs the swap a frame after the finish callback rather than inside it, then plays the
    /// rotation back to reveal the new body.
    /// </summary>
    void Update()
    {
      if(m_startTweenOnUpdate)
      {
        m_startTweenOnUpdate = false;
        m_isClosingOldInfo = false;
        SetShopTypeVisibility(NextInfoTypeShown, true);
        m_tweenRotation.StartTweenPlayReverse();
      }
    }

    /// <summary>
    /// Briefing shows Body1, the difficulty indicator and the start button; history shows Body2;
    /// passing false hides all four.
    /// </summary>
    private void SetShopTypeVisibility(EInfoType _infoType, bool _visible)
    {
      bool shop = false;
      bool history = false;
      switch(_infoType)
      {
          case EInfoType.MissionBriefing: shop = _visible; break;
          case EInfoType.History: history = _visible; break;
      }

      m_Body1.SetActive(shop);
      m_difficultyIndicator.SetActive(shop);
      m_startButton.SetActive(shop);
      m_Body2.SetActive(history);
    }

    /// <summary>
    /// Leaves the tween set to play forward from its start.
    /// </summary>
    private static void ResetTween(UITweener _tween)
    {
      if(_tween.direction == AnimationOrTween.Direction.Reverse)
        _tween.Toggle();

      _tween.ResetToBeginning();
    }

    private void OnTweenFinished()
    {
      m_startTweenOnUpdate = true;
      // The scroll bar goes back to value 0, so the body about to be shown starts unscrolled.
      m_scrollBar.value = 0;
    }

    private void OnClicked()
    {
      NextInfoTypeShown = NextInfoTypeShown == EInfoType.MissionBriefing ? EInfoType.History : EInfoType.MissionBriefing;
    }
  }
}
