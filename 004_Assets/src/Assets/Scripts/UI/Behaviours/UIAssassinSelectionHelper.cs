/*
 * Shows a 3D preview of the assassin focused in the scene's assassin display while the owning
 * screen is active, and swaps that preview when the selection changes. On activation it subscribes
 * to selection, slot-purchase, deletion and camera events, then builds an avatar through
 * CreateAssassin: the humanoid's asset bundle is provided, LoadEquipedItems waits for the insignia
 * and primary weapon bundles, and InstanciateAssassin places the result under a scene placeholder
 * before the loaded callback runs. Only one build runs at a time, because IsCreatingAssassin
 * blocks new builds and assassin switching, and SetupAvatars queues itself until the build ends.
 * Static fields keep the rotation, animator state, weapon-drawn state and a handed-over avatar
 * across instances, so moving between two assassin screens reuses the avatar instead of rebuilding
 * it.
 */
using System.Collections;
using AcierProtocol;
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.EnvironmentBridge;
using Assets.Scripts.UI.Loading;
using Assets.Scripts.UI.Screens.AssassinSelectionScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.ScreenManager.SceenPlaceholder;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Database;
using Humanoids;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;
using SharedBaseLib.System;

namespace Assets.Scripts.UI.Behaviours
{
	public class UIAssassinSelectionHelper : UIScreenChild
	{
		#region Fields

		/// <summary>
		/// Receives the built avatar; CreateAssassin stores it in m_assassinLoadedCallback, and
		/// InstanciateAssassinAsync invokes it only if the screen is still active.
		/// </summary>
		public delegate void AssassinLoadedCallback(GameObject _obj);

		[SerializeField] private Material m_placeHolderMaterial;
		/// <summary>
		/// Horizontal step per selection change, added for Next and subtracted otherwise, applied
		/// to the background x and to the hidden previous avatar's x.
		/// </summary>
		[SerializeField] private int m_assassinOffset;
		/// <summary>
		/// Wrap bound for the background: once its x reaches plus or minus this value, it is reset
		/// to 0.
		/// </summary>
		[SerializeField] private int m_backgroundSize;
		[SerializeField] private UIWidget m_loadingAnimContainer;
		/// <summary>
		/// Receives each avatar assigned to m_currentAvatar as its Object, and null when
		/// ClearAvatars drops the avatar.
		/// </summary>
		public UIRotateObject AssassinRotater;

		private CameraMenuManager m_cameraManager;
		private bool m_isScreenActive;
		/// <summary>
		/// Outgoing avatar during a switch, kept hidden until OnCameraEnd or ClearAvatars returns
		/// it to the humanoid factory.
		/// </summary>
		private GameObject m_previousAvatar;
		private GameObject m_currentAvatar;
		private Transform m_background;
		/// <summary>
		/// Non-null while a build is pending; OnSelectionChanged ignores input while it is set.
		/// </summary>
		private AssassinLoadedCallback m_assassinLoadedCallback;
		/// <summary>
		/// Keeps SetupAvatars from starting more than one QueueSetupAvatars coroutine.
		/// </summary>
		private bool m_isWaitingToSetupAvatars;
		private LoadAnimationManager.SLoadObjectInfo m_loadInfo;
		private LoadAnimationManager m_loadAninMgr;

		private bool m_isCreatingAssassin;
		/// <summary>
		/// Decides whether a freshly built avatar starts active; CreateAssassin sets it to true,
		/// and FadeAvatar can change it while a build is still running.
		/// </summary>
		private bool m_showAvatarWhenCreated;
		/// <summary>
		/// Set from the preview's weapon equip animation; when true, the next built avatar cancels
		/// the sword animation instead of resuming the stored state, and the flag is then cleared.
		/// </summary>
		private bool m_shouldResetIdleAnimationOnLoad;
		/// <summary>
		/// Static so that rotation and animation carry over to avatars built by other instances;
		/// SetupScreen resets it to identity when arriving from a screen outside the assassin
		/// group.
		/// </summary>
		private static Quaternion s_assassinRotation = Quaternion.identity;
		private static int s_assassinAnimationNameHash;
		private static float s_assassinAnimationNormalizedTime;
		/// <summary>
		/// Avatar handed over between assassin screens; while set, ClearAvatars does not pool the
		/// current avatar and SetupAvatars reuses it instead of building a new one.
		/// </summary>
		private static GameObject s_transferredAssassin;
		private static bool s_weaponDrawn;

