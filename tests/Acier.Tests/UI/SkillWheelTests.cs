using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.SkillWheelImplementation;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>A skill put on a slot of the current assassin's skill wheel, opened from the assassin selection.</summary>
	public class SkillWheelTests : UITestBase
	{
		private SkillWheelUI m_wheel;

		/// <summary>The assassin selection with its skill wheel button, and the skill wheel screen (four skills of each class, the wheel's six slots, the last two the fixed ones).</summary>
		private ActivateSkillWheel OpenSelection()
		{
			GameObject scenes = new GameObject("Scenes");
			UIScreen selection = Screen<UIScreen>(scenes, EScreenID.AssassinSelection);
			ActivateSkillWheel activate = Child<ActivateSkillWheel>(selection.gameObject, "SkillWheelButton", 0);
			UIScreen screen = Screen<UIScreen>(scenes, EScreenID.AssassinSkillWheel);
			screen.gameObject.SetActive(false);
			m_wheel = Child<SkillWheelUI>(screen.gameObject, "SkillWheel", 2);
			for (int i = 0; i < 8; i++)
			{
				SkillModel model = Child<SkillModel>(m_wheel.gameObject, "Skill" + i);
				model.EventTrigger = model.gameObject.AddComponent<UIEventTrigger>(); // tapped on the skill itself
				m_wheel.m_skillWheelModels.Add(model);
			}
			for (int i = 1; i <= 6; i++)
			{
				SkillWheelButton button = Child<SkillWheelButton>(m_wheel.gameObject, "Slot" + i);
				button.Index = i;
				button.locked = i >= 5; // the fixed skills' slots
				button.EventTrigger = button.gameObject.AddComponent<UIEventTrigger>();
				m_wheel.m_skillWheelButtons.Add(button);
			}
			EventDelegate.Add(screen.onInit, m_wheel.ScreenInit);
			UISceneData scene = OpenUI(selection, screen);
			Child<GenericBackButton>(scene.gameObject, "BackButton", 1); // the shared UI's back button
			UIScreenManager.Instance.ChangeScreen(EScreenID.AssassinSelection);
			Pump(() => selection.IsActivated);
			return activate;
		}

		/// <summary>
		/// The assassin has trained his first skill and, unless _secondClass is false, chosen a second class (its price through the cheat page's request);
		/// the skill wheel button of the assassin selection opens the wheel. Returns the assassin's id.
		/// </summary>
		private string OpenWheel(bool _secondClass = true)
		{
			string id = Profiles.CurrentAssassin.id;
			Assert.False(Call(_cb => Profiles.UserProfileCheat(CheatRequest.CheatType.ADD_RESOURCES, "", new Assets.Scripts.Network.CheatParameters { Param1 = 4100, Param2 = (int)EResourceType.SoftCurrency }, _cb)).IsError());
			Assert.False(Call(_cb => Profiles.TrainAssassin(id, AssassinSkillInTraining.SkillClass.BaseClass, 1, AssassinSkillInTraining.SkillType.Active, _cb)).IsError());
			if (_secondClass)
				Assert.False(Call(_cb => Profiles.SetExtendedClass(id, Assassin.EClassTypeId.Shadowblade, EResourceType.SoftCurrency, _cb)).IsError());
			OpenSelection().SendMessage("OnClick");
			Pump(() => UIScreenManager.Instance.GetScreen(EScreenID.AssassinSkillWheel).IsActivated);
			return id;
		}

		/// <summary>A tap on a skill or a slot of the wheel.</summary>
		private static void Tap(UIEventTrigger _trigger)
		{
			_trigger.SendMessage("OnClick");
		}

		[Fact]
		public void ASkillPutOnASlotIsSentAndTheWheelIsInTheProfile()
		{
			string id = OpenWheel();

			Tap(m_wheel.m_skillWheelModels[0].EventTrigger); // the trained skill
			Tap(m_wheel.m_skillWheelButtons[0].EventTrigger); // onto the first slot
			EventDelegate.Execute(Get<UIExtendedButton>(m_wheel, "m_DeactivationButton").onClick); // done
			Pump(() => UIScreenManager.Instance.CurrentScreenId == EScreenID.AssassinSelection);

			SkillWheelEntry entry = Me.Profile.assassins.assassins.Single(_a => _a.id == id).skillWheel.entries.Single();
			Assert.Equal(new[] { 1, 1 }, new[] { entry.tierId, entry.position });
			Assert.Equal(Assassin.EClassTypeId.Berserker, entry.classType);
			Assert.Equal(1, Profiles.CurrentAssassin.skillWheel.entries.Single().position);
		}

		[Fact]
		public void ABaseSkillGoesOnTheWheelWithoutASecondClass()
		{
			string id = OpenWheel(false);

			Tap(m_wheel.m_skillWheelModels[0].EventTrigger);
			Tap(m_wheel.m_skillWheelButtons[0].EventTrigger);
			EventDelegate.Execute(Get<UIExtendedButton>(m_wheel, "m_DeactivationButton").onClick);
			Pump(() => UIScreenManager.Instance.CurrentScreenId == EScreenID.AssassinSelection);

			SkillWheelEntry entry = Me.Profile.assassins.assassins.Single(_a => _a.id == id).skillWheel.entries.Single();
			Assert.Equal(new[] { 1, 1 }, new[] { entry.tierId, entry.position });
			Assert.Equal(Assassin.EClassTypeId.Berserker, entry.classType);
		}

		[Fact]
		public void AFixedSlotTakesNoSkill()
		{
			string id = OpenWheel();

			Tap(m_wheel.m_skillWheelModels[0].EventTrigger);
			Tap(m_wheel.m_skillWheelButtons[4].EventTrigger); // slot 5: eagle vision's
			EventDelegate.Execute(Get<UIExtendedButton>(m_wheel, "m_DeactivationButton").onClick);
			Pump(() => UIScreenManager.Instance.CurrentScreenId == EScreenID.AssassinSelection);

			Assert.Empty(Me.Profile.assassins.assassins.Single(_a => _a.id == id).skillWheel.entries);
		}
	}
}
