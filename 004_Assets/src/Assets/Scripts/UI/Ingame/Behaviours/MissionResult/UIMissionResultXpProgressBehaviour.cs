/*
 * Animates a level bar and experience counter from the player's experience at mission start
 * through the experience earned, one level at a time. SetMissionData shows the starting fill, sets
 * the tweens for the first level and registers progress animation callbacks. When the animation
 * begins, the tick sound and particles start. When it completes, each gained level runs a
 * coroutine with effects and a skill point popup, then the tweens restart from zero with the
 * leftover. With no levels left, control returns to the parent animation.
 */
using AcierProtocol;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Utils.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours.MissionResult
{
public class UIMissionResultXpProgressBehaviour : MonoBehaviour
{
    [SerializeField]
    private BBTweenAnimation                                                  m_progressAnimation = null;
    [SerializeField]
    private UIExtendedLabel                                                   m_assassinLevel     = null;
    [SerializeField]
    private LevelUpEffectManager                                              m_levelUpEffect     = null;
    [SerializeField]
    private UIProgressBar                                                     m_missionStartXpProgressBar = null;
    [SerializeField]
    private BBTweenProgressBar                                                m_newXpProgressBar = null;
    [SerializeField]
    private BBTweenTickingCounterText 	                                      m_xpTextCounter = null;
    [SerializeField]
    private ParticleSystem                                                    m_progressBarParticles = null;
    [SerializeField]
    private UINotificationPopupBehaviour                                      m_notificationPopupBehaviour = null;
    [SerializeField]
    private Texture 				                                          m_skillPointTexture;

    private int                                                               m_displayedAssassinLevel;
    /// <summary>
    /// Level-ups still to animate; each completed progress animation consumes one.
    /// </summary>
    private int                                                               m_newAssassinLevels;
    private bool                                                              m_hasAssassinMaxLevel;
    private long                                                              m_maxXpForLevel;
    /// <summary>
    /// Experience beyond the current level's cap, carried into the next segment after a level-up.
    /// </summary>
    private long                                                              m_remainingXpToAnimate = 0;
    private IAudioHandle                                                      m_experienceTickAudio;
    private IAudioHandle                                                      m_levelUpAudio;

    public bool IsLevelingUp { get; private set; }

    private void Awake()
    {
        // Both sounds are loaded up front and only unloaded in OnDestroy, so they can be replayed
        // without reloading.
        m_experienceTickAudio = AudioManager.Instance.CreateHandle(Singleton<AudioGameIds>.Instance.ac_sfx_ui_missionreward_score_loop, ELoadStrategy.LoadAll, EStoppedFinishedStrategy.UnloadNone);
        m_experienceTickAudio.Load();

        m_levelUpAudio = AudioManager.Instance.CreateHandle(Singleton<AudioGameIds>.Instance.ac_sfx_ui_missionreward_level_up, ELoadStrategy.LoadAll, EStoppedFinishedStrategy.UnloadNone);
        m_levelUpAudio.Load();
    }

	public void SetMissionData(long _currentAssassinXp, int _assassinsLevel, int _newAssassinLevels, long _maxXpForLevel, bool _hasAssassinMaxLevel, long _totalXpRecived)
    {
        m_displayedAssassinLevel = _assassinsLevel;
        m_newAssassinLevels = _newAssassinLevels;
        m_hasAssassinMaxLevel = _hasAssassinMaxLevel;
        m_maxXpForLevel = _maxXpForLevel;

        m_missionStartXpProgressBar.gameObject.SetActive(true);
        // Fraction of the current level filled before the mission, e.g. 800 of 1000 gives 0.8.
        m_missionStartXpProgressBar.value = (float)_currentAssassinXp / m_maxXpForLevel;
        m_missionStartXpProgressBar.ForceUpdate();

        m_assassinLevel.text = m_displayedAssassinLevel.ToString();

        SetupXpProgressAnimation(_currentAssassinXp, _totalXpRecived);
        
        // These stay registered until OnDisable, or until an instant finish that deactivates
        // removes them.
        EventDelegate.Add(m_progressAnimation.OnAnimationsCompleted, OnAnimationsCompleted);
        EventDelegate.Add(m_progressAnimation.OnAnimationsBegin, OnBeforeAnimationBegin);
	}

    public void UpdateScreen()
    {
        m_notificationPopupBehaviour.UpdateNotification();

        if (m_progressBarParticles.isPlaying)
        {
            // Dividing by the timer's time scale counteracts it: at time scale 2 the particles
            // play at 0.5.
            m_progressBarParticles.playbackSpeed = 1f / Singleton<Timer>.Instance.timeScale;
        }
    }

    private void OnDestroy()
    {
        if (m_experienceTickAudio != null)
        {
            m_experienceTickAudio.Stop();
            m_experienceTickAudio.Unload();
            m_experienceTickAudio = null;
        }
        
        if (m_levelUpAudio != null)
        {
            m_levelUpAudio.Stop();
            m_levelUpAudio.Unload();
            m_levelUpAudio = null;
        }
    }

    private void OnDisable()
    {
        EventDelegate.Remove(m_progressAnimation.OnAnimationsCompleted, OnAnimationsCompleted);
        EventDelegate.Remove(m_progressAnimation.OnAnimationsBegin, OnBeforeAnimationBegin);
        StopSound();
    }

    private void StopSound()
    {
        if (m_experienceTickAudio != null)
        {
            m_experienceTickAudio.Stop();
        }
    }

    private void IncrementAssassinsLevel()
    {
        // At max level the level and cap stay fixed.
        if (m_hasAssassinMaxLevel)
        {
            return;
        }

        XpPerLevelTable xpPerLevelTable = Singleton<Assets.Scripts.UI.State.StateManager>.Instance.TemplateManager.XpPerLevelTable;

        // After incrementing, the table gives the new level's cap and whether it is the last
        // level.
        m_displayedAssassinLevel += 1;
        m_hasAssassinMaxLevel = xpPerLevelTable.IsMaxLevel(m_displayedAssassinLevel);
        m_maxXpForLevel = xpPerLevelTable.GetMaxXpToNextLevel(m_displayedAssassinLevel);
    }

    private void ShowSkillPointsPopup()
    {
        int skillPoints = Singleton<Assets.Scripts.UI.State.StateManager>.Instance.TemplateManager.LevelSkillPointMapping.GetSkillpointForLevel(m_displayedAssassinLevel);

        // The label updates even when skill training is locked and no popup is shown.
        m_assassinLevel.text = m_displayedAssassinLevel.ToString();

        if (EntitlementExtensions.IsSkillTrainingUnlocked())
        {
            string	title		= Localization.LocalizationManager.Instance.Get(Localization.StringId.ID_44ED30C02AE2E7C2BD60C2D9DCD76FCC, new Localization.StringMapper() { { "Skill_Points_Gained", skillPoints } });
            string	content		= Localization.LocalizationManager.Instance.Get(Localization.StringId.ID_B9ACEF00CB3E7A6F4C94EA41FA4EAD6A, null);
            m_notificationPopupBehaviour.ShowNotification(title, content, UINotificationPopupBehaviour.ETextureType.NormalTexture, 0, m_skillPointTexture, 2);
        }
    }

    /// <summary>
    /// Clamps the animated segment to the current level: start 800, new 500 and cap 1000 give a bar
    /// from 0.8 to 1.0, a counter from 800 to 1000, and 300 kept for the next level. At max level
    /// the bar and counter are pinned full and nothing remains.
    /// </summary>
    private void SetupXpProgressAnimation(long _startExp, long _newExp)
    {
        m_remainingXpToAnimate = 0;
        long totalExp = _startExp + _newExp;

        if (m_hasAssassinMaxLevel)
        {
            m_missionStartXpProgressBar.gameObject.SetActive(true);
            m_missionStartXpProgressBar.value = 1f;
            m_missionStartXpProgressBar.ForceUpdate();
            m_xpTextCounter.from = m_maxXpForLevel;
            m_xpTextCounter.to = m_maxXpForLevel;
            m_xpTextCounter.StringSufix = " / " + Localization.LocalizationManager.Instance.GetInteger(m_maxXpForLevel);
            m_xpTextCounter.SetTweenToEnd();

            m_newXpProgressBar.gameObject.SetActive(false);
            m_newXpProgressBar.from = 1f;
            m_newXpProgressBar.to = 1f;
        }
        else
        {
            if (totalExp > m_maxXpForLevel)
            {
                m_remainingXpToAnimate = totalExp - m_maxXpForLevel;
                totalExp = m_maxXpForLevel;
            }

            m_newXpProgressBar.from = (float)_startExp / m_maxXpForLevel;
            m_newXpProgressBar.to = (float)totalExp / m_maxXpForLevel;
            m_newXpProgressBar.SetTweenToEnd();

            m_xpTextCounter.from = _startExp;
            m_xpTextCounter.to = totalExp;

            m_xpTextCounter.StringSufix = " / " + Localization.LocalizationManager.Instance.GetInteger(m_maxXpForLevel);
            m_xpTextCounter.SetTweenToEnd();
        }
        // This is the fraction of the bar the segment covers, at least 0.01, so the pinned
        // max-level case with from and to both 1 still gets a positive value.
        m_progressAnimation.SpeedBoost = Math.Max(0.01f, m_newXpProgressBar.to - m_newXpProgressBar.from);
    }

    private void OnBeforeAnimationBegin()
    {
        if (!m_hasAssassinMaxLevel)
        {
            m_experienceTickAudio.Play(true);
            m_progressBarParticles.gameObject.SetActive(true);
            m_progressBarParticles.Play();            
        }
        else
        {
            // At max level the bar is already full, so the animation is cancelled before it
            // starts.
            m_progressAnimation.DontStartAnimation();
        }
    }

    private void OnAnimationsCompleted()
    {
        m_experienceTickAudio.Stop();
        m_progressBarParticles.Stop();

        // An instant finish overrides the normal chain; IsDeactivating decides whether leftover
        // experience is still applied.
        if (m_progressAnimation.IsFinishingAnimationInstantly)
        {
            FinishLvlUpInstantly(m_progressAnimation.IsDeactivating);
        }
        else if (m_newAssassinLevels > 0)
        {
            // The level is raised before the coroutine so its popup and label show the new level.
            m_newAssassinLevels--;
            IncrementAssassinsLevel();
            // Started by name so FinishLvlUpInstantly can stop it with StopCoroutine using the
            // same name.
            StartCoroutine("AnimateLevelUp");
        }
        else
        {
            m_progressAnimation.ReactivateParentAnimation();
        }
    }

    private IEnumerator AnimateLevelUp()
    {
        IsLevelingUp = true;
        m_levelUpEffect.gameObject.SetActive(true);
        m_levelUpEffect.PlayEffects();
        m_levelUpAudio.Play(false);
        ShowSkillPointsPopup();

        // Polls once per frame until every level-up wave has switched itself off.
        while (m_levelUpEffect.IsPlayingEfect())
        {
            yield return new WaitForEndOfFrame();
        }

        // The pre-mission fill no longer applies after a level-up, so that bar is emptied and
        // hidden.
        m_missionStartXpProgressBar.value = 0;
        m_missionStartXpProgressBar.gameObject.SetActive(false);

        // Read before SetupXpProgressAnimation, which overwrites the remainder with the next
        // level's overflow.
        bool hasXpToAnimate = m_remainingXpToAnimate > 0 ? true : false;
        SetupXpProgressAnimation(0, m_remainingXpToAnimate);

        if (hasXpToAnimate)
        {
            m_progressAnimation.StartAnimation(true);
        }
        else
        {
            m_progressAnimation.ReactivateParentAnimation();
        }
        IsLevelingUp = false;
    }

    private void FinishLvlUpInstantly(bool _addRemainingXp)
    {
        // Stopping the coroutine may leave IsLevelingUp true, meaning the level was already raised
        // in OnAnimationsCompleted.
        StopCoroutine("AnimateLevelUp");
        m_progressBarParticles.Stop();
        m_levelUpEffect.StopEffects();
        m_levelUpEffect.gameObject.SetActive(false);
        StopSound();

        if (_addRemainingXp)
        {
            // Removing the callbacks keeps further begin and complete events from reaching this
            // handler.
            EventDelegate.Remove(m_progressAnimation.OnAnimationsCompleted, OnAnimationsCompleted);
            EventDelegate.Remove(m_progressAnimation.OnAnimationsBegin, OnBeforeAnimationBegin);
            if (m_remainingXpToAnimate > 0)
            {
                m_missionStartXpProgressBar.value = 0;
                // Each pass raises the level unless an interrupted level-up already did, then
                // takes the new cap off the remainder; SetupXpProgressAnimation zeroes it once it
                // fits, which ends the loop. Example: 2500 left with caps 1000, 1200 and 1500
                // leaves 1500, then 300, then 0, gaining three levels.
                while (m_remainingXpToAnimate > 0)
                {
                    if (!IsLevelingUp)
                    {
                        IncrementAssassinsLevel();
                        m_missionStartXpProgressBar.gameObject.SetActive(false);
                    }
                    IsLevelingUp = false;
                    SetupXpProgressAnimation(0, m_remainingXpToAnimate);
                }
                m_assassinLevel.text = m_displayedAssassinLevel.ToString();
            }
        }
    }
}
}