		#endregion

		#region Properties

		private bool IsCreatingAssassin
		{
			// Mirrors the flag into the display's CanSwitchAssassins, so the user cannot switch
			// assassins while a build is running.
			set
			{
				m_isCreatingAssassin = value;
				Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.CanSwitchAssassins = !m_isCreatingAssassin;
			}
			get { return m_isCreatingAssassin; }
		}

		#endregion

		#region Functions

		/// <summary>
		/// Event handlers are detached for the rebuild and reattached afterwards; pairing Disable
		/// with Enable keeps each handler subscribed once.
		/// </summary>
		public void UpdateAssassin(bool _transition, bool _weaponEquiped)
		{
			DisableEventHandlers();
			SetupAvatars(_transition, false, false, _weaponEquiped);
			EnableEventHandlers();
		}

		/// <summary>
		/// The flag is recorded even with no current avatar, so an avatar still being built starts
		/// active or inactive to match. An existing avatar is activated, recentred, and faded with
		/// the given duration, and its previous fade mode and duration are restored in the done
		/// callback.
		/// </summary>
		public void FadeAvatar(bool _fadeIn, float _duration)
		{
			m_showAvatarWhenCreated = _fadeIn;

			if (m_currentAvatar != null)
			{
				ObjectFade fade = m_currentAvatar.AddComponentIfNotExist<ObjectFade>();
				m_currentAvatar.gameObject.SetActive(true);
				m_currentAvatar.transform.localPosition = Vector3.zero;

				float oldDuration = fade.FadeDuration;
				EFadeMode oldFadeMode = fade.FadeMode;

				fade.FadeMode = EFadeMode.e_Both;
				fade.FadeDuration = _duration;
				fade.OnFadeDoneCallback = (_o, _behaviour) =>
				{
					fade.FadeDuration = oldDuration;
					fade.FadeMode = oldFadeMode;
				};

				if (_fadeIn)
				{
					fade.FadeIn();
				}
				else
				{
					fade.FadeOut();
				}
			}
		}

		/// <summary>
		/// Starts with DisableScreen, so no handlers stay attached and no avatars survive from
		/// before the first activation.
		/// </summary>
		protected override void OnScreenInit()
		{
			m_loadAninMgr = LoadAnimationManager.CreateNewInstance(transform);
			m_cameraManager = BehaviourSingleton<EnvironmentBridgeMain>.Instance.CameraMenuManager;
			m_background = BehaviourSingleton<EnvironmentBridgeMain>.Instance.Background;
			EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
			EventDelegate.Add(m_screen.onDeActivate, OnScreenDeactivate);
			DisableScreen();
		}

		protected override void OnScreenDestroy()
		{
			// The activation hooks are removed only while the screen reference still exists.
			if (m_screen)
			{
				EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
				EventDelegate.Remove(m_screen.onDeActivate, OnScreenDeactivate);
			}

			m_loadAninMgr = null;
			m_cameraManager = null;
			m_background = null;
		}

		/// <summary>
		/// Snapshots rotation and animator state every frame, so a rebuilt or switched avatar can
		/// resume from them.
		/// </summary>
		private void Update()
		{
			StoreAssassinRotation();
		}

		private void OnDisable()
		{
			DisableScreen();
		}
		private void OnDestroy()
		{
			m_loadAninMgr = null;
			m_cameraManager = null;
			m_background = null;
		}

		#endregion

		#region Private logic

		private void DisableScreen()
		{
			DisableEventHandlers();
			ClearAvatars();
		}

