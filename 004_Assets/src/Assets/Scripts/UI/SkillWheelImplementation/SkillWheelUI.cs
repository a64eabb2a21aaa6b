/*
 * Drives a skill-wheel screen where the player places learned skills from a grid of skill models
 * into numbered wheel slots, then saves the result to the current assassin's profile. Activation
 * reads the profile and fills both the models and the slots. Clicks on models and slots feed
 * SwapSkills, which holds one pending model and one pending slot and assigns the skill once both
 * are set. Local slot edits reach the profile only in DeactivateSkillWheel, which rebuilds the
 * entry array and sends it through a blocking network request. The screen closes only after that
 * request succeeds. Back and undo either reload from the profile or close the screen, depending on
 * m_changesDone.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using Assets.Scripts.UI.Localization;
using static Assets.Scripts.Mission.Definitions.SkillData;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.Audio;
using Avatar = AcierProtocol.Assassin;

namespace Assets.Scripts.UI.SkillWheelImplementation
{
	using Helpers = Assets.Scripts.Mission.Logic.Helpers;
	public class SkillWheelUI : UIScreenChild 
	{
		/// <summary>
		/// The first four models show base-class skills and any later ones show extended-class
		/// skills, matched by index modulo four.
		/// </summary>
		public List<SkillModel> m_skillWheelModels;
		public List<SkillWheelButton> m_skillWheelButtons;
		
		/// <summary>
		/// Set from the assassin's extendedClassTypeId on each refresh; models from index 4 up are
		/// filled only while this is true.
		/// </summary>
		private bool m_extendedClassUnlocked;
		
		[SerializeField]
		private GameObject 			m_SkillWheelContainer;

        [SerializeField]
		private UIExtendedButton  	m_DeactivationButton;
		[SerializeField]
		private UIExtendedButton  	m_undoChangesButton;
		
		[SerializeField]
		private UIExtendedLabel 	SkillNameMiddle;
		[SerializeField]
		private UIExtendedLabel 	SkillNameBody;
		[SerializeField]
		private UIExtendedLabel 	SkillDescriptionBody;
		[SerializeField]
		private UITexture 			SkillIconBody;
		[SerializeField]
		private UIExtendedLabel 	SkillLevelBody;
		
		[SerializeField]
		private UISprite 			m_baseClassImage;
		[SerializeField]
		private UIExtendedLabel		m_baseClassName;
		[SerializeField]
		private UISprite			m_extendedClassImage;
		[SerializeField]
		private UIExtendedLabel		m_extendedClassName;
		
		[SerializeField]
		private SkillWheelAnimationHandler m_animationHandler;
		
		/// <summary>
		/// Kept so the next click can reverse this model's highlight tween.
		/// </summary>
		private SkillModel m_lastClickedSkillModel;
		/// <summary>
		/// Kept so the next slot click can restore this slot's unpressed icon and clear its
		/// highlight.
		/// </summary>
		private SkillWheelButton m_lastClickedSkillWheelButton;
		
		/// <summary>
		/// Pending half of a swap; SwapSkills keeps whichever half a click did not supply, so a
		/// model and a slot can be picked in either order.
		/// </summary>
		private SkillModel m_currentSkillModel;
		private SkillWheelButton m_currentSkillWheelButton;
		
		/// <summary>
		/// Lets UndoChanges choose between reverting local edits and closing the screen; any model
		/// or slot click sets it.
		/// </summary>
		private bool m_changesDone;
		
		/// <summary>
		/// Every model shares one click handler and every slot shares another; each handler finds
		/// its sender through UIEventTrigger.current.
		/// </summary>
		protected override void OnScreenInit()
		{
			EventDelegate.Add(m_DeactivationButton.onClick, this.DeactivateSkillWheel);
			EventDelegate.Add(m_screen.onActivate, this.ActivateSkillWheel);
			EventDelegate.Add(m_screen.onDeActivate, this.OnScreenDeactivate);
			EventDelegate.Add(m_undoChangesButton.onClick, this.UndoChanges);

			for(int i = 0; i < m_skillWheelModels.Count; i++)
			{
				EventDelegate.Add(m_skillWheelModels[i].EventTrigger.onClick, this.ClickedSkillModel);
			}

			for(int i = 0; i < m_skillWheelButtons.Count; i++)
			{
				EventDelegate.Add(m_skillWheelButtons[i].EventTrigger.onClick, this.ClickedSkillWheelButton);
			}
		}
		
		protected override void OnScreenDestroy()
		{

			// Unity's bool conversion is false for a null or destroyed screen object, so its
			// events are only unhooked while it still exists.
			if(m_screen)
			{
				EventDelegate.Remove(m_screen.onActivate, this.ActivateSkillWheel);
				EventDelegate.Remove(m_screen.onDeActivate, this.OnScreenDeactivate);
			}

			EventDelegate.Remove(m_DeactivationButton.onClick, this.DeactivateSkillWheel);
			EventDelegate.Remove(m_undoChangesButton.onClick, this.UndoChanges);
			
			for(int i = 0; i < m_skillWheelModels.Count; i++)
			{
				EventDelegate.Remove(m_skillWheelModels[i].EventTrigger.onClick, this.ClickedSkillModel);
			}
			// The lists are cleared only after every handler is removed, because the removal loops
			// need the entries.
			m_skillWheelModels.Clear();

			for(int i = 0; i < m_skillWheelButtons.Count; i++)
			{
				EventDelegate.Remove(m_skillWheelButtons[i].EventTrigger.onClick, this.ClickedSkillWheelButton);
			}
			m_skillWheelButtons.Clear();
		}
		
		/// <summary>
		/// Resets the detail panel and the dirty flag, then rebuilds models and slots from the
		/// profile.
		/// </summary>
		private void ActivateSkillWheel()
		{
			m_changesDone = false;

			SkillNameMiddle.text = string.Empty;
			SkillNameBody.text = string.Empty;
			SkillDescriptionBody.text = LocalizationManager.Instance.Get(StringId.m_DisplayNone);
			SkillIconBody.ClearTexture();
			SkillLevelBody.text = string.Empty;

			ResetAndPlayWheelAnimation();
			
			m_animationHandler.GetElementsAndPlayAnimations();

			UpdateDataAndRepresentation();

			// Subscribed here and removed in OnScreenDeactivate, so profile changes refresh the
			// wheel only while the screen is active.
			StateManager.Instance.ProfileManager.OnProfileUpdate.Add(OnProfileUpdated);
		}
		
		private void OnScreenDeactivate()
		{
			StateManager.Instance.ProfileManager.OnProfileUpdate.Remove(OnProfileUpdated);
		}
		
		/// <summary>
		/// Commits the slots to the profile and saves them, which makes this the only place local
		/// edits reach the profile.
		/// </summary>
		private void DeactivateSkillWheel()
		{
			// The profile's entry list is emptied first so the loop below can rebuild it from the
			// slots alone.
			Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(StateManager.Instance.ProfileManager.CurrentAssassin.skillWheel.entries);

			for (int i = 0; i < m_skillWheelButtons.Count; i++)
			{
				// Only filled, unlocked slots are stored; the unbraced if guards just this line,
				// so the highlight reset below runs for every slot.
				if(m_skillWheelButtons[i].empty == false && m_skillWheelButtons[i].locked == false)
				StateManager.Instance.ProfileManager.CurrentAssassin.skillWheel.entries = StateManager.Instance.ProfileManager.CurrentAssassin.skillWheel.entries.Add(m_skillWheelButtons[i].entry);
				m_skillWheelButtons[i].Highlight.alpha = 0;
			}

			m_currentSkillModel = null;
			m_currentSkillWheelButton = null;

			SendDataAsynchronous();
		}
		
		private void ResetAndPlayWheelAnimation()
		{
			m_SkillWheelContainer.gameObject.SetActive(true);
		}

		public override void OnBackKey()
		{
			UndoChanges();
		}
		
		/// <summary>
		/// Works in two steps: the first back press after any edit reloads the slots from the
		/// unchanged profile, and the next one closes the screen.
		/// </summary>
		private void UndoChanges()
		{
			if( m_changesDone )
			{
				DeactivateAllHighLights();

				m_currentSkillModel 		 = null;
				m_currentSkillWheelButton 	 = null;

				// Slot edits live only on the buttons' entry objects, so rebuilding from the
				// profile here discards them.
				UpdateDataAndRepresentation();
				
				UpdateDisplay(0, true, Avatar.EClassTypeId.None);
				
				m_changesDone = false;

				AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_backcancel);
			}
			else
			{
				CloseScreen();

				AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_backcancel);
			}
			
			SkillNameMiddle.text = string.Empty;
			SkillNameBody.text = string.Empty;
			SkillDescriptionBody.text = LocalizationManager.Instance.Get(StringId.m_DisplayNone);
			SkillIconBody.mainTexture = null;
			SkillLevelBody.text = string.Empty;
		}

		private void OnProfileUpdated(params object[] _params)
		{
			UpdateDataAndRepresentation();
		}
		
		/// <summary>
		/// Refreshes the class headers, enables or greys out the extended models, fills models from
		/// the assassin's skill levels, and matches profile entries to slots by position. When no
		/// current assassin exists, nothing is changed.
		/// </summary>
		private void UpdateDataAndRepresentation()
		{
			Avatar activeAssassin = null;
			SkillWheel skillWheel = null;

			if(StateManager.Instance.ProfileManager.CurrentAssassin != null)
			{
				activeAssassin = StateManager.Instance.ProfileManager.CurrentAssassin;
				
				if(StateManager.Instance.ProfileManager.CurrentAssassin.skillWheel != null)
				{
					skillWheel = activeAssassin.skillWheel;
				}
			}

			if(activeAssassin != null)
			{
				// There is no None case here, so for any class outside these four the header keeps
				// whatever it showed before.
				switch (activeAssassin.classTypeId)
				{
					case Avatar.EClassTypeId.Berserk:
						m_baseClassImage.spriteName = "aUI_img_chrDual_baserker";
						m_baseClassName.text = LocalizationManager.Instance.Get(StringId.m_CharacterBerserkHeader);
						break;
					
					case Avatar.EClassTypeId.Shadowblade:
						m_baseClassImage.spriteName = "aUI_img_chrDual_shadowblade";
						m_baseClassName.text = LocalizationManager.Instance.Get(StringId.m_CharacterShadowbladeHeader);
						break;
					
					case Avatar.EClassTypeId.Thief:
						m_baseClassImage.spriteName = "aUI_img_chrDual_thief";
						m_baseClassName.text =  LocalizationManager.Instance.Get(StringId.m_CharacterThiefHeader);
						break;
					
					case Avatar.EClassTypeId.Trickster:
						m_baseClassImage.spriteName = "aUI_img_chrDual_trickster";
						m_baseClassName.text = LocalizationManager.Instance.Get(StringId.m_CharacterTricksterHeader);
						break;
				}
				
				switch (activeAssassin.extendedClassTypeId)
				{
					case Avatar.EClassTypeId.None:
						m_extendedClassImage.spriteName = "aUI_img_chrDual_empty";
						m_extendedClassName.text = LocalizationManager.Instance.Get(StringId.m_NotAssigned);
						break;
					
					case Avatar.EClassTypeId.Berserk:
						m_extendedClassImage.spriteName = "aUI_img_chrDual_baserker";
						m_extendedClassName.text = LocalizationManager.Instance.Get(StringId.m_CharacterBerserkHeader);
						break;
					
					case Avatar.EClassTypeId.Shadowblade:
						m_extendedClassImage.spriteName = "aUI_img_chrDual_shadowblade";
						m_extendedClassName.text = LocalizationManager.Instance.Get(StringId.m_CharacterShadowbladeHeader);
						break;
					
					case Avatar.EClassTypeId.Thief:
						m_extendedClassImage.spriteName = "aUI_img_chrDual_thief";
						m_extendedClassName.text = LocalizationManager.Instance.Get(StringId.m_CharacterThiefHeader);
						break;
					
					case Avatar.EClassTypeId.Trickster:
						m_extendedClassImage.spriteName = "aUI_img_chrDual_trickster";
						m_extendedClassName.text = LocalizationManager.Instance.Get(StringId.m_CharacterTricksterHeader);
						break;
				}
				
				if(activeAssassin.extendedClassTypeId != Avatar.EClassTypeId.None)
				{
					//enable extendedClass
                    m_extendedClassUnlocked = true;
                    
                    // Index 4 is the first extended-class model.
                    for (int i = 4; i < m_skillWheelModels.Count; i++)
                    {
                        m_skillWheelModels[i].Collider.enabled = true;
                        m_skillWheelModels[i].Background.color = Color.white;
                        m_skillWheelModels[i].Level.gameObject.SetActive(true);
                    }
				}
				else
				{
					//disable extendedClass
                    m_extendedClassUnlocked = false;
                    
                    for (int i = 4; i < m_skillWheelModels.Count; i++)
                    {
                        m_skillWheelModels[i].Collider.enabled = false;
                        // Greys locked extended models; a 120 of 255 gray marks them as
                        // unavailable while their colliders stay off.
                        m_skillWheelModels[i].Background.color = new Color32(120, 120, 120, 255);
                        m_skillWheelModels[i].Level.gameObject.SetActive(false);
					}
				}
				
				SkillData[][] baseSkills = activeAssassin.GetSkills(true);
				SkillData[][] advSkills = activeAssassin.GetSkills(false);
				
				// Example: model 6 reads advSkills[2][0] and model 1 reads baseSkills[1][0]; only
				// the first entry of each inner array is used.
				for(int i = 0; i < m_skillWheelModels.Count; i++)
				{
					SkillModel skillModel = m_skillWheelModels[i];

					skillModel.GoldenFrame.alpha = 0;
					
					SkillData[][] skills = i < 4 ? baseSkills : advSkills;
					
					// An unlearned skill (level 0) or any extended model while the extended class
					// is missing is reset to an empty model.
					if( (i >= 4 && !m_extendedClassUnlocked) || skills[i % 4][0].Level == 0)
					{
						skillModel.ResetSkillModel();					
					}
					else
					{
						// A maxed skill shows the golden frame in place of a level number.
						if(skills[i % 4][0].Level == UIConstants.MAX_SKILL_LEVEL)
						{
							skillModel.GoldenFrame.alpha = 1;
							skillModel.Level.gameObject.SetActive(false);
						}
						else
						{
							skillModel.Level.gameObject.SetActive(true);
							skillModel.Level.text = skills[i % 4][0].Level.ToString();
						}

						skillModel.ClassTypeID = skills[i % 4][0].AvatarType;
						skillModel.TierID = skills[i % 4][0].TierId;
						skillModel.Collider.enabled = true;

						skillModel.SkillIcon.SetIcon(skillModel.TierID, skillModel.ClassTypeID);
					}
				}
				
				for(int i = 0; i < m_skillWheelButtons.Count; i++)
				{
					m_skillWheelButtons[i].entry = null;

					if(skillWheel != null)
					{
						// The first entry whose position equals the slot's Index fills it; later
						// entries with the same position are skipped by the break.
						for(int n = 0; n < skillWheel.entries.Length; n++)
						{
							if(skillWheel.entries[n].position == m_skillWheelButtons[i].Index)
							{
								m_skillWheelButtons[i].entry = skillWheel.entries[n];

								m_skillWheelButtons[i].SkillIcon.SetIcon(m_skillWheelButtons[i].entry.tierId, m_skillWheelButtons[i].entry.classType);
								break;
							}
						}
					}
					
					m_skillWheelButtons[i].empty = m_skillWheelButtons[i].entry == null;
					
					if(m_skillWheelButtons[i].empty)
					{
						m_skillWheelButtons[i].SkillIcon.ClearTexture();
					}

					// Slots 5 and 6 always show fixed skills, so they are marked filled whatever
					// the profile holds.
					if(m_skillWheelButtons[i].Index == 5)
					{
						ISkillDefinition definition = Helpers.GetDefinition(EnumExtensions.ToEnum<SkillTypes>("Eagle_Vision"));
						m_skillWheelButtons[i].SkillIcon.mainTexture = definition.IconUp.AccessObject<Texture2D>();
						m_skillWheelButtons[i].empty = false;
					}

					if(m_skillWheelButtons[i].Index == 6)
					{
						ISkillDefinition definition = Helpers.GetDefinition(EnumExtensions.ToEnum<SkillTypes>("Call_Hireling"));
						m_skillWheelButtons[i].SkillIcon.mainTexture = definition.IconUp.AccessObject<Texture2D>();
						m_skillWheelButtons[i].empty = false;
					}
				}
			}
		}
		
		/// <summary>
		/// Highlights the clicked model, un-highlights the previous one, offers the model to
		/// SwapSkills and shows its details.
		/// </summary>
		private void ClickedSkillModel()
		{
			m_changesDone = true;
			
			if(m_lastClickedSkillModel != null)
				m_lastClickedSkillModel.Highlight.PlayReverse();

			SkillModel skillModel = UIEventTrigger.current.GetComponent<SkillModel>();
			skillModel.Highlight.ResetToBeginning();
			skillModel.Highlight.PlayForward();
			
			SwapSkills(skillModel, null);
			UpdateDisplay(skillModel.TierID, false, skillModel.ClassTypeID);
			
			m_lastClickedSkillModel = skillModel;
		}
		
		/// <summary>
		/// Restores the previous slot to its unpressed icon (IconUp, or SetIcon without the pressed
		/// flag), then shows the clicked slot with its pressed icon and passes it to SwapSkills.
		/// </summary>
		private void ClickedSkillWheelButton()
		{
			m_changesDone = true;
			
			if(m_lastClickedSkillWheelButton != null)
			{
				if (!m_lastClickedSkillWheelButton.empty)
				{
					if(m_lastClickedSkillWheelButton.locked)
					{
						ISkillDefinition definition = null;
						
						if(m_lastClickedSkillWheelButton.Index == 5)
						{
							definition = Helpers.GetDefinition(EnumExtensions.ToEnum<SkillTypes>("Eagle_Vision"));
						}

						if(m_lastClickedSkillWheelButton.Index == 6)
						{
							definition = Helpers.GetDefinition(EnumExtensions.ToEnum<SkillTypes>("Call_Hireling"));
						}
						
						m_lastClickedSkillWheelButton.SkillIcon.mainTexture = definition.IconUp.AccessObject<Texture2D>();
					}
					else
					{
						m_lastClickedSkillWheelButton.SkillIcon.SetIcon(m_lastClickedSkillWheelButton.entry.tierId, m_lastClickedSkillWheelButton.entry.classType);
					}
				}
				m_lastClickedSkillWheelButton.Highlight.alpha = 0;
				if(m_lastClickedSkillWheelButton.HighLightTween.value > 0)
				{
					m_lastClickedSkillWheelButton.HighLightTween.PlayReverse();
				}
			}

			SkillWheelButton skillWheelButton = UIEventTrigger.current.GetComponent<SkillWheelButton>();
			skillWheelButton.Highlight.alpha = 1;
			
			if(!skillWheelButton.empty)
			{

				skillWheelButton.HighLightTween.ResetToBeginning();
				skillWheelButton.HighLightTween.PlayForward();
				
				if( skillWheelButton.locked )
				{
					ISkillDefinition definition = null;
					
					if(skillWheelButton.Index == 5)
					{
						definition = Helpers.GetDefinition(EnumExtensions.ToEnum<SkillTypes>("Eagle_Vision"));
					}
					
					if(skillWheelButton.Index == 6)
					{
						definition = Helpers.GetDefinition(EnumExtensions.ToEnum<SkillTypes>("Call_Hireling"));
					}
					
					skillWheelButton.SkillIcon.mainTexture = definition.IconDown.AccessObject<Texture2D>();
				}
				else
				{
					skillWheelButton.SkillIcon.SetIcon(skillWheelButton.entry.tierId, true, skillWheelButton.entry.classType);
				}
			}
			
			SwapSkills(null,skillWheelButton);
			
			// Slots below 5 show details for their assigned skill or an empty panel; slots 5 and 6
			// pass their Index, which UpdateDisplay resolves to a fixed skill.
			if(skillWheelButton.Index < 5)
			{
				if(!skillWheelButton.empty)
				{	
					UpdateDisplay(skillWheelButton.entry.tierId, false, skillWheelButton.entry.classType);
				}
				else
				{
					UpdateDisplay(0, true, Avatar.EClassTypeId.None);
				}
			}
			else
			{
				UpdateDisplay(skillWheelButton.Index, false, Avatar.EClassTypeId.None);
			}
			
			m_lastClickedSkillWheelButton = skillWheelButton;
		}
		
		/// <summary>
		/// Either argument may be null, in which case the stored pending value is kept. A swap runs
		/// only when both are set and the slot's Index is below 5, so the fixed slots never take a
		/// skill.
		/// </summary>
		private void SwapSkills(SkillModel _skillModel, SkillWheelButton _skillWheelButton)
		{
			m_currentSkillModel = _skillModel ?? m_currentSkillModel;
			m_currentSkillWheelButton = _skillWheelButton ?? m_currentSkillWheelButton;
			
			if(m_currentSkillModel != null && m_currentSkillWheelButton != null && m_currentSkillWheelButton.Index < 5)
			{
				// Clears every slot already holding the same tier and class, so one skill sits in
				// at most one slot after the swap.
				for(int i = 0; i < m_skillWheelButtons.Count; i++)
				{
					if(m_skillWheelButtons[i].entry != null)
					{
						if(m_skillWheelButtons[i].entry.tierId == m_currentSkillModel.TierID && m_skillWheelButtons[i].entry.classType == m_currentSkillModel.ClassTypeID)
						{
							m_skillWheelButtons[i].empty = true;
							m_skillWheelButtons[i].entry = null;
							m_skillWheelButtons[i].SkillIcon.ClearTexture();
						}
					}
				}
				
				m_currentSkillWheelButton.entry = new SkillWheelEntry();
				
				m_currentSkillWheelButton.entry.tierId = m_currentSkillModel.TierID;
				m_currentSkillWheelButton.entry.classType = m_currentSkillModel.ClassTypeID;
				m_currentSkillWheelButton.entry.position = m_currentSkillWheelButton.Index;
				
				m_currentSkillWheelButton.empty = false;
				m_currentSkillWheelButton.SkillIcon.SetIcon(m_currentSkillWheelButton.entry.tierId, m_currentSkillWheelButton.entry.classType);
				
				m_currentSkillModel.SkillIcon.SetIcon(m_currentSkillModel.TierID, m_currentSkillModel.ClassTypeID);

				AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_subaccept);
				
				// Both halves are cleared so the next assignment needs a fresh model and slot.
				m_currentSkillModel = null;
				m_currentSkillWheelButton = null;
			}
		}
		
		/// <summary>
		/// Values below 5 are treated as tier IDs with classType and looked up with the skill's
		/// level. Values 5 and 6 are slot indices for the fixed skills, and empty clears the panel.
		/// </summary>
		private void UpdateDisplay(int tierIDorIndex, bool empty, Avatar.EClassTypeId classType)
		{	
			if(!empty)
			{
				ISkillDefinition definition = null;

				if(tierIDorIndex < 5)
				{
					// An unlearned skill has level 0, so its definition is looked up at level 1 to
					// still show a description.
					definition = SolraDor.Utils.Singleton<Assets.Scripts.Mission.Definitions.SkillData>.Instance.GetDefinition((string)(UIStringType)SkillWheelExtensions.GetSkillID(tierIDorIndex, classType), SkillWheelExtensions.GetSkillLevel(tierIDorIndex, classType) > 0 ? SkillWheelExtensions.GetSkillLevel(tierIDorIndex, classType) : 1);
				}
				
				if(tierIDorIndex == 5)
				{
					definition = Helpers.GetDefinition(EnumExtensions.ToEnum<SkillTypes>("Eagle_Vision"));
				}
				
				if(tierIDorIndex == 6)
				{
					definition = Helpers.GetDefinition(EnumExtensions.ToEnum<SkillTypes>("Call_Hireling"));
				}
				
				SkillNameMiddle.text = LocalizationManager.Instance.Get((StringId)definition.NameLocaKey.Key);
				SkillNameBody.text = ((Color)UIDataMapper.UITextColors.SkillColor).ToNGUIColorString() + LocalizationManager.Instance.Get((StringId)definition.NameLocaKey.Key);

				var ruleDefinition = definition.RuleDefinition;

				// The "rank" placeholder gets the current level, which can be 0 even though the
				// definition above was fetched for level 1.
				var dict = new StringMapper() { { "rank", SkillWheelExtensions.GetSkillLevel(tierIDorIndex, classType)} };
				dict.Append(ruleDefinition.GetStringMapperForRules((StringId)definition.DescriptionLocaKey.Key));
				SkillDescriptionBody.text = LocalizationManager.Instance.Get((StringId)definition.DescriptionLocaKey.Key, dict);
				
				SkillIconBody.mainTexture = definition.IconUp.AccessObject<Texture2D>();
				
				if(tierIDorIndex < 5)
				{
					// Example: a skill at level 3 shows "3 / " followed by MAX_SKILL_LEVEL.
					SkillLevelBody.text = SkillWheelExtensions.GetSkillLevel(tierIDorIndex, classType) + " / " + UIConstants.MAX_SKILL_LEVEL;
				}
				else
				{
					SkillLevelBody.text = string.Empty;
				}
			}
			else
			{
				SkillNameMiddle.text = string.Empty;
				SkillNameBody.text = string.Empty;
				SkillDescriptionBody.text = SkillDescriptionBody.text = LocalizationManager.Instance.Get(StringId.m_DisplayNone);
				SkillLevelBody.text = string.Empty;
				SkillIconBody.ClearTexture();
			}
		}

		/// <summary>
		/// The assassin and wheel are read before the request starts, so the callback sends the
		/// objects present at commit time.
		/// </summary>
		void SendDataAsynchronous()
		{
            Avatar	 currentAssassin    = StateManager.Instance.ProfileManager.CurrentAssassin;
            SkillWheel currentSkillwheel	= StateManager.Instance.ProfileManager.CurrentAssassin.skillWheel;

            UINetworkAdaptor.BlockedNetworkRequest(
				_asyncResult =>
				{
					StateManager.Instance.ProfileManager.UpdateSkillWheel(currentAssassin.id, currentSkillwheel, _asyncResult);
				},
				null,
				_result =>
				{
					// On an error the screen stays open with the committed entries still in the
					// profile.
					if(!_result.IsError())
					{ 
                        CloseScreen();
					}
				}
			);
		}

		/// <summary>
		/// Zeroes every slot highlight and tween value directly, with no reverse animation, and
		/// resets the last clicked model's highlight.
		/// </summary>
		void DeactivateAllHighLights()
		{
			for (int i = 0; i < m_skillWheelButtons.Count; i++)
			{
				m_skillWheelButtons[i].Highlight.alpha = 0;
				m_skillWheelButtons[i].HighLightTween.value = 0;
			}

			if(m_lastClickedSkillModel != null)
				m_lastClickedSkillModel.Highlight.ResetToBeginning();
		}

		/// <summary>
		/// Returns to the previous screen and restores the menu bars, then clears highlights so the
		/// next opening starts unmarked.
		/// </summary>
		void CloseScreen()
		{
			EScreenID lastScreen = UIScreenManager.Instance.PreviousScreen.ScreenId;
            UIScreenManager.Instance.ChangeScreen(lastScreen, new UITweenHandle(null, null));
			OptionsMenuNavigation.OverlayMenuClosed();
			UIScreenManager.Instance.SceneData.UIMenuBars.Show();

			DeactivateAllHighLights();
		}
	}
}
