/*
 * Tutorial result screen. SetMissionData stores the mission, shows both buttons, labels the
 * continue button by whether a campaign or contract mission follows, and fills in the mission name
 * and debriefing text. Init sends the next-mission button to OnTapReturnToAnimus when no mission
 * follows the tutorial. Becoming visible starts the main animation and loads a context image for
 * the mission from Resources.
 */
using System.Collections;
using Assets.Scripts.Database;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
	internal class UITutorialResultBehaviour : UIBaseResultBehaviour
	{
		[SerializeField] private  UITexture            m_TutorialContextImage;
		[SerializeField] private  UILabel              m_TutorialCongratsText;
		[SerializeField] private  UILabel              m_continueButtonText;
		[SerializeField] private  UILabel              m_retryButtonText;
		
		public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType { get { return UIScreenWidgetManager.EUiScreenWidget.TutorialResult; } }
		
		protected override string GetAnimationName()
		{
			return "TutorialResultMain";
		}
		
		protected override void ValidateFields()
		{
			base.ValidateFields();
		}
		
		protected override void UpdateMissionRelatedData()
		{
			// The localized name uses the mission's region definition; the congratulations label
			// gets the debriefing text.
			RegionDefinition rd = m_missionDescription.GetRegionDefinition();
			m_missionName.text = m_missionDescription.LocaName(rd);
			m_TutorialCongratsText.text = m_missionDescription.LocaDebriefing();
		}
		
		public override void Init()
		{
			ValidateFields();
			base.Init();

			if (!Singleton<StateManager>.Instance.MissionSelectionManager.HaveMissionAfterTutorial)
			{
				// The default handler is removed before the new one is added, so a tap runs only
				// the return path.
				EventDelegate.Remove(m_nextMissionButton.onClick, OnTapNextMission);
				EventDelegate.Add(m_nextMissionButton.onClick, OnTapReturnToAnimus);
			}
		}
		
		public override void SetMissionData(bool _missionCompleted, MissionRootData _missionDescription)
		{
			base.SetMissionData(_missionCompleted, _missionDescription);
			
			m_missionCompleted = _missionCompleted;
			m_missionDescription = _missionDescription;
			
			m_retryButton.gameObject.SetActive(true);
			m_nextMissionButton.gameObject.SetActive(true);

			// String id 677 is used when a campaign or contract mission follows the tutorial, and
			// 6543 otherwise.
			int continueString = 6543;
			if (Singleton<StateManager>.Instance.MissionSelectionManager.CampaignMissionAfterTutorial != null)
				continueString = 677;
			else if (Singleton<StateManager>.Instance.MissionSelectionManager.ContractMissionAfterTutorial != null)
				continueString = 677;

			m_continueButtonText.text = LocalizationManager.Instance.Get((StringId)continueString);
			m_retryButtonText.text    = LocalizationManager.Instance.Get((StringId)7199);
		
			UpdateMissionRelatedData();
		}
		
		public override void SetVisibility(bool _visible)
		{
			base.SetVisibility(_visible);

			if (_visible)
			{
				Show();
			}
		}

		/// <summary>
		/// Both coroutines run on this MonoBehaviour and stop if it is disabled.
		/// </summary>
		public void Show()
		{
			StartCoroutine(PlayMainAnimation());
			StartCoroutine(UpdateTexture());
		}

		/// <summary>
		/// The old image is cleared first and loading waits one frame. If the mission's BaseName
		/// has no mapped path, or the path is empty, the image stays empty.
		/// </summary>
		IEnumerator UpdateTexture()
		{
			m_TutorialContextImage.mainTexture = null;
			yield return null;
			
			string imagePath = string.Empty;
			
			if (Singleton<UIDataMapper>.Instance.TutorialMissionDescription.TryGetValue(m_missionDescription.BaseName, out imagePath) &&
				!string.IsNullOrEmpty(imagePath))
			{
				Texture2D textureAtlas = (Texture2D)Resources.Load(imagePath, typeof(Texture2D));
				m_TutorialContextImage.mainTexture = textureAtlas;
			}
		}

		void Destroy()
		{
			OnDestroy();
		}

		void OnTapReturnToAnimus()
		{
			// Invoked only when something has subscribed to the event.
			if (OnReturnToAnimusTapped != null)
			{
				OnReturnToAnimusTapped();
			}
		}
	}
}