		/// <summary>
		/// While a build runs, the call is deferred to QueueSetupAvatars, which keeps only
		/// _transition and passes false for _newSlot, _gotoFirstEmptySlot and _weaponAnimation.
		/// Nothing else happens when the display has no assassins.
		/// </summary>
		private void SetupAvatars(bool _transition, bool _newSlot, bool _gotoFirstEmptySlot, bool _weaponAnimation)
		{
			if (IsCreatingAssassin)
			{
				if (!m_isWaitingToSetupAvatars)
				{
					Main.Instance.StartCoroutine(QueueSetupAvatars(_transition));
				}

				return;
			}

			// A handed-over avatar is kept; any other avatars are pooled before the new build.
			if (s_transferredAssassin == null)
			{
				ClearAvatars();
			}

			if (Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.HasAssassins)
			{
				Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.FocusValidAssassin(_newSlot, _gotoFirstEmptySlot);
				UIAssassinRankDisplay.AssassinHandle handle = Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.Current;

				if (s_transferredAssassin == null)
				{
					CreateAssassin(handle, _transition, (_obj) =>
						{
							m_currentAvatar = _obj;

							var animatorSoundStart = m_currentAvatar.AddComponentIfNotExist<AnimatorSoundStart>();
							animatorSoundStart.Attach();

							if (AssassinRotater != null)
							{
								AssassinRotater.Object = _obj;
							}

							// Placeholder handles, or handles without raw assassin data, skip
							// selection and weapon setup.
							if (!handle.IsPlaceHolder && handle.RawAssassin != null)
							{
								StateManager.Instance.ProfileManager.SelectedAssassin = (UIAssasinId)handle.RawAssassin.id;

								if (handle.RawAssassin.equippedElements != null)
								{
									for (int i = 0; i < handle.RawAssassin.equippedElements.Length; ++i)
									{
										EquippedElement item = handle.RawAssassin.equippedElements[i];

										// Only the first primary-slot element is handled; the loop
										// breaks after it even when the idle behaviour is missing.
										if (item.slot == EInventorySlot.primary)
										{
											PlayerPreviewIdleBehaviour idle = _obj.GetComponent<PlayerPreviewIdleBehaviour>();

											if (idle != null)
											{
												// An equip request plays the sword equip; otherwise
												// a sword that was drawn on the previous avatar is
												// cancelled. Either way, the stored weapon-drawn
												// state is cleared.
												if (_weaponAnimation)
												{
													idle.EquipSword();
												}
												else if (s_weaponDrawn)
												{
													idle.CancelSwordAnimation();
												}

												// Always reset weapon state
												s_weaponDrawn = false;
												idle.WeaponHandler.WeaponDrawn = s_weaponDrawn;
											}

											break;
										}
									}
								}
							}
						});
				}
				else
				{
					m_currentAvatar = s_transferredAssassin;

					if (AssassinRotater != null)
					{
						AssassinRotater.Object = s_transferredAssassin;
					}
				}
			}
		}

		private void SetupScreen()
		{
			// Arriving from AssassinSelection, AssasinStats, AssassinInventory or AssassinModule
			// skips the fade and keeps the stored rotation, so a move from AssassinInventory shows
			// the avatar at its last angle. Any other previous screen fades the avatar in and
			// resets rotation; with no previous screen the avatar fades but the rotation is kept.
			bool transition = true;

			if (Singleton<UIScreenManager>.Instance.PreviousScreen != null)
			{
				switch (Singleton<UIScreenManager>.Instance.PreviousScreen.ScreenId)
				{
					case EScreenID.AssassinSelection:
					case EScreenID.AssasinStats:
					case EScreenID.AssassinInventory:
					case EScreenID.AssassinModule:
						transition = false;
						break;
					default:
						s_assassinRotation = Quaternion.identity;
						break;
				}
			}

			// Preloads the animator prefab that InstanciateAssassin passes to the humanoid
			// factory.
			HumanoidData.PreloadAdditionalPrefab(SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.m_animatorPlayerAnimus);
			SetupAvatars(transition, false, false, false);

			Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.Refresh();
			EnableEventHandlers();
		}

		private void EnableEventHandlers()
		{
			EventDelegate.Add(AssassinCreationHandler.onAssassinSlotPurchased, OnAssassinSlotBought);
			UIDeleteAssassin.OnAssassinDeleted += OnAssassinDeleted;

			Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.OnSelectionChanged += OnSelectionChanged;

			// The camera subscription is skipped when no camera manager was cached.
			if (m_cameraManager != null)
			{
				m_cameraManager.OnChangeEnded += OnCameraEnd;
			}
		}

		private void DisableEventHandlers()
		{

			EventDelegate.Remove(AssassinCreationHandler.onAssassinSlotPurchased, OnAssassinSlotBought);
			UIDeleteAssassin.OnAssassinDeleted -= OnAssassinDeleted;

			// The display unsubscription is skipped when SceneData is null.
			if (Singleton<UIScreenManager>.Instance.SceneData != null)
			{
				Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.OnSelectionChanged -= OnSelectionChanged;
			}

			if (m_cameraManager != null)
			{
				m_cameraManager.OnChangeEnded -= OnCameraEnd;
			}
		}

