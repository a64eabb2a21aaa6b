/*
 * Runs the naming step of assassin creation for the class stored earlier in
 * StateManager.AssassinCreationSelection. When its screen activates, it loads the avatar
 * definitions, fills the name field with the class's default first and last name, and builds a 3D
 * preview of the current head. Previous and next cycle through the heads with wrap-around and
 * rebuild the preview, and the random button picks localized name ids. Create sends a blocked
 * network request; on success it selects the newest assassin and then either raises
 * OnAssassinCreateSuccess or switches to m_nextScreenID. Deactivation unhooks listeners, stops
 * loading coroutines, destroys the preview and clears the shared selection.
 */
using UnityEngine;
using Assets.Scripts.UI.ScreenManager;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.ScreenManager.SceenPlaceholder;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Loading;
using Assets.Scripts.UI.Types;
using Assets.Scripts.Database;
using Assets.Scripts.UI.Localization;
using Database;
using AcierProtocol;
using Humanoids;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using SolraDor;

namespace Assets.Scripts.UI.Screens.AssassinNamingScreen
{
	public class UICreateAssassinDetails : UIScreenChild
	{
        #region Delegates

        public delegate void SimpleVoidDelegate();

		#endregion

		#region Events

		/// <summary>
		/// OnAssassinCreateSuccess replaces the default navigation: when it has a subscriber, the
		/// screen change to m_nextScreenID is not made.
		/// </summary>
		public event SimpleVoidDelegate OnAssassinCreateFailed;
		public event SimpleVoidDelegate OnAssassinCreateSuccess;
		
		#endregion

		#region Member Fields

		[UnityEngine.SerializeField]
		[Assets.Scripts.UI.Utils.Development.CheckAssigned]
		private UIExtendedButton m_randomButton;

		[UnityEngine.SerializeField]
		[Assets.Scripts.UI.Utils.Development.CheckAssigned]
		private UIExtendedButton m_createButton;

		[UnityEngine.SerializeField]
		[Assets.Scripts.UI.Utils.Development.CheckAssigned]
		private UIButton m_nextButton;

		[UnityEngine.SerializeField]
		[Assets.Scripts.UI.Utils.Development.CheckAssigned]
		private UIButton m_PreviousButton;

		[UnityEngine.SerializeField]
		[Assets.Scripts.UI.Utils.Development.CheckAssigned]
		private EScreenID m_nextScreenID;

		/// <summary>
		/// One indicator sprite per head option. UpdateHead enables only the sprite at
		/// m_currentHeadIdx.
		/// </summary>
		[UnityEngine.SerializeField]
		[Assets.Scripts.UI.Utils.Development.CheckAssigned]
		private List<UISprite> m_headIndex;

		[UnityEngine.SerializeField]
		[Assets.Scripts.UI.Utils.Development.CheckAssigned]
		private UIWidget m_LoadAnimContainer;

		[UnityEngine.SerializeField]
		[Assets.Scripts.UI.Utils.Development.CheckAssigned]
		private ClassChooseContainer m_classChooseContainer;

		[UnityEngine.SerializeField]
		[Assets.Scripts.UI.Utils.Development.CheckAssigned]
		private UIInput m_inputField;

		private int[] m_firstNameLocaIds;
		private int[] m_lastNameLocaIds;
		/// <summary>
		/// Name ids sent with the create request. They come from the class default or the last
		/// random pick, even when the player has since typed a different name.
		/// </summary>
		private int m_currentFirstNameLocaId;
		private int m_currentLastNameLocaId;
		/// <summary>
		/// Reset to 0 on activation and to -1 on deactivation.
		/// </summary>
		private int m_currentHeadIdx;

		private AvatarClassDefinitions m_avatarDefinitions;
		private GameObject m_currentAvatar;

		/// <summary>
		/// True while a head preview is loading. OnPreviousButton and OnNextButton ignore clicks
		/// until it is cleared.
		/// </summary>
		private bool m_isCreatingAssassin;
		/// <summary>
		/// Checked in the asset bundle callback, so a preview is not started after the screen has
		/// been deactivated.
		/// </summary>
		private bool m_isScreenActive;

