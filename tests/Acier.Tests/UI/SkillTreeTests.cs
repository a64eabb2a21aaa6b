using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.SkillTreeScreen;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>A skill of the current assassin's tree trained and a locked tier unlocked (and its skill trained) through the skill tree screen, each for its price; a second class chosen there.</summary>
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

		private static long Coins { get { return Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency); } }

		/// <summary>The tier's active skill selected, its train button tapped and the popup's price confirmed.</summary>
		private void TrainActiveSkill(string _tier = "m_Tier1")
		{
			SelectActiveSkill(_tier);
			EventDelegate.Execute(Get<UIButton>(Train, "m_button").onClick);
			TapPopupButton(0);
		}

		[Fact]
		public void TrainingTheSelectedSkillPaysItsPriceSpendsAPointAndRaisesItsLevel()
		{
			OpenSkillTree();
			int points = Profiles.CurrentAssassin.skillPoints;
			Assert.True(points > 0);

			TrainActiveSkill();
			Pump(() => FirstSkill.level == 1);

			Assert.Equal(points - 1, Profiles.CurrentAssassin.skillPoints);
			Assert.Equal(1000 - 100, Coins); // the statics' price of the skill's first level, as the popup shows it
		}

		[Fact]
		public void TheServerRefusesATrainingTheWalletCannotPay()
		{
			OpenSkillTree();
			int points = Profiles.CurrentAssassin.skillPoints;
			// The coins were spent on another device: the client's wallet still shows them.
			Me.Profile.resources.resources.Single(_r => _r.type == EResourceType.SoftCurrency).amount = 50;

			TrainActiveSkill();
			Pump(ErrorPopupShown);

			Assert.Equal(0, FirstSkill.level);
			Assert.Equal(points, Me.Profile.assassins.assassins[0].skillPoints);
			Assert.Equal(50, Me.Profile.resources.resources.Single(_r => _r.type == EResourceType.SoftCurrency).amount);
		}

		[Fact]
		public void UnlockingALockedTierPaysItsPriceAndOpensItsSkillsToTraining()
		{
			OpenSkillTree();
			AssassinSkillTier_ tier = Profiles.CurrentAssassin.baseClassskillTiers.skillTiers[1];
			Assert.True(tier.Locked());

			LockHandler lockHandler = Get<LockHandler>(Get<TierHandler>(Get<SkillTreeHandler>(m_details, "m_treeHandler"), "m_Tier2"), "m_lockHandler");
			Tap(Get<Assets.Scripts.UI.Utils.UIButtonProxy>(lockHandler, "m_unlockButton").Button);
			TapPopupButton(0);
			Pump(() => !Profiles.CurrentAssassin.baseClassskillTiers.skillTiers[1].Locked());

			Assert.Equal(1000 - 300, Coins); // the statics' unlock price of the second tier

			TrainActiveSkill("m_Tier2");
			Pump(() => Profiles.CurrentAssassin.baseClassskillTiers.skillTiers[1].skills.activeSkill.level == 1);

			Assert.Equal(1000 - 300 - 200, Coins); // the statics' price of the second tier's skill's first level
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

		[Fact]
		public void TheServerRefusesASecondClassTheWalletCannotPay()
		{
			OpenSkillTree();
			Assert.False(Call(_cb => Profiles.UserProfileCheat(CheatRequest.CheatType.ADD_RESOURCES, "", new Assets.Scripts.Network.CheatParameters { Param1 = 4000, Param2 = (int)EResourceType.SoftCurrency }, _cb)).IsError());
			// The coins were spent on another device: the client's wallet still shows them.
			Me.Profile.resources.resources.Single(_r => _r.type == EResourceType.SoftCurrency).amount = 50;

			EventDelegate.Execute(Get<ClassTabHandler>(Get<TabHandler>(m_details, "m_tabHandler"), "m_secondClass").onClick);
			EventDelegate.Execute(Get<UIButton>(m_details, "m_buyButton").onClick);
			TapPopupButton(0);
			Pump(ErrorPopupShown);

			Assert.NotEqual(Assassin.EClassTypeId.Shadowblade, Profiles.CurrentAssassin.extendedClassTypeId);
			Assert.True(Get<SecondClassHandler>(m_details, "m_classHandler").Visible); // the chooser stays for another choice
		}
	}
}