		private bool ScreenHasAssassin(EScreenID _screenId)
		{
			// This list is not the same as the one in SetupScreen: it includes MissionLoadout and
			// InventoryScreen, but not AssassinModule.
			switch (_screenId)
			{
				case EScreenID.MissionLoadout:
				case EScreenID.AssassinSelection:
				case EScreenID.AssasinStats:
				case EScreenID.AssassinInventory:
				case EScreenID.InventoryScreen:
					return true;
			}

			return false;
		}

		private void ClearAvatars()
		{
			if (m_currentAvatar)
			{
				// The current avatar is pooled only when it was not handed over; the reference and
				// the rotater's object are cleared either way.
				if (s_transferredAssassin == null)
				{
					// Pool the current humanoid
					HumanoidFactory.Instance.DestroyHumanoid(m_currentAvatar);
				}

				m_currentAvatar = null;

				if (AssassinRotater != null)
				{
					AssassinRotater.Object = null;
				}
			}

			if (m_previousAvatar)
			{
				// Pool the previous humanoid
				HumanoidFactory.Instance.DestroyHumanoid(m_previousAvatar);
				m_previousAvatar = null;
			}
		}

		private void CreateAssassin(UIAssassinRankDisplay.AssassinHandle _handle, bool _transition, AssassinLoadedCallback _assassinLoadedCallback)
		{
			// A call made while another build runs is dropped together with its callback.
			if (IsCreatingAssassin)
			{
				return;
			}

			IsCreatingAssassin = true;
			m_showAvatarWhenCreated = true;
			m_loadInfo = new LoadAnimationManager.SLoadObjectInfo(m_loadingAnimContainer);
			m_loadAninMgr.AddLoadAnim(m_loadInfo, 1);

			HumanoidDef humanoidToUse;

			// Real assassins have their appearance finalized from the handle; placeholders use the
			// silhouette definition from the game database.
			if (!_handle.IsPlaceHolder)
			{
				// Ensure humanoid is correct.
				humanoidToUse = _handle.RawAssassin.FinalizeAppearance(_handle.Appearance);		
			}
			else
			{
				humanoidToUse = Main.Instance.GameDB.GetItem<HumanoidDef>(SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.m_silhouette);
			}

			m_assassinLoadedCallback = _assassinLoadedCallback;

			// The bundle callback runs LoadEquipedItems on Main's coroutine host, passing the
			// bundle's success flag along.
			humanoidToUse.AssetBundleInfo.Provide((_success) =>
			{
				Main.Instance.StartCoroutine(LoadEquipedItems(_success, _handle, humanoidToUse, _transition));
			});
		}

		/// <summary>
		/// For real assassins, bundles are requested for the appearanceModule and primary elements
		/// whose GUIDs are valid. The loop then polls once per end of frame until both Provide
		/// callbacks have cleared their waiting flags; an element that is absent or invalid never
		/// sets its flag.
		/// </summary>
		private IEnumerator LoadEquipedItems(bool _success, UIAssassinRankDisplay.AssassinHandle _handle, HumanoidDef _humanoidDef, bool _transition)
		{
			if (!_handle.IsPlaceHolder)
			{
				bool isWaitingForSword = false;
				bool isWaitingForInsignia = false;
				GameDB db = Main.Instance.GameDB;

				EquippedElement insigniaItem = _handle.RawAssassin.equippedElements.Find((_item) =>
				{
					return _item.slot == EInventorySlot.appearanceModule;
				});

				if (insigniaItem != null)
				{
					UIGUID insigniaGuid = new UIGUID(insigniaItem.element.guid);

					if (insigniaGuid.Valid)
					{
						GameID itemId = db.FindGameIdFromGuid(insigniaGuid);
						ItemDef itemDef = Main.Instance.GameDB.GetItem<ItemDef>(itemId);
						isWaitingForInsignia = true;

						itemDef.AssetBundleInfo.Provide((_successItemDef) =>
						{
							_success |= _successItemDef;
							isWaitingForInsignia = false;
						});
					}
				}

				EquippedElement swordItem = _handle.RawAssassin.equippedElements.Find((_item) =>
				{
					return _item.slot == EInventorySlot.primary;
				});

				if (swordItem != null)
				{
					UIGUID swordGuid = new UIGUID(swordItem.element.guid);

					if (swordGuid.Valid)
					{
						GameID itemId = db.FindGameIdFromGuid(swordGuid);
						ItemDef itemDef = Main.Instance.GameDB.GetItem<ItemDef>(itemId);
						isWaitingForSword = true;

						itemDef.AssetBundleInfo.Provide((_successItemDef) =>
						{
							_success |= _successItemDef;
							isWaitingForSword = false;
						});
					}
				}

				WaitForEndOfFrame wait = new WaitForEndOfFrame();

				while (isWaitingForSword || isWaitingForInsignia)
				{
					yield return wait;
				}
			}

			OnAssetBundlesLoaded(_success, _handle, _humanoidDef, _transition);
		}