		/// <summary>
		/// Looks up the class definition on every read, so it needs m_avatarDefinitions to be set
		/// and m_currentHeadIdx to be within the class's headOptions.
		/// </summary>
		private string CurrentHeadGuid
		{
		    get
			{
				AvatarClassDefinitions.AvatarClass avatarClass = m_avatarDefinitions.GetDefinitionByType( StateManager.Instance.AssassinCreationSelection.AvatarType );
				return avatarClass.heads.headOptions[m_currentHeadIdx];
			}
		}

		private LoadAnimationManager m_loadAnimMgr;

		public UIRotateObject AssassinRotater;
		#endregion

		#region MonoBehaviour Methods

		protected override void OnScreenInit()
		{
			if (m_screen)
			{
				EventDelegate.Add(m_screen.onActivate, OnScreenActivated);
				EventDelegate.Add(m_screen.onDeActivate, OnScreenDeactivated);
			}

			m_inputField.IgnoreDeselectionsFromGameObject = m_randomButton.gameObject;

			m_loadAnimMgr = LoadAnimationManager.CreateNewInstance( this.transform );
		}

        private void OnChangedCustomName()
        {
            // Create stays disabled while the field is empty.
            m_createButton.isEnabled = m_inputField.value != string.Empty;
        }

        /// <summary>
        /// defaultText holds the last accepted name. Leaving the field empty restores that name,
        /// and leaving it with text stores the text as the new default.
        /// </summary>
        private void OnDeselectInput()
        {
            if (string.IsNullOrEmpty(m_inputField.value))
            {
                m_inputField.value = m_inputField.defaultText;
                m_createButton.isEnabled = m_inputField.value != string.Empty;
            }
            else
            {
                m_inputField.defaultText = m_inputField.value;
            }
        }

        private void OnSubmitCustomName()
        {
            if (!string.IsNullOrEmpty(m_inputField.value))
            {
                m_inputField.defaultText = m_inputField.value;
            }
        }

		protected override void OnScreenDestroy()
		{
			if (m_screen)
			{
				EventDelegate.Remove(m_screen.onActivate, OnScreenActivated);
				EventDelegate.Remove(m_screen.onDeActivate, OnScreenDeactivated);
			}

			m_loadAnimMgr = null;
		}
		#endregion

		#region Methods

		private void OnScreenActivated()
		{
			m_isScreenActive = true;
			// With an invalid selection nothing is set up, and the buttons keep whatever state
			// they had.
			if (!StateManager.Instance.AssassinCreationSelection.Valid)
				return;

			m_currentHeadIdx = 0;

			// Buttons stay disabled until SetupScreen finds avatar definitions.
			SetButtonState( false );
			m_classChooseContainer.Init(StateManager.Instance.AssassinCreationSelection.AvatarType);
			m_classChooseContainer.SetStaticViewing();
            // These input listeners are added on every activation and removed in
            // OnScreenDeactivated, so they do not pile up across visits.
            EventDelegate.Add(m_inputField.onSubmit, OnSubmitCustomName);
            EventDelegate.Add(m_inputField.onChange, OnChangedCustomName);
            EventDelegate.Add(m_inputField.onDeselect, OnDeselectInput);

			SetupScreen();
		}

		private void OnScreenDeactivated()
		{
			m_isScreenActive = false;

			EnableButtonListeners( false );

			// Stops a pending CreateAssassin coroutine so no avatar is spawned after the screen
			// has closed.
			StopAllCoroutines();
			StateManager.Instance.AssassinCreationSelection.Clear();

            EventDelegate.Remove(m_inputField.onSubmit, OnSubmitCustomName);
            EventDelegate.Remove(m_inputField.onChange, OnChangedCustomName);
            EventDelegate.Remove(m_inputField.onDeselect, OnDeselectInput);

			if (m_currentAvatar)
			{
				{
					HumanoidFactory.Instance.DestroyHumanoid(m_currentAvatar);
					m_currentAvatar = null;
				}
			}			
			
			m_firstNameLocaIds = null;
			m_lastNameLocaIds = null;
			m_avatarDefinitions = null;

			m_currentHeadIdx = -1;
			m_isCreatingAssassin = false;
			// Removes the load animation in case a preview was still loading when the screen
			// closed.
			m_loadAnimMgr.RemoveLoadAnim( new LoadAnimationManager.SLoadObjectInfo( m_LoadAnimContainer ) );
		}

