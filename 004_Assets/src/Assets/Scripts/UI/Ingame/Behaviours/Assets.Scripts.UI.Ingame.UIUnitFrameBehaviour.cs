/*
 * Drives one unit's frame: name label, portrait, a health bar with a trailing damage bar, and a
 * row of buff icons. Setting Health clamps the value, keeps the previous one and starts an
 * animation that Update plays by sliding the damage bar from old to new value over
 * BarAnimationDuration. Update also refreshes the visible buff slot timers at most once per logic
 * turn. Buffs are bucketed in m_buffs by the icon sprite index of their definition, and every add
 * or remove rebuilds the slots, showing at most one buff per icon index from left to right.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.LogicInterface;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.UI.Utils;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
	public class UIUnitFrameBehaviour : UIBaseBehaviour
	{
        /// <summary>
        /// Number of icon-index buckets InitBuffs creates up front; GetActiveBuffs adds more if a
        /// definition has a larger index.
        /// </summary>
        private const int MaxIconIndex = 35;

        public static readonly List<int> IgnoredBuffs = new List<int>()
        {
			-1,
			6
        };
		
        public UITweenHelper TweenHelper;
		public UILabel       UnitName;

		public UIBuffSlot[] BuffSlots;

		public UIPortraitTexture PotraitTexture;
		public UIProgressBar HealthProgressBar;
		public UIProgressBar DamageProgressBar;

		/// <summary>
		/// Seconds of Timer real time the damage bar takes to slide from the old health to the new
		/// one.
		/// </summary>
		public float BarAnimationDuration = 1.0f;

		/// <summary>
		/// Normalized current health; the setter clamps it to 0..1, but Show writes it directly
		/// without clamping.
		/// </summary>
		private float m_health;
		/// <summary>
		/// Health before the last change, where the damage bar animation starts.
		/// </summary>
		private float m_healthHigh;
		protected bool IsInitialized;

		// Damage bar animation
		private float m_animateStartTime;
		private bool  m_isAnimating;

		// Key: BuffIconIndex
		// Value: collection of activeBuffs
        private BBList<BBList<IActiveBuff>> m_buffs = new BBList<BBList<IActiveBuff>>(MaxIconIndex);

		// latest turn in which timers were updated
		private int m_lastTimerUpdate = -1;

		/// <summary>
		/// Example: health 0.8 set to 0.5 stores 0.8 as the high value, moves the health bar
		/// straight to 0.5 and lets the damage bar slide from 0.8 to 0.5.
		/// </summary>
		public float Health
		{
			get { return m_health; }
			set
			{
				// A change smaller than float.Epsilon is ignored, so assigning the same value
				// every frame does not restart the animation.
				if (Math.Abs(m_health - value) < float.Epsilon)
					return;

				m_healthHigh = m_health;
				m_health = Mathf.Clamp01(value);

				StartAnimateHealthChange();
			}
		}

		/// <summary>
		/// Runs only once per instance; later calls return at once and leave existing buffs alone.
		/// </summary>
		public virtual void Init()
		{
			if(IsInitialized)
				return;

			IsInitialized = true;

		    DamageProgressBar.gameObject.SetActive(false);
			InitBuffs();
		}

		public virtual void Exclude()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Stopping the animation also hides the damage bar, so a hidden frame never resumes an old
		/// animation.
		/// </summary>
		public virtual void Hide()
		{
			ClearBuffs();
			SetVisibility(false);
			StopAnimateHealthChange();
		}

		/// <summary>
		/// Health is written to the field rather than through the property, so showing a frame
		/// never plays a damage animation. The buff list is fully replaced by _currentBuffs.
		/// </summary>
		public virtual void Show(string _name, float _healthNormalized, IActiveBuff[] _currentBuffs)
		{
			SetUserName(_name);

			m_health = _healthNormalized;
			SetProgress(Health, HealthProgressBar);
			HealthProgressBar.ForceUpdate();

			SetVisibility(true);

			ClearBuffs();
			// Buffs are added after SetVisibility(true); ReconstructBuffDisplay does nothing while
			// this game object is inactive.
			AddBuffRange(_currentBuffs);
		}

		/// <summary>
		/// If the label renders the name differently (processedText differs), it falls back to the
		/// first word plus the second word only when that word is an integer. Example: "Guard 3
		/// Captain" becomes "Guard 3", "Royal Guard" becomes "Royal".
		/// </summary>
		public void SetUserName(string _name)
		{
			UnitName.text = _name;
			if (!UnitName.processedText.Equals(_name))
			{
				string[] split = _name.Split(' ');
				string plainName = split[0];
				if (split.Length > 1)
				{
					int unitNumber = 0;
					if (int.TryParse(split[1], out unitNumber))
					{
						plainName += " " + split[1];
					}
				}
				UnitName.text = plainName;
			}
		}

		public void SetPortraitData(EntityId _entityId)
		{
			UIPortraitUtil.UpdateInMissionPortrait(_entityId, PotraitTexture);
		}

		/// <summary>
		/// Invalid types and types without a definition are dropped. Each event adds a new
		/// ActiveBuff with no duplicate check on Id.
		/// </summary>
		public void AddBuff(BuffUiEvent _message)
		{
            if (_message.Type == EBuffType.Invalid)
                return;

		    var buffsOfType = GetActiveBuffs(_message.Type);
            if (buffsOfType == null)
                return;

            buffsOfType.Add(new ActiveBuff(_message));

            ReconstructBuffDisplay();
		}

		/// <summary>
		/// The display is rebuilt once, and only if at least one buff was actually stored.
		/// </summary>
		public void AddBuffRange(IActiveBuff[] _currentBuffs)
		{
			bool buffsAdded = false;
			for (int index = 0; index < _currentBuffs.Length; index++)
			{
				IActiveBuff activeBuff = _currentBuffs[index];
				if (activeBuff.Type == EBuffType.Invalid)
					continue;

				var buffsOfType = GetActiveBuffs(activeBuff.Type);
				if (buffsOfType == null)
					continue;

				buffsOfType.Add(activeBuff);
				buffsAdded = true;
			}

			if(buffsAdded)
				ReconstructBuffDisplay();
		}

		/// <summary>
		/// Removes the first buff in that type's bucket with the same Id; an unknown Id changes
		/// nothing and skips the rebuild.
		/// </summary>
		public void RemoveBuff(BuffUiEvent _message)
		{
            if (_message.Type == EBuffType.Invalid)
                return;

			var buffsOfType = GetActiveBuffs(_message.Type);
            if (buffsOfType == null)
                return;

			int index = buffsOfType.FindIndex(_ab => _ab.Id == _message.Id);
			if (index < 0)
			{
				return;
			}

			buffsOfType.RemoveAt(index);

            ReconstructBuffDisplay();
		}
		
		/// <summary>
		/// Hides all slots, grows m_buffs to at least MaxIconIndex entries, replaces null entries
		/// with empty lists and empties the rest, so every bucket is non-null afterwards.
		/// </summary>
		public void InitBuffs()
		{
			for (int i=0; i<BuffSlots.Length; ++i)
				BuffSlots[i].gameObject.SetActive(false);

			if (m_buffs.Count < MaxIconIndex)
			{
				m_buffs.Capacity = MaxIconIndex;
                m_buffs.Resize(MaxIconIndex, null);
			}
			for (int i = 0; i < m_buffs.Count; ++i)
			{
				if (m_buffs[i] == null)
				{
					m_buffs[i] = new BBList<IActiveBuff>(2);
				}
				else
				{
					m_buffs[i].ClearIfNotEmpty();
				}
			}

			m_lastTimerUpdate = -1; // reset value to make buff timers update again
		}

		/// <summary>
		/// Keeps the bucket lists and only empties them, unlike InitBuffs, which also creates
		/// missing ones.
		/// </summary>
		public void ClearBuffs()
		{
			for (int i = 0; i < BuffSlots.Length; ++i)
				BuffSlots[i].gameObject.SetActive(false);

			for (int i = 0; i < m_buffs.Count; ++i)
			{
				m_buffs[i].ClearIfNotEmpty();
			}
		}
        
		private void Update()
		{
			AnimateHealthChange();

			// Update buff timers
			if (!LogicMain.LogicInterface.Prototype_BuffTimerDisabled && 
				LogicMain.CurrentTurn != m_lastTimerUpdate)
			{
				for (int i = 0; i < BuffSlots.Length; ++i)
				{
					// Slots are filled from index 0 without gaps by ReconstructBuffDisplay, so the
					// first inactive slot ends the visible ones.
					if(!BuffSlots[i].gameObject.activeSelf)
						break;

					BuffSlots[i].UpdateTimer();
				}

				m_lastTimerUpdate = LogicMain.CurrentTurn;
			}
		}

		/// <summary>
		/// The health bar jumps to the new value at once while the damage bar is placed at the old
		/// value for AnimateHealthChange to lerp down.
		/// </summary>
		private void StartAnimateHealthChange()
		{
			m_isAnimating = true;

            DamageProgressBar.gameObject.SetActive(true);

			// Update healthBar directly
			this.SetProgress(m_health, HealthProgressBar);
			// Reset damageBar at healthHigh and animate to current value in Update call
			this.SetProgress(m_healthHigh, DamageProgressBar);

			m_animateStartTime = Singleton<Timer>.Instance.realTime;
		}

		/// <summary>
		/// Example: duration 1, high 0.8, health 0.5, 0.25 s elapsed gives progress 0.25 and a
		/// damage bar value of 0.725. Once the duration has passed, StopAnimateHealthChange snaps
		/// and hides the bar.
		/// </summary>
		private void AnimateHealthChange()
		{
			if(m_isAnimating == false)
				return;

            if (Singleton<Timer>.Instance.realTime - m_animateStartTime < BarAnimationDuration)
            {
                float progress = Mathf.Clamp01((Singleton<Timer>.Instance.realTime - m_animateStartTime) / BarAnimationDuration);
                float barValue = Mathf.Lerp(m_healthHigh, m_health, progress);
                SetProgress(barValue, DamageProgressBar);
            }
            else
            {
                StopAnimateHealthChange();
            }
		}

		/// <summary>
		/// Leaves the damage bar equal to current health before hiding it, so the next animation
		/// starts from a consistent state.
		/// </summary>
		private void StopAnimateHealthChange()
		{
			this.SetProgress(m_health, DamageProgressBar);

            DamageProgressBar.gameObject.SetActive(false);
			m_isAnimating = false;
		}

        /// <summary>
        /// For each non-empty bucket in ascending icon index it shows one buff: among those already
        /// started, the one with the highest finite EndTime, or else the first permanent one
        /// (EndTime == int.MaxValue). Example: end turns 5, permanent and 8 show the buff ending at
        /// 8. Buckets beyond BuffSlots.Length are not shown and unused slots are hidden.
        /// </summary>
        private void ReconstructBuffDisplay()
        {
            if (!gameObject.activeSelf)
                return;

            int index = 0;
            int currentTurn = LogicMain.CurrentTurn;
            for(int i=0; i<m_buffs.Count; ++i)
            {
                var buffs = m_buffs[i];
                if (buffs == null || buffs.Count == 0)
                    continue;

                int indexPermanent = -1;
                int highestEndTime = -1;
                int indexLongest = -1;
                for (int j = 0; j < buffs.Count; ++j)
                {
                    // Buffs whose StartTime is after the current turn are not shown yet.
                    if (buffs[j].StartTime > currentTurn)
                        continue;

                    int endTime = buffs[j].EndTime;
                    bool isPermanent = endTime == int.MaxValue;

                    if (isPermanent && indexPermanent == -1)
                        indexPermanent = j;

                    // Ties keep the earlier buff, and permanent buffs never become the longest
                    // timed one.
                    if(endTime <= highestEndTime || isPermanent)
                        continue;

                    indexLongest = j;
                    highestEndTime = endTime;
                }

				indexLongest = indexLongest < 0 ? indexPermanent : indexLongest;
				if (indexLongest < 0)
					continue;

                if (index < BuffSlots.Length)
                {
                    var activeBuff = buffs[indexLongest];

                    UIBuffSlot buffSlot = BuffSlots[index];
                    buffSlot.gameObject.SetActive(true);
                    buffSlot.SetTimer(activeBuff);

                    SetBuffIcon(activeBuff.Type, buffSlot.Icon);
                    ++index;
                }
            }

            for (int i=index; i<BuffSlots.Length; ++i)
            {
                BuffSlots[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The sprite name is "buff_icons_" plus the icon index; if the atlas has no such sprite
        /// the icon keeps its previous sprite.
        /// </summary>
        private static void SetBuffIcon(EBuffType _buffType, UISprite _buffSprite)
		{
			if (_buffSprite != null)
			{
                int buffIconIndex = GetBuffSpriteIndex(_buffType);
                string spriteName = "buff_icons_" + buffIconIndex;

				UISpriteData spriteData = _buffSprite.atlas.GetSprite(spriteName);
				if (spriteData != null)
				{ 
					_buffSprite.spriteName = spriteName;
				}
			}
		}

		/// <summary>
		/// The bar's object is hidden when its value is not above 1e-7, so an empty bar is not
		/// drawn.
		/// </summary>
		private void SetProgress(float _health, UIProgressBar _progressBar)
		{
			_progressBar.value = _health;

            _progressBar.gameObject.SetActive(_progressBar.value > 1e-07f);
		}

        /// <summary>
        /// Returns null when the type has no definition or a negative icon index. Otherwise it
        /// grows m_buffs up to that index; example: index 40 with 35 buckets adds buckets 35 to 40.
        /// </summary>
        private BBList<IActiveBuff> GetActiveBuffs(EBuffType _buffType)
        {
            int buffSpriteIndex = GetBuffSpriteIndex(_buffType);
			if (buffSpriteIndex < 0)
				return null;

            if (m_buffs.Count <= buffSpriteIndex)
            {
                m_buffs.Capacity = buffSpriteIndex + 1;
                for(int i=m_buffs.Count; i<=buffSpriteIndex; ++i)
                    m_buffs.Add(new BBList<IActiveBuff>(2));
            }

            return m_buffs[buffSpriteIndex];
        }

        /// <summary>
        /// -1 marks a type with no buff definition; callers treat it as "do not show".
        /// </summary>
        private static int GetBuffSpriteIndex(EBuffType _buffType)
        {
			BuffData.IBuffDefinition buffDefinition = Singleton<BuffData>.Instance.GetDefinition(_buffType);
			if (buffDefinition == null)
				return -1;

            return buffDefinition.IconSpriteIndex;
        }
	}
}