		private void OnAssetBundlesLoaded(bool _success, UIAssassinRankDisplay.AssassinHandle _handle, HumanoidDef _humanoidDef, bool _transition)
		{
			// The build goes ahead only if loading succeeded and the screen is still active.
			// Otherwise the build state is torn down here, and the avatars are cleared if the
			// screen has gone inactive.
			if (_success && m_isScreenActive)
			{
				Main.Instance.StartCoroutine(InstanciateAssassinAsync(_handle, _humanoidDef, _transition, m_assassinLoadedCallback));
			}
			else
			{
				m_loadAninMgr.RemoveLoadAnim(m_loadInfo);
				m_assassinLoadedCallback = null;
				IsCreatingAssassin = false;

				if (!m_isScreenActive)
				{
					DisableScreen();
				}
			}
		}

		private IEnumerator InstanciateAssassinAsync(UIAssassinRankDisplay.AssassinHandle _handle, HumanoidDef _def, bool _transition, AssassinLoadedCallback _assassinLoadedCallback)
		{
			// The screen may have been deactivated during the preload, so activity is checked
			// again before building.
			yield return Main.Instance.StartCoroutine(HumanoidFactory.Instance.PreloadHumanoidFromDefinitionAsync(_def, _handle.Appearance));

			GameObject outputObject = null;

			if (m_isScreenActive)
			{
				outputObject = InstanciateAssassin(_handle, _def, _transition);

				if (_assassinLoadedCallback != null)
				{
					_assassinLoadedCallback(outputObject);
				}
			}
			else
			{
				DisableScreen();
			}

			// The load animation, callback and build flag are reset in both branches, which also
			// releases any queued SetupAvatars.
			m_loadAninMgr.RemoveLoadAnim(m_loadInfo);
			m_assassinLoadedCallback = null;
			IsCreatingAssassin = false;

			if (_transition && outputObject != null)
			{
				Renderer[] renderers = outputObject.GetComponentsInChildren<Renderer>();
				for (int i = 0; i < renderers.Length; ++i)
				{
					renderers[i].enabled = false;
				}
			}
		}