		private void EnableButtonListeners(bool _enable)
		{
			if (_enable)
			{
				EventDelegate.Add(m_randomButton.onClick, OnRandomButton);
				EventDelegate.Add(m_createButton.onClick, OnCreateButton);
				EventDelegate.Add(m_PreviousButton.onClick, OnPreviousButton);
				EventDelegate.Add(m_nextButton.onClick, OnNextButton);
			}
			else
			{
				EventDelegate.Remove(m_randomButton.onClick, OnRandomButton);
				EventDelegate.Remove(m_createButton.onClick, OnCreateButton);
				EventDelegate.Remove(m_PreviousButton.onClick, OnPreviousButton);
				EventDelegate.Remove(m_nextButton.onClick, OnNextButton);
			}
		}
		#endregion

		#region EventDelegate Methods

		private void OnRandomButton()
		{
			RandomizeName();
		}
		
		private void RandomizeName()
		{
            m_createButton.isEnabled = true;

			// The integer overload of Random.Range excludes its upper bound. With 10 ids, for
			// example, the index falls in 0..9.
			m_currentFirstNameLocaId = m_firstNameLocaIds[UnityEngine.Random.Range( 0 , m_firstNameLocaIds.Length )];
			m_currentLastNameLocaId = m_lastNameLocaIds[UnityEngine.Random.Range( 0 , m_lastNameLocaIds.Length )];

			m_inputField.value = BuildName( m_currentFirstNameLocaId , m_currentLastNameLocaId );
            m_inputField.defaultText = m_inputField.value;

            // Selects the field unless it is already selected and the touch keyboard is showing.
            if (!m_inputField.isSelected || !TouchScreenKeyboard.visible)
            {
                m_inputField.isSelected = true;                
            }
		}

		private void OnCreateButton()
		{
			// The name sent is the field's text as typed, together with the current name ids.
			CreateAssassinAsync(StateManager.Instance.AssassinCreationSelection.AvatarType, CurrentHeadGuid, m_inputField.value, m_currentFirstNameLocaId , m_currentLastNameLocaId);			
		}

		private void OnPreviousButton()
		{
			if(m_isCreatingAssassin)
				return;
			// Wraps backwards. With 4 heads, index 0 becomes -1 and is reset to 3.
			m_currentHeadIdx--;
			if(m_currentHeadIdx < 0)
			{
				AvatarClassDefinitions.AvatarClass avatarClass = m_avatarDefinitions.GetDefinitionByType( StateManager.Instance.AssassinCreationSelection.AvatarType );

				m_currentHeadIdx = avatarClass.heads.headOptions.Length - 1;
			}
			
			UpdateHead();
		}

		private void OnNextButton()
		{
			if(m_isCreatingAssassin)
				return;
			
			m_currentHeadIdx++;

			AvatarClassDefinitions.AvatarClass avatarClass = m_avatarDefinitions.GetDefinitionByType( StateManager.Instance.AssassinCreationSelection.AvatarType );
			
			// Wraps forwards. With 4 heads, index 3 becomes 4, which is above 3, so it resets to
			// 0.
			if(m_currentHeadIdx > avatarClass.heads.headOptions.Length - 1)
			{
				m_currentHeadIdx = 0;
			}
			
			UpdateHead();
		}
		#endregion

		#region Methods

		private void SetButtonState(bool _enabled)
		{
			m_randomButton.isEnabled = _enabled;
			m_createButton.isEnabled = _enabled;
			m_PreviousButton.isEnabled = _enabled;
			m_nextButton.isEnabled = _enabled;
		}

