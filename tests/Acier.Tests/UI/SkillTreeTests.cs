using AcierProtocol;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.SkillTreeScreen;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>J20 and J21: a skill of the current assassin's tree trained through the skill tree screen; a second class chosen there.</summary>
	public class SkillTreeTests : UITestBase
	{
		private SkillTreeDetails m_details;

		/// <summary>The skill tree screen with its handlers (four tiers of three skill buttons), opened as the Assassin tab does.</summary>
		private void OpenSkillTree()
		{
			UIScreen screen = Screen<UIScreen>(new GameObject("Scenes"), EScreenID.AssassinSkillTree);
			screen.gameObject.SetActive(false);
			m_details = Child<SkillTreeDetails>(screen.gameObject, "SkillTree", 6);
			// Each skill's level effect: a prefab whose first child plays the effect's animation.
			foreach (SkillValueHandler value in m_details.GetComponentsInChildren<SkillValueHandler>(true))
			{
				GameObject effect = EngineHost.Prefab("Effect");
				Child<Animation>(effect, "Animation", 0).clip = new AnimationClip();
				Set(value, "m_effectPrefab", effect);
			}
			// The second-class chooser's card of the Shadowblade class.
			SelectClassHandler card = Child<SelectClassHandler>(m_details.gameObject, "Shadowblade", 1);
			Set(card, "m_type", Assassin.EClassTypeId.Shadowblade);
			Set(Get<SecondClassHandler>(m_details, "m_classHandler"), "m_classes", new[] { card });
			EventDelegate.Add(screen.onInit, m_details.ScreenInit);
			OpenUI(screen);
			UIScreenManager.Instance.ChangeScreen(EScreenID.AssassinSkillTree);
			Pump(() => screen.IsActivated);
			EngineHost.Step(); // the handlers are set up on the frame after activation
		}

		/// <summary>A tap on a tier's active skill.</summary>
		private void SelectActiveSkill(string _tier)
		{
			SkillButtonHandler button = Get<SkillButtonHandler>(Get<TierHandler>(Get<SkillTreeHandler>(m_details, "m_treeHandler"), _tier), "m_activeHandler");
			Get<UIToggle>(Get<IconHandler>(button, "m_activeHandler"), "m_Toggle").value = true;
		}

		private TrainButtonHandler Train { get { return Get<TrainButtonHandler>(m_details, "m_trainButtonHandler"); } }

		private AssassinSkill FirstSkill { get { return Profiles.CurrentAssassin.baseClassskillTiers.skillTiers[0].skills.activeSkill; } }

		[Fact]
		public void TrainingTheSelectedSkillSpendsAPointAndRaisesItsLevel()
		{
			OpenSkillTree();
			int points = Profiles.CurrentAssassin.skillPoints;
			Assert.True(points > 0);

			SelectActiveSkill("m_Tier1");
			EventDelegate.Execute(Get<UIButton>(Train, "m_button").onClick);
			TapPopupButton(0);
			Pump(() => FirstSkill.level == 1);

			Assert.Equal(points - 1, Profiles.CurrentAssassin.skillPoints);
		}

		[Fact]
		public void ASkillOfALockedTierCannotBeTrained()
		{
			OpenSkillTree();

			SelectActiveSkill("m_Tier2");

			Assert.False(Get<UIButton>(Train, "m_button").isEnabled);
			Assert.True(Get<UILabel>(Train, "m_tierLockedInfo").gameObject.activeSelf);
		}

		[Fact]
		public void ChoosingASecondClassPaysItsPriceAndGivesTheAssassinItsTree()
		{
			OpenSkillTree();
			// The player has the 5000 coins the first second class costs (here through the cheat page's request).
			Assert.False(Call(_cb => Profiles.UserProfileCheat(CheatRequest.CheatType.ADD_RESOURCES, "", new Assets.Scripts.Network.CheatParameters { Param1 = 4000, Param2 = (int)EResourceType.SoftCurrency }, _cb)).IsError());

			// The second tab shows the chooser, its first card previewed; its Buy opens the price popup.
			EventDelegate.Execute(Get<ClassTabHandler>(Get<TabHandler>(m_details, "m_tabHandler"), "m_secondClass").onClick);
			EventDelegate.Execute(Get<UIButton>(m_details, "m_buyButton").onClick);
			TapPopupButton(0);
			Pump(() => Profiles.CurrentAssassin.extendedClassTypeId == Assassin.EClassTypeId.Shadowblade);

			Assert.NotEmpty(Profiles.CurrentAssassin.extendedClassskillTiers.skillTiers);
		}
	}
}