		private GameObject InstanciateAssassin(UIAssassinRankDisplay.AssassinHandle _handle, HumanoidDef _def, bool _transition)
		{
			// The animation state is resumed only for real assassins with a primary weapon;
			// otherwise animationNameHash stays 0, and the sword animation is cancelled.
			GameObject assassin = HumanoidFactory.Instance.CreateHumanoidFromDefinition(_def, true, _handle.Appearance, null, SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.m_animatorPlayerAnimus);

			int animationNameHash = 0;

			if (!_handle.IsPlaceHolder && _handle.RawAssassin.equippedElements != null)
			{
				for (int i = 0; i < _handle.RawAssassin.equippedElements.Length; ++i)
				{
					EquippedElement item = _handle.RawAssassin.equippedElements[i];

					if (item.slot == EInventorySlot.primary)
					{
						GameID itemId = Main.SafeGameDb.FindGameIdFromGuid(item.element.guid);
						ItemDef itemDefinition = Main.Instance.GameDB.GetItem<ItemDef>(itemId);
						WeaponHandler weaponHandler = assassin.AddComponentIfNotExist<WeaponHandler>();
						weaponHandler.Initialize(itemDefinition);

						animationNameHash = s_assassinAnimationNameHash;
						break;
					}
				}
			}

			// Expects the factory output to carry a NavMeshAgent and disables it, so the preview
			// does not navigate.
			assassin.GetComponent<NavMeshAgent>().enabled = false;
			assassin.SetLayerRecursively(Layers.CharacterLayer);

			// The placeholder type depends on whether the tutorial's assassin-creation step has
			// been completed.
			UIPlaceholders.EPlaceholderType placeholderType = SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.HasCompletedAssassinCreation ? UIPlaceholders.EPlaceholderType.Selection : UIPlaceholders.EPlaceholderType.SelectionWithEllipse;
			UIPlaceholder placeholder = Singleton<UIScreenManager>.Instance.SceneData.Placeholders.GetPlaceholder(placeholderType);

			assassin.transform.parent = placeholder.transform;
			assassin.transform.localScale = Vector3.one;
			assassin.transform.localPosition = Vector3.zero;
			assassin.transform.localRotation = s_assassinRotation;

			PlayerPreviewIdleBehaviour idle = assassin.AddComponentIfNotExist<PlayerPreviewIdleBehaviour>();

			// Example: the previous avatar was in a sword idle at normalizedTime 0.4, so the new
			// armed avatar plays the same full-path hash on layer 0 from 0.4.
			if (!m_shouldResetIdleAnimationOnLoad && animationNameHash != 0)
			{
				Animator animator = assassin.GetComponent<Animator>();
				animator.Play(animationNameHash, 0, s_assassinAnimationNormalizedTime);
			}
			else
			{
				idle.CancelSwordAnimation();
			}

			m_shouldResetIdleAnimationOnLoad = false;
			// Placeholders get no idle behaviour; both material slots of Body_LOD0 are replaced by
			// the placeholder material when the material is set.
			idle.enabled = !_handle.IsPlaceHolder;

			if (_handle.IsPlaceHolder && m_placeHolderMaterial != null)
			{
				Transform bodyLOD0 = assassin.transform.FindChild("Body_LOD0");

				if (bodyLOD0 != null)
				{
					SkinnedMeshRenderer smr = bodyLOD0.GetComponent<SkinnedMeshRenderer>();

					if (smr != null)
					{
						smr.sharedMaterials = new []{ m_placeHolderMaterial, m_placeHolderMaterial };
					}
				}
			}

			// The avatar's active state follows m_showAvatarWhenCreated, and a transition adds a
			// 1.5-second fade-in.
			assassin.gameObject.SetActive(m_showAvatarWhenCreated);

			if (_transition)
			{
				ObjectFade oFade = assassin.AddComponentIfNotExist<ObjectFade>();
				oFade.FadeMode = EFadeMode.e_FadeIn;
				oFade.FadeDuration = 1.5f;
				oFade.OnFadeDoneCallback = ObjectFadeCallbacks.OnFadeFinishedDestroySelf;
				oFade.FadeIn();
			}

			return assassin;
		}

		private void UpdateBackground(UIAssassinRankDisplay.EDirection _direction)
		{
			Vector3 movePosition = m_background.transform.position;
			// Example: with offset 10 and size 30, x at 20 moving Next reaches 30, which is at
			// least 30, so x is reset to 0.
			movePosition.x += (_direction == UIAssassinRankDisplay.EDirection.Next) ? m_assassinOffset : -m_assassinOffset;

			if (movePosition.x <= -m_backgroundSize || movePosition.x >= m_backgroundSize)
			{
				movePosition.x = 0f;
			}

			m_background.transform.position = movePosition;
		}

		/// <summary>
		/// Reads layer 0 of the avatar's Animator and assumes the avatar has one; the weapon flags
		/// are updated only when a preview behaviour is present.
		/// </summary>
		private void StoreAssassinRotation()
		{
			if (m_currentAvatar != null)
			{
				s_assassinRotation = m_currentAvatar.transform.localRotation;

				Animator animator = m_currentAvatar.GetComponent<Animator>();
				AnimatorStateInfo animatorInfo = animator.GetCurrentAnimatorStateInfo(0);
				s_assassinAnimationNameHash = animatorInfo.fullPathHash;
				s_assassinAnimationNormalizedTime = animatorInfo.normalizedTime;

				PlayerPreviewIdleBehaviour preview = m_currentAvatar.GetComponent<PlayerPreviewIdleBehaviour>();

				if (preview != null)
				{
					s_weaponDrawn = preview.WeaponHandler.WeaponDrawn;
					m_shouldResetIdleAnimationOnLoad = preview.IsPlayingWeaponEquipAnimation;
				}
			}
		}
		#endregion

