/*
 * Mission message panel showing an entitlement's locked or unlocked state. SetupAnimation runs
 * first and decides whether the completion animation is queued and whether the panel should open
 * itself once. UpdateDateByEntitlement then fills the title, description and icon, and poses the
 * completion animation at its end or start. The icon itself loads on the next Update after the
 * data is set, and only while the object stays enabled.
 */
using Assets.Scripts.Database;
using Assets.Scripts.UI.EnvironmentBridge;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.MissionScreen
{
	using Animation = UnityEngine.Animation;
	public class UIMissionMessage : UIMissionMessageBase
	{
		#region Fields

		[SerializeField] private UIExtendedLabel m_titleLabel;
		[SerializeField] private UIExtendedLabel m_textLabel;
		[SerializeField] private UITexture m_itemTexture;

		[SerializeField] private Animation m_completedAnimation;
		[SerializeField] private BBTweenAnimation m_completedAnimationTween;

		/// <summary>
		/// Set by SetupAnimation when the mission status changed; consumed once by
		/// UpdateDateByEntitlement to open the panel.
		/// </summary>
		private bool m_shouldInvokeOpenBox;
		/// <summary>
		/// One-shot request for Update to load the icon; cleared on disable so a pending load is
		/// dropped.
		/// </summary>
		private bool m_updateTextureOnUpdate;

		private EntitlementDefinition m_entitlementDef;

		#endregion

		#region Properties

		public Animation CompleteMissionAnimation
		{
			get
			{
				return m_completedAnimation;
			}
		}

		#endregion

		// unity 
		protected override void Awake()
		{
			base.Awake();
		}

		public void SetupAnimation(bool _hasCurrentMissionStatusChanged)
		{
			// Without a status change the tween gets an empty animation list and has nothing to
			// play.
			if(_hasCurrentMissionStatusChanged)
			{
				m_completedAnimationTween.SetAnimationList(new[] { m_completedAnimation }, string.Empty);
			}
			else
			{
				m_completedAnimationTween.SetAnimationList(new Animation[0], string.Empty);
			}
			m_shouldInvokeOpenBox = _hasCurrentMissionStatusChanged;
		}

		public void StopAnimationIfPlaying()
		{
			m_completedAnimationTween.StopAnimationIfPlaying(true);
		}

		public void UpdateDateByEntitlement(EntitlementHighlightDescription _entitlementDesc, bool _wasCompletedAnimationShown, bool _isUnlocked)
		{
			// Kept so that Updatetexture can load its icon on a later frame.
			m_entitlementDef = EntitlementExtensions.GetEntitlementByGUID(_entitlementDesc.EntitlementGUID);
			

			var entitlementName = LocalizationManager.Instance.Get((StringId)m_entitlementDef.NameLocaKey.Key);
			var labelKey =
				(_isUnlocked
					? StringId.POS_UNLOCKED
					: StringId.POS_COMPLETE_MISSION);

			m_titleLabel.SetLocalizationKey(labelKey, new StringMapper
			{
				{"unlocked_feature_name", new UINGUIFormattedText(entitlementName)},
			});

			var descStringId = _isUnlocked ? _entitlementDesc.DescriptionUnlocked : _entitlementDesc.DescriptionLocked;
			m_textLabel.text = LocalizationManager.Instance.Get(descStringId);

			m_updateTextureOnUpdate = true;
			m_itemTexture.gameObject.SetActive(true);

			// Only an unlocked entitlement whose completion animation was already shown is posed
			// at the clip's end (1f). It also opens the panel if SetupAnimation flagged it; every
			// other case is posed at the start (0f).
			if(_isUnlocked && _wasCompletedAnimationShown)
			{
				m_completedAnimation.SampleAnimation(1f);
				if(m_shouldInvokeOpenBox)
				{
					OnToggleOpenState();
					m_shouldInvokeOpenBox = false;
				}
			}
			else
			{
				m_completedAnimation.SampleAnimation(0f);
			}

			// Activating the GameObject runs OnEnable if it was inactive. That marks the panel
			// activated and lets Update pick up the icon request set above.
			IsVisible = true;
		}

		// unity 
		protected override void OnEnable()
		{
			base.OnEnable();
			UpdateDisplay();
		}
		
		// unity
		private void OnDisable()
		{
			m_updateTextureOnUpdate = false;
		}
		
		// private ----------
		private void UpdateDisplay()
		{
			IsActivated = true;
		}

		// unity 
		private void Update()
		{
			if(m_updateTextureOnUpdate)
			{
				// Cleared before loading, so each UpdateDateByEntitlement call loads the icon
				// once.
				m_updateTextureOnUpdate = false;
				Updatetexture();
			}
		}

		private void Updatetexture()
		{
			if (m_entitlementDef != null)
			{
				UIItemUtil.UpdateUITexture(m_entitlementDef.Icon, m_itemTexture, null);
			}
		}
	}

}