		private void CreateAssassinAsync(AcierProtocol.Assassin.EClassTypeId _avatarType, string _headGuid, string _customName, int _firstNameLocaId, int _lastNameLocaId)
		{
			ProfileManager profileMgr = StateManager.Instance.ProfileManager;
			AsyncCallback callback = _result =>
			{
				if (_result.IsError())
				{
                    if (OnAssassinCreateFailed != null)
                    {
                        OnAssassinCreateFailed();                        
                    }                    
				}
				else
				{
					// On success the last entry in the profile's assassin array is taken as the
					// new assassin and selected.
					int assassinIndex = profileMgr.Profile.assassins.assassins.Length - 1;
					profileMgr.SelectedAssassin = (UIAssasinId)profileMgr.Profile.assassins.assassins[assassinIndex].id;

                    if (OnAssassinCreateSuccess != null)
                    {
                        OnAssassinCreateSuccess();                        
                    }
                    else
                    {
                        Singleton<UIScreenManager>.Instance.ChangeScreen(m_nextScreenID);	
                    }
                    
				}
			};

			UINetworkAdaptor.BlockedNetworkRequest(
				_asyncResult => { profileMgr.CreateAssassin(_avatarType, _headGuid, _customName, _firstNameLocaId, _lastNameLocaId, _asyncResult); },
				null,
				callback);
		}

		private void SetupScreen()
		{
			m_avatarDefinitions = StateManager.Instance.TemplateManager.AvatarDefinition;
			// Without avatar definitions the preview, names, buttons and click listeners are all
			// left unset.
			if (m_avatarDefinitions != null)
			{
				SetupPreview();
				SetupNames();

				SetButtonState( true );
				EnableButtonListeners( true );
			}
		}

		private void SetupPreview()
		{
			UpdateHead();
		}

		private void SetupNames()
		{
			AvatarClassDefinitions.AvatarClass avatarClass = m_avatarDefinitions.GetDefinitionByType( StateManager.Instance.AssassinCreationSelection.AvatarType );

			m_firstNameLocaIds = m_avatarDefinitions.avatarNameSettings.firstNameLocaIds;
			m_lastNameLocaIds = m_avatarDefinitions.avatarNameSettings.lastNameLocaIds;
			m_currentFirstNameLocaId = avatarClass.defaultFirstNameLocaId;
			m_currentLastNameLocaId = avatarClass.defaultLastNameLocaId;
			m_inputField.value = BuildName( m_currentFirstNameLocaId , m_currentLastNameLocaId );
			m_inputField.defaultText = m_inputField.value;
		}

		private string BuildName( int _firstNameLocaId , int _lastNameLocaId )
		{
			return BuildName( LocalizationManager.Instance.Get( (StringId)_firstNameLocaId ) , LocalizationManager.Instance.Get( (StringId)_lastNameLocaId ) );
		}

		private string BuildName( string _firstName, string _lastName )
		{
			// Joins the two localized parts with a single space, e.g. "A" and "B" give "A B".
			return String.Format("{0} {1}", _firstName, _lastName);
		}
		
		private void UpdateHead()
		{
			print( m_currentHeadIdx );
			// Hides every indicator, then shows the one for the current head.
			for(int i=0; i<m_headIndex.Count; i++)
			{
				m_headIndex[i].enabled = false;
			}
			
			m_headIndex[m_currentHeadIdx].enabled = true;
			
			AvatarClassDefinitions.AvatarClass avatarClass = m_avatarDefinitions.GetDefinitionByType( StateManager.Instance.AssassinCreationSelection.AvatarType );
			
			global::Database.HumanoidDef humanoidDef = Main.Instance.GameDB.GetItem<HumanoidDef>( Main.Instance.GameDB.FindGameIdFromGuid( avatarClass.humanoidGuid ) );
			HeadDef headDef = Main.Instance.GameDB.GetItem<HeadDef>( Main.Instance.GameDB.FindGameIdFromGuid( CurrentHeadGuid ) );
			
			// If either definition is missing, only the indicator changes and no preview is built.
			if(humanoidDef != null && headDef != null)
			{
				CharacterAppearance appearance = new CharacterAppearance( humanoidDef , headDef );
				
				global::Database.ColorDef colorDef = Main.SafeGameDb.GetItem<ColorDef>( Main.SafeGameDb.FindGameIdFromGuid( avatarClass.colorSetting ) );
				// Applies the class colour pair when the class has a colour setting. Otherwise the
				// appearance keeps its defaults.
				if( colorDef != null )
				{
					appearance.Color0 = colorDef.Color0;
					appearance.Color1 = colorDef.Color1;
				}
				
				// Marks a load in progress and shows the load animation. Both are undone either
				// when the coroutine ends or in the else branch below.
				m_isCreatingAssassin = true;
				
				m_loadAnimMgr.AddLoadAnim( new LoadAnimationManager.SLoadObjectInfo( m_LoadAnimContainer ), 1 );

				humanoidDef.AssetBundleInfo.Provide((_success) => {
					if (_success && m_isScreenActive == true) {
						StartCoroutine(CreateAssassin(humanoidDef, appearance));
					}
					else {
						m_isCreatingAssassin = false;
						m_loadAnimMgr.RemoveLoadAnim( new LoadAnimationManager.SLoadObjectInfo( m_LoadAnimContainer ) );
					}
				});

			}
		}
		
