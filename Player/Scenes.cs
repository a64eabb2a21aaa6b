// The saved objects of the game's scenes and prefabs that the start loads, as the game's code finds them (scenes and prefabs are not written as files).
using System;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Audio;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.MVC.Controllers.Assassin;
using Assets.Scripts.UI.MVC.UIView.Assassin;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.ScreenManager.SceenPlaceholder;
using Assets.Scripts.UI.Screens.AchievementsScreen;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.Popup.ErrorPopup;
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Player
{
	public static class Scenes
	{
		/// <summary>Gives the engine stand-in each scene's root (its tag, its UIRoot, its widgets and screens) and the prefabs the start instantiates.</summary>
		public static void Add()
		{
			EngineHost.Scenes["UIShared"] = () => Root("UISharedRoot", root =>
			{
				root.AddComponent<DontDestroy>();
				Widget<UILayoutManager>(root);
				Widget<UISceneData>(root);
				Popup(root, EScreenID.UIPopUp);
				Popup(root, EScreenID.UIPopUpBare);
				Screen<UILoadingOverlay>(root, EScreenID.LoadingOverlay);
			});
			Prefab<ErrorContent>("UI/Popup/ErrorContent", typeof(UIWidget));
			Prefab<UIGamepadHandler>("UI/GamepadHandler/UIGamepadHandler", typeof(SelectionEffectManager));
			Audio();
			EngineHost.Scenes["UIDownloadScreen"] = () => Root("UIDownloadRoot", root =>
			{
				root.AddComponent<DontDestroy>();
				Widget<UIDownloadScreenDetails>(root).gameObject.AddComponent<BoxCollider>();
			});
			Humanoids.Add();
			Globe();
			Mission();
			MissionScreens();
			Revive();
			Hud();
			AssassinPreview();
			MissionResult();
			LoadAnimation();
		}

		/// <summary>The spinners' prefab (LoadAnimationManager.CreateNewInstance): one fading spinner widget for loading widgets of any size.</summary>
		public static void LoadAnimation()
		{
			EngineHost.Prefabs["UI/Animus/Widgets/LoadAnimationManager"] = () =>
			{
				GameObject prefab = EngineHost.Prefab("LoadAnimationManager");
				UIWidget spinner = Child(prefab, "Spinner").AddComponent<UIWidget>();
				spinner.gameObject.AddComponent<Assets.Scripts.UI.NGUIExtensions.Tweens.BBTweenAlpha>();
				var manager = prefab.AddComponent<Assets.Scripts.UI.Loading.LoadAnimationManager>();
				Link(manager, "m_prefabDefs", new System.Collections.Generic.List<Assets.Scripts.UI.Loading.LoadAnimationDefinition> { new Assets.Scripts.UI.Loading.LoadAnimationDefinition(spinner, 0) });
				return prefab;
			};
		}

		/// <summary>The main menu's UI scenes: the UI scene's root with its scene data and start-up, and the mission screen the start shows.</summary>
		static void Globe()
		{
			EngineHost.Scenes["UI"] = () => Root("Untagged", root =>
			{
				UISceneData data = Widget<UISceneData>(root);
				Link(data, "m_assassinContainer", Widget<UIAssassinContainer>(root));
				Link(Widget<UISceneStartup>(root), "m_sceneData", data);
			});
			EngineHost.Scenes["UIMissionsScreen"] = () => Root("Untagged", root => Screen<UIScreen>(root, EScreenID.Mission));
			EngineHost.Scenes["UIAchievementsScreen"] = AchievementsScreen;
			EngineHost.Scenes["AnimusGlobe"] = AnimusGlobe;
		}

		/// <summary>
		/// The achievements screen's scene: the screen with its child, the summary (headline, total progress, one row of three
		/// sub-category slots, the last unlocked achievement, the category table in its scroll view) and the list of achievement rows.
		/// </summary>
		public static void AchievementsScreen() => Root("Untagged", root =>
		{
			UIScreen screen = Screen<UIScreen>(root, EScreenID.AchievementsScreen);
			var child = Widget<UIAchievementsScreenChild>(screen.gameObject);
			EventDelegate.Add(screen.onInit, child.ScreenInit);
			var summery = Widget<UIAchievementsSummeryDetails>(child.gameObject);
			Link(summery, "m_totalProgressDetails", Widget<UIAchievementsProgressDetails>(summery.gameObject));
			var resize = Child(summery.gameObject, "ResizeBox").AddComponent<Assets.Scripts.UI.NGUIExtensions.UIResizeBox>();
			Link(resize, "m_target", resize.transform);
			Link(resize, "m_updateList", new UIWidget[0]);
			Link(summery, "m_resizeBox", resize);
			var row = Child(summery.gameObject, "SubCategories").AddComponent<Assets.Scripts.UI.NGUIExtensions.UIAlignmentBox>();
			for (int i = 0; i < 3; i++)
				Widget<UIAchievementsProgressDetails>(row.gameObject);
			Link(summery, "m_subCategoryAlignmentBox", new[] { row });
			Link(summery, "m_lastUnlockedChild", AchievementItem(Field<GameObject>(summery, "m_lastUnlockedChildContainer")));
			Link(summery, "m_shareOnSocialMedia", summery.gameObject.AddComponent<UIShareOnSocialMediaBehaviour>());
			Link(child, "m_summeryDetails", summery);
			var list = Widget<UIAchievementsItemsDetails>(child.gameObject);
			var view = Child(list.gameObject, "ScrollView").AddComponent<Assets.Scripts.UI.Interaction.UIWrapScrollView>();
			view.movement = UIScrollView.Movement.Vertical;
			var content = Child(view.gameObject, "Content").AddComponent<Assets.Scripts.UI.Interaction.UIExtendedWrapContent>();
			GameObject prefab = EngineHost.Prefab("AchievementItem");
			AchievementItem(prefab);
			Link(content, "m_childPrefab", prefab);
			Link(content.gameObject.AddComponent<UIFocusChildInScrollView>(), "m_scrollView", view);	// it scrolls to a new claimable row
			Link(list, "m_wraperContainer", content);
			Link(list, "m_shareOnSocialMedia", list.gameObject.AddComponent<UIShareOnSocialMediaBehaviour>());
			Link(child, "m_itemsDetails", list);
		});

		/// <summary>An achievement's row (its widget, its labels, award, highlight and Claim button).</summary>
		static UIAchievementsItemDetails AchievementItem(GameObject _holder)
		{
			_holder.AddComponent<UIWidget>().height = 100;
			var item = Deep(_holder.AddComponent<UIAchievementsItemDetails>());
			Link(item, "m_awardRankFrames", new Texture[0]);
			Field<AnimateAchievementHighlight>(item, "m_highLight").gameObject.AddComponent<MeshRenderer>();	// the highlight's wave: its renderer
			// Its Claim button taps the row's OnClaimTap (the row of the tapped button: a copy of the prefab keeps a link's target).
			EventDelegate.Add(Field<UIButtonProxy>(item, "m_claimButton").onClick, () => UIButton.current.GetComponentInParent<UIAchievementsItemDetails>().OnClaimTap());
			return item;
		}

		/// <summary>The globe scene's objects that its environment bridge finds by path (the Italy pin with Monteriggioni's city pin), the main camera, and the bridge.</summary>
		public static void AnimusGlobe()
		{
			EngineHost.Prefabs["UI/Animus/Widgets/Assassin/AssassinPreviewFloor/AssassinPreviewFloorPlane"] = () => EngineHost.Prefab("AssassinPreviewFloorPlane");
			var env = new GameObject("EnvScenario");
			foreach (string path in new[] { "AnimusLensflare", "Directional light", "AnimusFloorIslands/IslandFloorStatic", "Menu Objects/Object Shop (Dummy)", "Menu Objects/Object Social (Dummy)",
				"Menu Objects/Object Assassins (Dummy)", "Menu Objects/Object Earth/skROOT_Globe/EarthPins/EarthPin_Italy/Monteriggioni", "Menu Objects/Object Earth/CamSpace/LiftRotate/LookAt", "Menu Objects/Object Earth/OuterAim" })
			{
				GameObject at = env;
				foreach (string name in path.Split('/'))
					at = at.transform.Find(name)?.gameObject ?? Child(at, name);
			}
			env.transform.Find("Menu Objects/Object Earth/skROOT_Globe/EarthPins/EarthPin_Italy").gameObject.AddComponent<Assets.Scripts.UI.Screens.MissionScreen.EarthPins.EarthPinOffset>();
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			var bridge = new GameObject("EnvironmentBridge");
			bridge.SetActive(false);
			Wire(bridge.AddComponent<Assets.Scripts.UI.EnvironmentBridge.EnvironmentBridgeMain>());
			bridge.SetActive(true);
		}

		/// <summary>The mission's scene, its Combat prefab and its in-game HUD.</summary>
		static void Mission()
		{
			Prefab<Assets.Scripts.Mission.Logic.CombatController>("Combat");
			// The intro's scene: its environment's map scenario with the map data (the player's spawn reads its lighting
			// settings, the mini map its corners).
			EngineHost.Scenes["TutorialScene_01"] = () => Child(new GameObject("EnvScenario"), "MapScenario").AddComponent<UIMapData>();
			// The in-game HUD that CombatUI preloads: its pools' prefabs and the in-game UI scene's annotation pool.
			Pooled<IconDisplay>("UI/Combat/IconDisplay");
			Pooled<MissionTargetIndicatorRenderer>("UI/Combat/MissionTargetIndicator");
			Pooled<Assets.Scripts.Mission.UI.Combat.HealthBar>("UI/Combat/HealthBar");
			EngineHost.Prefabs["UI/Combat/FloatingAnnotation"] = () =>
			{
				GameObject prefab = EngineHost.Prefab("FloatingAnnotation");
				var annotation = prefab.AddComponent<Assets.Scripts.Mission.UI.Combat.CombatAnnotation>();
				annotation.m_container = Child(prefab, "Container").AddComponent<UIWidget>();
				annotation.m_label = Child(prefab, "Label").AddComponent<UIExtendedLabel>();
				annotation.m_icon = Child(prefab, "Icon").AddComponent<UISprite>();
				annotation.m_background = Child(prefab, "Background").AddComponent<UISprite>();
				return prefab;
			};
			EngineHost.Scenes["UIInGame"] = () => Root("UI InGame Root", root =>
			{
				root.AddComponent<Assets.Scripts.UI.NGUIExtensions.Tweens.BBTweenAlpha>();
				Child(root, "CombatAnnotationPool").AddComponent<UIPanel>();
				Public(HudWidget<Assets.Scripts.UI.Ingame.Behaviours.UIPlayerUnitFrameBehaviour>(root).NotorietyBar);
				HudWidget<Assets.Scripts.UI.Ingame.Behaviours.UIEnemyUnitFrameBehaviour>(root);
				// The in-game popup's slanted popups, one per side (a popup's background sprite beside its swipe).
				var popups = HudWidget<Assets.Scripts.UI.Ingame.Behaviours.UIIngamePopupBehavior>(root);
				foreach (string side in new[] { "m_leftPopup", "m_rightPopup" })
				{
					var popup = Widget<UISlantedPopup>(popups.gameObject);
					Field<GameObject>(popup, "m_background").AddComponent<UISprite>();
					Link(popups, side, popup);
				}
				var tracker = HudWidget<Assets.Scripts.UI.Ingame.Behaviours.UIObjectiveTrackerBehaviour>(root);
				tracker.ModifiersWidget.gameObject.AddComponent<TweenScale>();
				tracker.ModifierListWidget.gameObject.AddComponent<TweenAlpha>();
				tracker.QuickInfoContainer.gameObject.AddComponent<TweenAlpha>();
				tracker.gameObject.SetActive(false);	// saved hidden: it shows once the HUD has initialised it
				var map = HudWidget<Assets.Scripts.UI.Ingame.Behaviours.UIMiniMapBehaviour>(root);
				map.gameObject.AddComponent<UIWidget>();
				map.Background.material = new Material((Shader)null);
				map.RestrictedOverlay.material = new Material((Shader)null);
			});
			// The move interpreter's target indicator (its effect and emitters) and its appear effect.
			EngineHost.Prefabs["Environment/Indicators/MoveInterpreter/TargetIndicator/Prefabs/target_indicator"] = () =>
			{
				GameObject prefab = EngineHost.Prefab("target_indicator");
				var effect = prefab.AddComponent<IndicatorEffect>();
				effect.MainEmitter = effect.SubEmitter = prefab.AddComponent<ParticleSystem>();
				return prefab;
			};
			Prefab<ParticleSystem>("Environment/Indicators/MoveInterpreter/TargetIndicator/Prefabs/target_indicator_appear");
			// The touch feedback control: two sprites of each kind.
			EngineHost.Prefabs["UI/TouchFeedback/TouchFeedback"] = () =>
			{
				GameObject prefab = EngineHost.Prefab("TouchFeedback");
				var touch = prefab.AddComponent<TouchFeedbackBehavior>();
				SpriteRenderer[] Sprites(string _name) => new[] { Child(prefab, _name).AddComponent<SpriteRenderer>(), Child(prefab, _name).AddComponent<SpriteRenderer>() };
				touch.TouchSprite = Sprites("Touch");
				touch.SelectSprite = Sprites("Select");
				touch.StickDeadzoneSprite = Sprites("StickDeadzone");
				touch.StickSizeSprite = Sprites("StickSize");
				touch.StickSprite = Sprites("Stick");
				return prefab;
			};
			// The camera setup (AcierCameraController.Initialize): the global values the camera states fall back on and the
			// roaming state's template with its field of view, each value at its class's default; and the raycast values.
			EngineHost.Prefabs["Camera/CameraSetup"] = () =>
			{
				GameObject setup = EngineHost.Prefab("CameraSetup");
				var values = setup.AddComponent<Assets.Scripts.Mission.MissionCore.CameraValues>();
				values.m_zoomAndRotateValues = setup.AddComponent<ZoomAndRotateValues>();
				values.m_deadValues = setup.AddComponent<DeadValues>();
				values.m_orbitValues = setup.AddComponent<OrbitValues>();
				values.m_raycastValues = values.m_climbRaycastValues = setup.AddComponent<RaycastValues>();
				values.m_roamingValues = setup.AddComponent<RoamingValues>();
				values.m_roamingValues.overrideRaycastOffsetWhileClimbing = values.m_orbitValues;
				values.m_roamingValues.m_alignmentSpeedInPatrol = setup.AddComponent<CameraAnimationCurve>();
				var fieldOfView = setup.AddComponent<FieldOfViewValues>();
				fieldOfView.fieldOfView = 60f;
				Link(setup.AddComponent<CameraStateRoaming>(), "m_fieldOfViewValues", fieldOfView);
				return setup;
			};
			Prefab<RaycastValues>("Camera/Values/Raycast");
		}

		/// <summary>The in-mission screens: the shared root's loading screen (a restart's), the pause button in the HUD, the end result scene's tutorial result, the options scene's menu, and the mission end effect.</summary>
		static void MissionScreens()
		{
			Action shared = EngineHost.Scenes["UIShared"];
			EngineHost.Scenes["UIShared"] = () =>
			{
				shared();
				var loading = HudWidget<Assets.Scripts.UI.LoadingScreen.UILoadingScreenDetails>(GameObject.FindGameObjectWithTag("UISharedRoot"));
				loading.gameObject.AddComponent<BoxCollider>();
				loading.Tweener = loading.gameObject.AddComponent<TweenAlpha>();
				loading.gameObject.SetActive(false);	// shown when opened
			};
			Action inGame = EngineHost.Scenes["UIInGame"];
			EngineHost.Scenes["UIInGame"] = () =>
			{
				inGame();
				Widget<Assets.Scripts.UI.Ingame.Behaviours.UIPauseBehaviour>(GameObject.Find("UI InGame Root"));
			};
			EngineHost.Scenes["UIEndResultScreen"] = () => Root("Untagged", root =>
			{
				Component result = Child(root, "UITutorialResultBehaviour").AddComponent(typeof(Main).Assembly.GetType("Assets.Scripts.UI.Ingame.Behaviours.UITutorialResultBehaviour"));	// internal to the game
				Wire(result);
				Link(result, "m_onScreenMessage", Widget<Assets.Scripts.UI.Ingame.Behaviours.UIOnScreenMessageBehaviour>(result.gameObject));
				result.gameObject.AddComponent<UIPanel>();
				result.gameObject.SetActive(false);
			});
			EngineHost.Scenes["UIOptionsScreen"] = () => Root("Untagged", root => Widget<OptionsMenuNavigation>(Screen<UIScreen>(root, EScreenID.OptionsMenu).gameObject));
			Prefab<MissionEndEffect>("Effects/Prefabs/MissionEndEffect");
		}

		/// <summary>The revive after death: the shared popup's countdown and its revive content (each balance box in a holder of its own,
		/// which hides with one cost), the video revive's content (its question), and the mission end effect's phases, each with its rays and a second's delay before its event.</summary>
		static void Revive()
		{
			Action shared = EngineHost.Scenes["UIShared"];
			EngineHost.Scenes["UIShared"] = () =>
			{
				shared();
				UIPopup popup = GameObject.FindGameObjectWithTag("UISharedRoot").GetComponentsInChildren<UIPopup>().First(p => p.ScreenId == EScreenID.UIPopUp);
				popup[UIPopup.EContentType.RevivePlayer] = "UI/Popup/RevivePlayerContent";
				popup[UIPopup.EContentType.RevivePlayerWithVideo] = "UI/Popup/RevivePlayerWithVideoContent";
				GameObject timer = EngineHost.Prefab("PopupTimer");
				timer.AddComponent<UIWidget>();
				Wire(timer.AddComponent<Assets.Scripts.UI.Widget.PopupTimerHandler>());
				Link(popup, "m_timerPrefab", timer);
			};
			EngineHost.Prefabs["UI/Popup/RevivePlayerContent"] = () =>
			{
				GameObject prefab = EngineHost.Prefab("RevivePlayerContent");
				prefab.AddComponent<UIWidget>();
				var content = prefab.AddComponent<Assets.Scripts.UI.Screens.Popup.RevivePlayer.RevivePlayerContent>();
				foreach (string box in new[] { "m_currencyLeftVBox", "m_currencyRightVBox" })
					Link(content, box, Child(Child(prefab, box + "Holder"), box).AddComponent<Assets.Scripts.UI.NGUIExtensions.UIAlignmentBox>());
				var resources = Widget<UIPopupResourcesContent>(prefab);
				foreach (string widget in new[] { "m_leftCurrencyWidgets", "m_rigthCurrencyWidgets", "m_singleCurrencyWidgets" })
					Link(resources, widget, Widget<Assets.Scripts.UI.ScreenManager.Popup.Widgets.UIPopupCurrencyWidget>(resources.gameObject));
				Link(content, "m_uiPopupResources", resources);
				Wire(content);
				return prefab;
			};
			Prefab<Assets.Scripts.UI.Screens.Popup.RevivePlayer.RevivePlayerWithVideoContent>("UI/Popup/RevivePlayerWithVideoContent", typeof(UIWidget));
			foreach (string phase in new[] { "Success", "Fail", "RevivePending", "Revive", "Revive2", "ReviveFadeout" })
				EngineHost.Prefabs["Effects/Prefabs/MissionEndEffectConf_" + phase] = () =>
				{
					GameObject prefab = EngineHost.Prefab("MissionEndEffectConf_" + phase);
					var conf = prefab.AddComponent<MissionEndEffectConf>();
					Link(conf, "m_eventDelay", 1f);
					conf.RaysPrefab = EngineHost.Prefab("Rays");
					conf.RaysPrefab.AddComponent<MeshFilter>();
					conf.RaysPrefab.AddComponent<MeshRenderer>();
					conf.RaysPrefab.AddComponent<Rays>();
					return prefab;
				};
		}

		/// <summary>The in-game HUD's on-screen message, skill wheel (its six buttons, one per direction), action button, movement toggle (with its flee button) and kill token bar (three tokens, each a slider, its sprite, splatter and animator; its effects drawn over it each with a renderer); the intro mission's outro and its logo.</summary>
		static void Hud()
		{
			Action inGame = EngineHost.Scenes["UIInGame"];
			EngineHost.Scenes["UIInGame"] = () =>
			{
				inGame();
				var root = GameObject.Find("UI InGame Root");
				Widget<Assets.Scripts.UI.Ingame.Behaviours.UIOnScreenMessageBehaviour>(root);
				var skills = HudWidget<Assets.Scripts.UI.Ingame.Behaviours.UISkillsWheelBehaviour>(root);
				var wheel = Public(skills.SkillWheelBehaviour);
				skills.WheelControllerBehaviour.SkillWheelBehaviour = wheel;
				Public(skills.WheelControllerBehaviour);
				wheel.SkillWheelChildContainer = Child(wheel.gameObject, "Buttons");
				skills.WheelControllerBehaviour.SkillIndicatorsContainer = Child(skills.WheelControllerBehaviour.gameObject, "Indicators");
				foreach (Assets.Scripts.UI.Ingame.Behaviours.UISkillButtonBehaviour.EDirection direction in Enum.GetValues(typeof(Assets.Scripts.UI.Ingame.Behaviours.UISkillButtonBehaviour.EDirection)))
				{
					var button = HudWidget<Assets.Scripts.UI.Ingame.Behaviours.UISkillButtonBehaviour>(wheel.SkillWheelChildContainer);
					button.Direction = direction;
					Link(button, "m_skillsWheel", skills);
					Field<UITexture>(button, "m_skillIconTexture").gameObject.AddComponent<TweenScale>();
				}
				Deep(Widget<Assets.Scripts.UI.Ingame.Behaviours.UIActionBehaviour>(root));
				Deep(Widget<Assets.Scripts.UI.Ingame.Behaviours.UIMovementBehaviour>(root));
				var bar = Widget<Assets.Scripts.UI.Ingame.Behaviours.UIKillTokenBarBehavior>(root);
				var tokens = Enumerable.Range(0, 3).Select(i => Child(bar.gameObject, "Token" + i)).ToList();
				Link(bar, "m_tokenSlider", tokens.Select(t => t.AddComponent<UISlider>()).ToList());
				Link(bar, "m_tokenForeground", tokens.Select(t => t.AddComponent<UISprite>()).ToList());
				Link(bar, "m_tokenSplatterStartEffect", tokens.Select(t => t.AddComponent<ParticleSystem>()).ToList());
				Link(bar, "m_tokenAnimator", tokens.Select(t => t.AddComponent<Animator>()).ToList());
				foreach (string fx in new[] { "m_triggerFX", "m_breakFX", "m_barFullFX" })	// the effects drawn over the bar: each its renderer
					Field<ParticleSystem>(bar, fx).gameObject.AddComponent<MeshRenderer>();
			};
			// The intro mission's outro: its effect (the outro, its animation with one blank clip, the listener of the clip's events) and its logo.
			EngineHost.Prefabs["Effects/Outro/TutorialOutro"] = () =>
			{
				GameObject prefab = EngineHost.Prefab("TutorialOutro");
				prefab.AddComponent<Outro>();
				prefab.AddComponent<Animation>().clip = new AnimationClip { name = "TutorialOutro" };
				prefab.AddComponent<AnimationEventListener>();
				return prefab;
			};
			Prefab<Assets.Scripts.UI.Ingame.Behaviours.UIMissionOutroBehaviour>("UI/Logos/MissionOutro");
		}

		/// <summary>The UI scene's assassin preview (a foreign assassin shown from the hireling screen, a friend's or a leaderboard row), given to its scene data.</summary>
		static void AssassinPreview()
		{
			Action ui = EngineHost.Scenes["UI"];
			EngineHost.Scenes["UI"] = () =>
			{
				ui();
				AssassinPreview(UIScreenManager.Instance.SceneData);
			};
		}

		/// <summary>
		/// The placeholders with the assassin preview's spot (where the previewed assassin stands, seen by the environment's assassin
		/// camera, following a point of the UI), and the preview popup, saved hidden: its own panel, the overlay, its labels, the skill
		/// summary and the equipment with its 3D preview (its loading spinner's container and its drag rotater).
		/// </summary>
		public static void AssassinPreview(UISceneData _data)
		{
			var placeholders = Child(_data.gameObject, "Placeholders").AddComponent<UIPlaceholders>();
			Link(_data, "m_uiPlaceholders", placeholders);
			GameObject spot = Child(placeholders.gameObject, "AssassinPreview");
			spot.SetActive(false);
			var placeholder = spot.AddComponent<UIPlaceholder>();
			Link(placeholder, "m_type", UIPlaceholders.EPlaceholderType.AssassinPreview);
			Link(placeholder, "m_placeHolder", Child(_data.gameObject, "AssassinPreviewAnchor"));
			spot.SetActive(true);
			GameObject popup = Child(_data.gameObject, "AssassinAndEquipmentPreview");
			popup.SetActive(false);
			var preview = popup.AddComponent<UIAssassinAndEquipmentPreviewController>();
			Link(preview, "m_ownPanel", popup.AddComponent<UIPanel>());
			Wire(preview);
			Link(preview, "m_preview", Widget<UIAssassinAndEquipmentPreviewView>(popup));
			var summary = Widget<UIAssassinSkillSummeryController>(popup);
			Link(summary, "m_skillSummeryView", Widget<UIAssassinSkillSummeryView>(summary.gameObject));
			Link(preview, "m_assassinSkillSummery", summary);
			var equipment = Widget<UIAssassinEquipmentController>(popup);
			var avatar = Widget<UIAssassinModulePreviewController>(equipment.gameObject);
			var rotater = Widget<UIRotateObject>(avatar.gameObject);
			rotater.Recognizer = rotater.gameObject.AddComponent<UIGestureRecogniser>();
			Link(avatar, "m_assassinRotater", rotater);
			Link(equipment, "m_assassinModulePreview", avatar);
			Link(preview, "m_assassinEquipment", equipment);
			Link(_data, "m_assassinAndEquipmentPreview", preview);
		}

		/// <summary>A campaign mission's scene (its map scenario, as the intro's) and its chest (the end effect's settings are Revive()'s), and, beside the tutorial's, the full result screen of the end result scene: its own sub-widgets and a row of reward slots each for the main, challenge and extra rewards.</summary>
		static void MissionResult()
		{
			EngineHost.Scenes["MonteRiggioni_DayTime"] = EngineHost.Scenes["TutorialScene_01"];
			// The chest's geometry: its middle (where its icon shows) and a locator 1 m before it.
			EngineHost.Prefabs["Environment/Props/TreasureChest"] = () =>
			{
				GameObject chest = EngineHost.Prefab("TreasureChest");
				Child(chest, "Middle");
				Child(Child(chest, "Locators"), "Front_locator_footl").transform.localPosition = new Vector3(0f, 0f, -1f);
				return chest;
			};
			Action end = EngineHost.Scenes["UIEndResultScreen"];
			EngineHost.Scenes["UIEndResultScreen"] = () =>
			{
				end();
				// The scene's one on-screen message widget, the tutorial result's: its own, not registered with the HUD's.
				var message = UIRoot.list.Select(r => r.transform.Find("UITutorialResultBehaviour")).Last(t => t != null).GetComponentInChildren<Assets.Scripts.UI.Ingame.Behaviours.UIOnScreenMessageBehaviour>(true);
				Link(message, "m_registerWidgetMgr", false);
				Root("Untagged", root =>
				{
					var result = Widget<Assets.Scripts.UI.Ingame.Behaviours.UIMissionResultBehaviour>(root);
					Link(result, "m_onScreenMessage", message);
					Deep(result);
					// The XP bar's skill-point notice is its own, not the HUD's notification widget: the widget manager leaves it out.
					object notice = Field<object>(result.GetComponentInChildren<Assets.Scripts.UI.Ingame.Behaviours.MissionResult.UIMissionResultXpProgressBehaviour>(true), "m_notificationPopupBehaviour");
					Link(notice, "m_registerWidgetMgr", false);
					foreach (var wave in result.GetComponentsInChildren<AnimateAchievementHighlight>(true))
						wave.gameObject.AddComponent<MeshRenderer>();	// the level-up effect's waves: each its own renderer
					foreach (UIExtendedButton button in result.GetComponentsInChildren<UIExtendedButton>(true))
						button.gameObject.AddComponent<BoxCollider>();	// a button's touch area
					foreach (string row in new[] { "m_mainRewardItems", "m_challengeRewardItems", "m_extraRewardItems" })
						Link(result, row, Enumerable.Range(0, 3).Select(_ => Deep(Widget<Assets.Scripts.UI.Ingame.Behaviours.MissionResult.UIMissionRewardItemBehaviour>(result.gameObject))).ToArray());
					result.gameObject.AddComponent<UIPanel>();
					result.gameObject.SetActive(false);
				});
			};
		}

		/// <summary>A saved object's references: as Wire gives them, and the game's own sub-widgets (its public fields as well) each wired the same way.</summary>
		static T Deep<T>(T _c) where T : Component
		{
			Wire(_c);
			for (Type t = _c.GetType(); t.Assembly == typeof(Main).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
					.Where(f => (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && f.GetValue(_c) == null && typeof(Behaviour).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract))
					f.SetValue(_c, Deep(Child(_c.gameObject, f.Name).AddComponent(f.FieldType)));
			return _c;
		}

		/// <summary>A HUD widget: its inspector references, public fields as well.</summary>
		static T HudWidget<T>(GameObject _root) where T : Component => Public(Widget<T>(_root));

		/// <summary>A widget's public inspector fields: blank components, empty lists.</summary>
		static T Public<T>(T _widget) where T : Component
		{
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.GetValue(_widget) == null))
			{
				if (f.FieldType.IsArray)
					f.SetValue(_widget, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
					f.SetValue(_widget, Child(_widget.gameObject, f.Name).AddComponent(f.FieldType));
			}
			return _widget;
		}

		/// <summary>A pool's prefab, saved inactive (the pools take an inactive copy as free): its component and its renderer.</summary>
		static void Pooled<T>(string _path) where T : Component
		{
			EngineHost.Prefabs[_path] = () =>
			{
				GameObject prefab = EngineHost.Prefab(typeof(T).Name);
				prefab.SetActive(false);
				prefab.AddComponent<MeshRenderer>();
				Wire(prefab.AddComponent<T>());
				return prefab;
			};
		}

		/// <summary>A component's inspector field of the kind of a component beside it points at that one; the gamepad handler's selection frames get their corner prefab.</summary>
		static void Link(Component _c, Component _beside)
		{
			FieldInfo f = _c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.FieldType == _beside.GetType());
			f?.SetValue(_c, _beside);
			if (_beside is SelectionEffectManager frames)
			{
				frames.CornerPrefab = EngineHost.Prefab("Corner");
				frames.CornerPrefab.AddComponent<MeshRenderer>();
			}
		}

		/// <summary>A saved object's private inspector field: a reference to another of the game's behaviours, or its data.</summary>
		internal static void Link(object _c, string _field, object _value)
		{
			FieldOf(_c, _field).SetValue(_c, _value);
		}

		/// <summary>A saved object's private inspector field, as it holds it.</summary>
		static T Field<T>(object _c, string _field)
		{
			return (T)FieldOf(_c, _field).GetValue(_c);
		}

		/// <summary>The private field of that name on the object's class or the first of its bases that declares it.</summary>
		static FieldInfo FieldOf(object _c, string _field)
		{
			for (Type t = _c.GetType(); ; t = t.BaseType)
			{
				FieldInfo f = t.GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null)
					return f;
			}
		}

		/// <summary>The scene is made inactive and woken once whole, as a loaded scene's objects wake with their references set.</summary>
		static void Root(string _tag, Action<GameObject> _content)
		{
			var root = new GameObject(_tag);
			root.tag = _tag;
			root.SetActive(false);
			root.AddComponent<UIRoot>();
			_content(root);
			root.SetActive(true);
		}

		static T Widget<T>(GameObject _parent) where T : Component
		{
			var c = Child(_parent, typeof(T).Name).AddComponent<T>();
			Wire(c);
			return c;
		}

		static T Screen<T>(GameObject _parent, EScreenID _id) where T : UIScreen
		{
			T screen = Widget<T>(_parent);
			screen.gameObject.AddComponent<UIPanel>();
			typeof(UIScreen).GetField("m_id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(screen, _id);
			return screen;
		}

		/// <summary>The audio manager's prefab, which Main's boot sets the audio up on.</summary>
		public static void Audio() => Prefab<AudioManagerInspector>("Audio/AudioManager", typeof(AudioManagerCoroutineHelper));

		/// <summary>A prefab of its component (and those beside it), its references wired.</summary>
		static void Prefab<T>(string _path, params Type[] _beside) where T : Component
		{
			EngineHost.Prefabs[_path] = () =>
			{
				GameObject prefab = EngineHost.Prefab(typeof(T).Name);
				T c = prefab.AddComponent<T>();
				Wire(c);
				foreach (Type t in _beside) Link(c, prefab.AddComponent(t));
				return prefab;
			};
		}

		/// <summary>A popup with its button prefab and its text content's prefab.</summary>
		static UIPopup Popup(GameObject _parent, EScreenID _id)
		{
			UIPopup popup = Screen<UIPopup>(_parent, _id);
			Link(popup, "m_buttonPrefab", Button());
			popup[UIPopup.EContentType.ErrorMessage] = "UI/Popup/ErrorContent";	// the text the start's popups show
			Field<GameObject>(popup, "m_contentParent").AddComponent<UIWidget>();	// its frame, sized to the content
			return popup;
		}

		/// <summary>A button prefab: a button widget with its collider and label handler.</summary>
		static GameObject Button()
		{
			GameObject button = EngineHost.Prefab("Button");
			button.AddComponent<UIWidget>();
			button.AddComponent<BoxCollider>();	// a button's touch area, which its collision rescaling sizes
			Wire(button.AddComponent<UIExtendedButton>());
			Wire(button.AddComponent<UIButtonLabelHandler>());
			return button;
		}

		/// <summary>The inspector references of a scene object: each [SerializeField] object or engine/NGUI component (or the game's kind of one) gets a blank one of its own under it (a widget inside a frame of its own); the game's own sub-widgets stay unset.</summary>
		static void Wire(Component _c)
		{
			for (Type t = _c.GetType(); t.Assembly != typeof(Component).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
					.Where(f => f.GetCustomAttribute<SerializeField>() != null && f.GetValue(_c) == null))
				{
					if (f.FieldType == typeof(GameObject))
						f.SetValue(_c, Child(_c.gameObject, f.Name));
					else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && Plain(f.FieldType))
					{
						GameObject holder = _c.gameObject;
						if (typeof(UIRect).IsAssignableFrom(f.FieldType))
							(holder = Child(holder, f.Name + "Frame")).AddComponent<UIWidget>();
						Component value = Child(holder, f.Name).AddComponent(f.FieldType);
						if (value is UIPrefabProxy)	// a proxy shows its button prefab
							Link(value, "m_prefab", Button());
						f.SetValue(_c, value);
					}
				}
		}

		/// <summary>An engine or NGUI component, or the game's own kind of one (a label, a tween), not a game behaviour of its own.</summary>
		static bool Plain(Type _t)
		{
			Type b = _t;
			while (b.Assembly == typeof(Main).Assembly) b = b.BaseType;
			return b != typeof(MonoBehaviour) || _t == b;
		}

		static GameObject Child(GameObject _parent, string _name)
		{
			var go = new GameObject(_name);
			go.transform.parent = _parent.transform;
			return go;
		}
	}
}