		#region Delegates
		private void OnSelectionChanged(UIAssassinRankDisplay.EDirection _direction)
		{
			// Selection changes are ignored while a build is pending, so only one new avatar is
			// built per switch.
			if (m_assassinLoadedCallback != null || IsCreatingAssassin)
			{
				return;
			}

			StoreAssassinRotation();
			// The outgoing avatar's target x is its current x plus the offset for Next, or minus
			// it otherwise, and it is applied once the new avatar exists.
			m_previousAvatar = m_currentAvatar;
			float newX = 0;

			if (m_previousAvatar != null)
			{
				newX = (_direction == UIAssassinRankDisplay.EDirection.Next) ? m_previousAvatar.transform.position.x + m_assassinOffset : m_previousAvatar.transform.position.x - m_assassinOffset;
			}

			CreateAssassin(
				Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.Current, 
				false, (_obj) =>
			{
				if (m_previousAvatar != null)
				{
					m_previousAvatar.SetActive(false);
					m_previousAvatar.transform.position = new Vector3(newX, m_previousAvatar.transform.position.y, m_previousAvatar.transform.position.z);
				}

				m_currentAvatar = _obj;

				if (AssassinRotater != null)
				{
					AssassinRotater.Object = _obj;
				}

				// The camera jumps instantly to the matching stage view, the background shifts,
				// and the camera is then set back to the assassin view; OnCameraEnd then pools the
				// hidden previous avatar.
				m_cameraManager.SetCurrentInstant(_direction == UIAssassinRankDisplay.EDirection.Next ? CameraMenuManager.EType.StageNext : CameraMenuManager.EType.StagePrevious);
				UpdateBackground(_direction);
				m_cameraManager.Current = CameraMenuManager.EType.Assassins;
			});
		}

		/// <summary>
		/// Runs on Main's coroutine host, which SetupAvatars uses to start it, so StopAllCoroutines
		/// on this component does not stop it.
		/// </summary>
		private IEnumerator QueueSetupAvatars(bool _transition)
		{
			m_isWaitingToSetupAvatars = true;

			WaitForEndOfFrame wait = new WaitForEndOfFrame();

			while (IsCreatingAssassin)
			{
				yield return wait;
			}

			m_isWaitingToSetupAvatars = false;

			SetupAvatars(_transition, false, false, false);
		}

		private void OnScreenActivate()
		{
			//Hack to close creation window when coming from creation screen
			Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.Close();

			Singleton<UIScreenManager>.Instance.OnScreenChange += OnChangeScreen;

			// The screen is marked active before building, because OnAssetBundlesLoaded and
			// InstanciateAssassinAsync abort while it is inactive. The handed-over avatar is
			// released only after SetupScreen has taken it.
			m_isScreenActive = true;
			DisableScreen();
			SetupScreen();

			s_transferredAssassin = null;
		}

		private void OnScreenDeactivate()
		{
			if (Singleton<UIScreenManager>.Instance.SceneData != null)
			{
				//Hack to close creation window when leaving creation screen
				Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.Close();

				// The handed-over avatar is dropped when the display does not validate the
				// assassin. Clearing m_isScreenActive makes pending builds abort and clear instead
				// of showing.
				if (!Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.ValidateAssassin())
				{
					s_transferredAssassin = null;
				}
			}

			Singleton<UIScreenManager>.Instance.OnScreenChange -= OnChangeScreen;

			m_isScreenActive = false;
			DisableScreen();
			StopAllCoroutines();
		}

		private void OnChangeScreen(EScreenID _from, EScreenID _to)
		{
			// The current avatar is handed over only when both the source and target screens show
			// an assassin.
			if (ScreenHasAssassin(_from) && ScreenHasAssassin(_to))
			{
				s_transferredAssassin = m_currentAvatar;
			}

			//Hack to close creation window when coming from creation screen
			Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.Close();
		}

		private void OnCameraEnd(CameraMenuManager.EType _eCurrent, CameraMenuManager.EType _eOld)
		{
			// Called when the camera change ends; the outgoing avatar is pooled only at this
			// point, so it stays in the scene during the camera move.
			if (m_previousAvatar)
			{
				// Pool the previous humanoid
				HumanoidFactory.Instance.DestroyHumanoid(m_previousAvatar);
				m_previousAvatar = null;
			}
		}

		private void OnAssassinSlotBought()
		{
			// A purchased slot rebuilds the preview with a fade and with the new-slot flag set.
			SetupAvatars(true, true, false, false);
		}

		private void OnAssassinDeleted(UIAssasinId _assasinId)
		{
			// Detaching first lets SetupScreen reattach the handlers without subscribing them
			// twice.
			DisableEventHandlers();
			SetupScreen();
		}
		#endregion
	}
}