		/// <summary>
		/// Preloads and then spawns the humanoid. If an earlier preview exists, the new animator
		/// starts at the old one's layer-0 state and normalized time so the pose carries on, and
		/// only then is the old preview destroyed.
		/// </summary>
		private IEnumerator CreateAssassin( HumanoidDef _def , ICharacterAppearance _appearance )
		{
			yield return StartCoroutine( HumanoidFactory.Instance.PreloadHumanoidFromDefinitionAsync( _def , _appearance ) );
			
			GameObject avatar = HumanoidFactory.Instance.CreateHumanoidFromDefinition( _def , true , _appearance , null , GlobalGameIDs.Instance.m_animatorPlayerAnimus );
			if( avatar != null )
			{
				if( m_currentAvatar )
				{
					Animator current_Animator = m_currentAvatar.GetComponent<Animator>();
					if( current_Animator != null )
					{
						AnimatorStateInfo asi = current_Animator.GetCurrentAnimatorStateInfo(0);
						Animator new_Animator = avatar.GetComponent<Animator>();
						// A zero fullPathHash is skipped, so the new avatar keeps its own starting
						// state.
						if( (new_Animator != null) && (asi.fullPathHash != 0) )
						{
							new_Animator.Play(asi.fullPathHash , 0 , asi.normalizedTime);
						}
					}
					
					HumanoidFactory.Instance.DestroyHumanoid(m_currentAvatar);
				}

				UIPlaceholder placeholder = UIScreenManager.Instance.SceneData.Placeholders.GetPlaceholder( UIPlaceholders.EPlaceholderType.CreateAssassin );
				m_currentAvatar = avatar;
				// Parents the avatar to the CreateAssassin placeholder and resets its local
				// transform so it sits exactly at the placeholder.
				m_currentAvatar.transform.parent = placeholder.transform;
				m_currentAvatar.transform.localPosition = Vector3.zero;
				m_currentAvatar.transform.localRotation = Quaternion.identity;
				m_currentAvatar.transform.localScale = Vector3.one;
		
				AssassinRotater.Object = avatar;

				// Adds a 1.5-second fade-in, reusing the ObjectFade component if the avatar
				// already has one.
				var cf = m_currentAvatar.AddComponentIfNotExist<ObjectFade>();
				cf.FadeMode = EFadeMode.FadeIn;
				cf.FadeDuration = 1.5f;
				cf.OnFadeDoneCallback = ObjectFadeCallbacks.OnFadeFinishedDestroySelf;
				cf.FadeIn();
		
				if( m_currentAvatar != null )
				{
					Renderer[] renderers = m_currentAvatar.GetComponentsInChildren<Renderer>();
					for(int i=0; i<renderers.Length; ++i)
					{
						renderers[i].enabled = false;
					}
				}
				
			}
			
			// Runs even when spawning returned null, so the busy flag and load animation never
			// stay set.
			m_isCreatingAssassin = false;
			m_loadAnimMgr.RemoveLoadAnim( new LoadAnimationManager.SLoadObjectInfo( m_LoadAnimContainer ) );
		}

		#endregion
	}
}
