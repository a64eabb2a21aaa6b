/*
 * CallToActionContent draws a call-to-action popup: an optional background texture and a localized
 * body text, both taken from a CTADefinitionBase. CallToActionPopup keeps static state that is
 * gathered after each mission. RecordMissionData and RecordMissionReward set flags and push
 * mission statistics into LocalStorage counters, which trigger definitions can read. Show and
 * ShowFromProfileUpdate walk the CTA definitions in ascending Priority and pop up the first one
 * whose trigger is fulfilled; otherwise they advance the popup queue. The definition list is
 * cached lazily, and the private Proceed discards the cache and resets the flags each time it
 * advances the queue, so the next check reloads the definitions from the game database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Database;
using UnityEngine;
using Assets.Scripts.UI.Localization;
using AcierProtocol;
using SolraDor.Utils;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.Tracking;

namespace Assets.Scripts.UI.Screens.Popup.CallToActionPopup
{
	public class CallToActionContent : PopUpContentView<CallToActionContent.CallToActionData>
	{
		public class CallToActionData : PopUpContentData
		{
			public CTADefinitionBase Definition { get; set; }
			public IEnumerator BackgroundHandle { get; set; }

			public override UIPopup.EContentType Type
			{
				get { return UIPopup.EContentType.CallToAction; }
			}
		}

		[SerializeField]
		private UIExtendedLabel m_questionLabel;
		[SerializeField]
		private UITexture m_background;

		/// <summary>
		/// The background object is hidden when the image has no resource path, and the texture is
		/// loaded only when a path exists. The color is set back to white so no earlier tint
		/// remains.
		/// </summary>
		protected override void Render(CallToActionData _data)
		{
			CTADefinitionBase definition = _data.Definition;

			string resourcePath = definition.Image.GetResourcePath();
			bool hasResourcePath = !string.IsNullOrEmpty(resourcePath);

			m_background.gameObject.SetActive(hasResourcePath);
			m_background.mainTexture = hasResourcePath ? definition.Image.AccessObject<Texture2D>() : null;
			m_background.color = Color.white;

            // The definition's body key is cast to a StringId, and the definition supplies a
            // mapper that fills placeholders in the body text.
            m_questionLabel.SetLocalizationKey((StringId)definition.BodyLocaKey.Key, definition.GetBodyMapper());
		}

		void Awake()
		{

		}
	}

	public class CallToActionPopup
	{
	    private static bool s_lastMissionWasTutorial = false;
		private static bool m_lastMissionHadInventoryOverflow = false;
        private static bool m_lastMissionWasStoryFirstTry = false;

		/// <summary>
		/// A null value means the list has to be rebuilt; GetSortedDefinitions fills it and Reset
		/// clears it.
		/// </summary>
		private static List<KeyValuePair<global::Database.GameID, global::Database.DBEntry>> SortedDefinitions;

        public static bool LastMissionWasTutorial
        {
            get { return s_lastMissionWasTutorial; }
            private set { s_lastMissionWasTutorial = value;  }
        }

        public static bool LastMissionHadInventoryOverflow
        {
            get { return m_lastMissionHadInventoryOverflow; }
            private set { m_lastMissionHadInventoryOverflow = value; }
        }

        public static bool LastMissionWasStoryFirstTry
        {
            get { return m_lastMissionWasStoryFirstTry; }
            private set { m_lastMissionWasStoryFirstTry = value; }
        }

		/// <summary>
		/// Running Reset here puts the flags and the cache into their cleared state before the
		/// first use.
		/// </summary>
		static CallToActionPopup()
		{
			Reset();
		}

		/// <summary>
		/// Triggers are not checked at all after a tutorial mission or while a tutorial is active,
		/// and the queue simply advances. On the Popup path Proceed is not called here.
		/// </summary>
		public static void Show()
		{
			CTADefinitionBase ctaDefinition = null;

			if(!s_lastMissionWasTutorial && !UiMain.Instance.TutorialManager.IsTutorialActive)
			{
				ctaDefinition = CheckTriggers(false);
			}

			if (ctaDefinition!=null)
			{
                Popup(ctaDefinition);
			}
			else			
			{
                Proceed();
			}
		}

		/// <summary>
		/// Same flow as Show, but CheckTriggers only considers definitions that have
		/// CheckOnProfileUpdate set.
		/// </summary>
		public static void ShowFromProfileUpdate()
		{
		    CTADefinitionBase ctaDefinition = null;

		    if (!s_lastMissionWasTutorial && !UiMain.Instance.TutorialManager.IsTutorialActive)
		    {
		        ctaDefinition = CheckTriggers(true);
		    }

		    if (ctaDefinition != null)
		    {
                Popup(ctaDefinition);
		    }
		    else
		    {
		        Proceed();
		    }
		}

		/// <summary>
		/// Shows the given definition directly, without the tutorial checks and without evaluating
		/// triggers.
		/// </summary>
		public static void Show(CTADefinitionBase _definition)
		{
			Popup(_definition);
		}

        /// <summary>
        /// Shows the restricted-content on-screen message at most once per recorded story first
        /// try, then clears the flag and advances the queue. Unlike the private Proceed, it does
        /// not call Reset.
        /// </summary>
        public static void ShowMessageLines()
        {
            if (m_lastMissionWasStoryFirstTry)
            {
                UiMain.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(
                    LocalizationManager.Instance.Get(StringId.OnScreenPopFromSettingsBackContents2NodeCtaRestricted), true, null);
            }

            m_lastMissionWasStoryFirstTry = false;

            UiMain.Instance.FlowHandler.PopupQueue.Proceed();
        }

        /// <summary>
        /// Definitions are walked from lowest to highest Priority value, and disabled ones are
        /// skipped. Fullfilled returns that definition and Proceed moves on to the next. Abort, or
        /// any other result, ends the search with no popup. For example, with priorities 1, 2 and
        /// 3, an Abort from 1 means that 3 is never evaluated, even if it would have been
        /// fulfilled.
        /// </summary>
        private static CTADefinitionBase CheckTriggers(bool _fromProfile)
		{
			GetSortedDefinitions();

			for (int i = 0; i < SortedDefinitions.Count; ++i)
			{
				CTADefinitionBase definitionBase = SortedDefinitions[i].Value as CTADefinitionBase;
                if (!definitionBase.Enabled || (_fromProfile && !definitionBase.CheckOnProfileUpdate))
                { 
                    continue;
                }

				CTADefinitionBase.EResult result = definitionBase.CheckTriggerBase();
				switch (result)
				{
					case CTADefinitionBase.EResult.Fullfilled:
						return definitionBase;
					case CTADefinitionBase.EResult.Proceed:
						continue;
					case CTADefinitionBase.EResult.Abort:
                        return null;
					default:
						return null;
				}
			}

			return null;
		}

		/// <summary>
		/// The list is built once and sorted by CompareDefinition. List.Sort is not stable, so
		/// definitions with equal Priority have no guaranteed order.
		/// </summary>
		public static List<KeyValuePair<global::Database.GameID, global::Database.DBEntry>> GetSortedDefinitions()
		{
			if(SortedDefinitions == null)
			{
				SortedDefinitions = Main.SafeGameDb.GetItems<CTADefinitionBase>();
				SortedDefinitions.Sort(CompareDefinition);
			}

			return SortedDefinitions;
		}

		/// <summary>
		/// Ascending Priority, so a lower Priority value comes first and wins in CheckTriggers.
		/// </summary>
		private static int CompareDefinition(KeyValuePair<GameID, DBEntry> _a, KeyValuePair<GameID, DBEntry> _b)
		{
			CTADefinitionBase a = _a.Value as CTADefinitionBase;
			CTADefinitionBase b = _b.Value as CTADefinitionBase;
			return a.Priority.CompareTo(b.Priority);
		}

		private static void Popup(CTADefinitionBase _definition)
		{
			LocalStorage storage = LocalStorage.Instance;
			// Copies the current mission counter into the last-CTA counter when a popup is shown.
			storage.CTACounterSet(LocalStorage.CTACounterMissionLastCTA, storage.CTACounterGet(LocalStorage.CTACounterMission));

			Texture2D background = null;
			if (!string.IsNullOrEmpty(_definition.Image.GetResourcePath()))
			{
				background = _definition.Image.GetObject<Texture2D>();
			}

            _definition.ShowPopup();
		}

		/// <summary>
		/// Records the tracking point with the player's choice before advancing the queue and
		/// resetting the state.
		/// </summary>
		public static void Proceed(CTADefinitionBase _definition, bool _accept, bool _closed = false)
		{
            TrackingManager.AddCallToActionTrackPoint(_definition.Name, _accept, _closed);

            Proceed();
		}

		/// <summary>
		/// Advancing the queue and then resetting means the tutorial and overflow flags, and the
		/// cached list, are cleared after every handled CTA check.
		/// </summary>
		private static void Proceed()
		{
			UiMain.Instance.FlowHandler.PopupQueue.Proceed();

			Reset();
		}

		public static void RecordMissionData()
		{
			// After a tutorial mission only this flag is set; no counters or statistics are
			// recorded.
			s_lastMissionWasTutorial = Main.Instance.SceneLoader.CurrentMissionDescription.ObjectiveType == EObjectiveType.eTutorial_Normal;
            if (s_lastMissionWasTutorial)
            {
                return;
            }

		    string missionName = Main.Instance.SceneLoader.CurrentMissionDescription.BaseName;
		    // A story first try requires a story briefing mission that has never been won before,
		    // by a player who has already succeeded in at least one mission.
		    m_lastMissionWasStoryFirstTry =
		        Main.Instance.SceneLoader.CurrentMissionDescription.ObjectiveType == EObjectiveType.eBriefing_Story
		        && !MissionsExtensions.HasStoryMissionBeenWonBefore(missionName)
                && UiMain.Instance.HasSucceededMissionOnce;

            LocalStorage storage = LocalStorage.Instance;
            Assets.Scripts.Mission.Logic.Components.MissionResult missionResult = LogicMain.MissionResult;

            // Mission Counter
			int missionCounter = storage.CTACounterAdd(LocalStorage.CTACounterMission);
            // The counter is set back to 0 once the returned value reaches int.MaxValue, so
            // further increments start again from zero.
            if (missionCounter == int.MaxValue)
            {
                storage.CTACounterSet(LocalStorage.CTACounterMission, 0);
            }

            // Deaths
            int deathCount = missionResult.PlayerDeathsCount;

            // CrateUsed
            bool crateUsed = missionResult.GetUsedHotspotCount(EHotspot.EHotspot_Chests) > 0; 

            // Skills used
            bool skillsUsed = missionResult.UsedSkillsCount > 0;

            // Low damage
            CTADefinitionDamageModule damageDefinition = FindDefinition<CTADefinitionDamageModule>();
            // Damage counts as low only after at least DamageCount regular hits, when the average
            // damage per hit is at or below DamageThreshold. For example, 20 hits totalling 600
            // give an average of 30, which is low against a threshold of 40.
            bool lowDamage = missionResult.RegularDamageDealtCount >= damageDefinition.DamageCount &&
                (missionResult.RegularDamageDealtSum/missionResult.RegularDamageDealtCount) <= damageDefinition.DamageThreshold;

            // Endangered
            CTADefinitionDefenseModule defenseDefinition = FindDefinition<CTADefinitionDefenseModule>();
            // HealthThreshold is a percentage, scaled by 0.01. With 25, a lowest base health of 30
            // out of 200 (0.15) is below 0.25 and counts as endangered. Any player death also
            // counts.
            bool endangered =
                missionResult.LowestBaseHealth/missionResult.LowestBaseHealthMax < defenseDefinition.HealthThreshold*0.01f ||
                deathCount > 0;

            // Store Values
            storage.CTAMissionDataAdd(deathCount, crateUsed, skillsUsed, lowDamage, endangered);

            // Because tutorial missions return early, this counter only counts missions outside
            // the tutorial in which skills were used.
            if (skillsUsed)
            {
                storage.CTACounterAdd(LocalStorage.CTACounterUsedSkillsOutOfTutorial);
            }

            // Exceeding Rank
		    Assets.Scripts.UI.State.ProfileManager.ProfileManager profileManager = StateManager.Instance.ProfileManager;
		    int assassinLevel = profileManager.CurrentAssassin.level;
		    int currentRankIndex = profileManager.Profile.maxRankIdx;
		    HeroicRankMapping.Entry[] ranks = StateManager.Instance.TemplateManager.HeroicRankMapping;

		    // Nothing is recorded at the last rank, because there is no next rank to exceed.
		    if (currentRankIndex < (ranks.Length - 1))
		    {
                // Example: at rank index 2 with a stored rank of 1, the stored rank becomes 2 and
                // the counter becomes 1. Each later mission that still exceeds the rank's upper
                // level adds 1 to the counter. A missing stored rank reads as -1, so any rank
                // counts as newly reached.
                if (assassinLevel > ranks[currentRankIndex].randomMissionsScalingLevelUpper)
                {
                    // This assassin has the level for the next rank
                    if (storage.CTACounterGet(LocalStorage.CTACounterExceedingRankCurrent, -1) < currentRankIndex)
                    {
                        // The current rank index was not recorded, which means the new rank was reached newly
                        // => Record new rank and reset to 1
                        storage.CTACounterSet(LocalStorage.CTACounterExceedingRankCurrent, currentRankIndex);
                        storage.CTACounterSet(LocalStorage.CTACounterExceedingRankNextAvail, 1);
                    }
                    else
                    {
                        // Rank already detected => Increment counter
                        storage.CTACounterAdd(LocalStorage.CTACounterExceedingRankNextAvail);
                    }
                }
            }
		}

		public static void RecordMissionReward(MissionReward _reward)
		{
		    m_lastMissionHadInventoryOverflow = _reward.fullInventory;
		}

		/// <summary>
		/// The story first-try flag is not cleared here; ShowMessageLines clears it.
		/// </summary>
		private static void Reset()
		{
            s_lastMissionWasTutorial = false;
			m_lastMissionHadInventoryOverflow = false;
			SortedDefinitions = null;
		}

        /// <summary>
        /// Returns the single definition of type T in priority order, or null if there is none. If
        /// a second match is found, the Verify check reports it and the loop stops, keeping the
        /// first match.
        /// </summary>
        private static T FindDefinition<T>() where T : CTADefinitionBase
        {
            GetSortedDefinitions();

            T returnDefinition = null;

            for (int i = 0 ; i<SortedDefinitions.Count; ++i)
            {
                T definition = SortedDefinitions[i].Value as T;
                if (definition == null)
                {
                    continue;
                }

                if (!Engine.Helpers.Verify(returnDefinition == null, "Multiple CTAs of a type used with CallToActionPopup.FindDefinition."))
                {
                    break;
                }
                returnDefinition = definition;
            }

            return returnDefinition;
        }
	}
}
