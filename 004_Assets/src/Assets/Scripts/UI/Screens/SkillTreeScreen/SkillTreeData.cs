/*
 * Shared state for the skill tree screen. It holds the selected class, the preview class and the
 * selected skill, reads the current assassin from the StateManager singleton, and raises NGUI
 * event lists that the slot and points handlers subscribe to. Skill lookups walk a jagged array
 * indexed by class (0 primary, 1 secondary), then tier, then skill position. Here "primary" means
 * the selected class equals the assassin's own class. Point totals go through a profile facade
 * that can be swapped for a mock, and the UI learns of changes only through the events raised by
 * the setters, Update and SelectedSkillTrained.
 */
using SolraDor.Utils;
using System.Collections.Generic;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using AcierProtocol;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
    public class SkillTreeData : ISkillTreeProfileFacade
    {
        private UISkillId m_selectedSkill;
        /// <summary>
        /// Both start as NONE, so until SelectedClass is assigned, PrimarySelected is false unless
        /// the assassin's class is also NONE.
        /// </summary>
        private Assassin.EClassTypeId m_previewClass = Assassin.EClassTypeId.NONE;
        private Assassin.EClassTypeId m_selectedClass = Assassin.EClassTypeId.NONE;

         /// <summary>
         /// The real facade is built around this instance, and m_currentProfileFacade points at
         /// either it or the mock.
         /// </summary>
         private readonly ISkillTreeProfileFacade m_profileFacade;
        private readonly SkillTreeProfileFacadeMock m_profileFacadeMock;
        private ISkillTreeProfileFacade m_currentProfileFacade;

        public List<EventDelegate> onDataChanged = new List<EventDelegate>();
        public List<EventDelegate> onClassSelectionChanged = new List<EventDelegate>();
        public List<EventDelegate> onClassPreviewChanged = new List<EventDelegate>();
        public List<EventDelegate> onSkillSelectionChange = new List<EventDelegate>();
        public List<EventDelegate> onSkillTrained = new List<EventDelegate>();
        
        public SkillTreeData()
        {
            m_profileFacade = new SkillTreeProfileFacade(this);
            m_profileFacadeMock = new SkillTreeProfileFacadeMock();
            m_currentProfileFacade = m_profileFacade;
        }    

        #region Colors
        public Color MaxLevelColor { get; set; }
        public Color NextLevelColor { get; set; }
        public Color ValueColor { get; set; }
        #endregion

        /// <summary>
        /// True when reads go to the mock. Assigning either value also replaces the null that Clear
        /// leaves behind.
        /// </summary>
        public bool UseProfileFacadeMock
        {
            get { return m_currentProfileFacade == m_profileFacadeMock; }
            set { m_currentProfileFacade = value ? m_profileFacadeMock : m_profileFacade; }
        }

        public SkillTreeProfileFacadeMock ProfileFacadeMock
        {
            get { return m_profileFacadeMock; }
        }

        public int SkillPoints
        {
            get { return m_currentProfileFacade.SkillPoints; }
        }

        public int PointsSpent
        {
            get { return m_currentProfileFacade.PointsSpent; }
        }

        /// <summary>
        /// Highest level times points per level-up; for example, a max level of 30 with 2 points
        /// each gives 60.
        /// </summary>
        public int MaxSkillPoints
        {
            get
            {
                return Singleton<StateManager>.Instance.TemplateManager.XpPerLevelTable.GetMaxLevel()*Singleton<StateManager>.Instance.TemplateManager.Globals
                    .numSkillpointsPerLevelup;
            }
        }

        /// <summary>
        /// True only when no points remain and at least MaxSkillPoints have been spent.
        /// </summary>
        public bool HasSpentMaxSkillPoints
        {
            get { return SkillPoints == 0 && !(PointsSpent < MaxSkillPoints); }
        }

        /// <summary>
        /// Reads Assassin.skillPoints directly rather than SkillPoints, so switching to the mock
        /// facade does not change this check. The tier is looked up in the primary or secondary
        /// class according to PrimarySelected.
        /// </summary>
        public bool CanTrain
        {
            get
            {
                if (SelectedSkill == null || !SelectedSkill.Valid)  return false; // no selected skill, skip

                var skill = GetSkill(SelectedSkill);
                var tier = Assassin.GetTier(skill.TierId, PrimarySelected ? AssassinSkillInTraining.SkillClass.PRIMARY : AssassinSkillInTraining.SkillClass.SECONDARY);
                if (tier.Locked()) return false; // if skill's row is locked, skip

                var canTrain = Assassin.skillPoints > 0;     // do we have skill points remaining?
                canTrain &= skill.Level < UIConstants.MAX_SKILL_LEVEL;                // is skill already max level?
                canTrain &= !skill.Locked;                   // is skill already unlocked?
                return canTrain;
            }
        }

        public Assassin.EClassTypeId PrimaryClass
        {
            get { return Assassin.classTypeId; }
        }

        public Assassin.EClassTypeId SecondaryClass
        {
            get { return Assassin.extendedClassTypeId; }
        }

        /// <summary>
        /// This setter and SelectedClass's raise their event on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        public Assassin.EClassTypeId PreviewClass
        {
            get { return m_previewClass; }
            set 
            { 
                m_previewClass = value;
                EventDelegate.Execute(onClassPreviewChanged);
            }
        }

        public Assassin.EClassTypeId SelectedClass
        {
            get { return m_selectedClass; }
            set 
            { 
                m_selectedClass = value;
                EventDelegate.Execute(onClassSelectionChanged);
            }
        }

        /// <summary>
        /// Plain flag that raises no event; SkillPointsHandler reads it to turn reset off.
        /// </summary>
        public bool IsSecondClassPreviewShown { get; set; }

        public bool PrimarySelected
        {
            get { return this.SelectedClass == this.PrimaryClass; }          
        }

        public int PointsUntillSecondClass
        {
            get { return Assassin.pointsToSpendForExtendedClass; }
        }

        public Assassin Assassin
        {
            get
            {
                return Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin;
            }
        }
           
        /// <summary>
        /// Raises onDataChanged, which makes every subscribed handler refresh.
        /// </summary>
        public void Update()
        {
            EventDelegate.Execute(onDataChanged);
        }

        /// <summary>
        /// Subscribed slots compare their skill with SelectedSkill to decide whether to animate, so
        /// the selection must be set before this call.
        /// </summary>
        public void SelectedSkillTrained()
        {
            EventDelegate.Execute(onSkillTrained);
        }
        
        public SkillData[][][] GetSkills()
        {
            return Assassin.GetSkills();
        }

        /// <summary>
        /// Index 0 holds the primary-class tiers and index 1 the secondary-class tiers.
        /// </summary>
        public SkillData[][] GetSkills(bool _primary)
        {
            return GetSkills()[_primary ? 0 : 1];
        }

        public SkillData[] GetSkills(bool _primary, int _tierIndex)
        {
            var primary = GetSkills(_primary);
            return primary[_tierIndex];
        }

        public SkillData GetSkill(bool _primary, int _tierIndex, int _skillIndex)
        {
            return GetSkills(_primary, _tierIndex)[_skillIndex];
        }

        /// <summary>
        /// Uses the type's integer value as the skill position within the tier.
        /// </summary>
        public SkillData GetSkill(bool _primary, int _tierIndex, AssassinSkillInTraining.SkillType _type)
        {
            return GetSkill(_primary, _tierIndex, (int)_type);
        }

        public UISkillId SelectedSkill
        {
            get { return m_selectedSkill; }
            set 
            {
                if (value == SelectedSkill) return; // do not trigger event if same is set
                m_selectedSkill = value; 
                EventDelegate.Execute(onSkillSelectionChange);
            }
        }

        /// <summary>
        /// Null when nothing valid is selected, and also when no skill matches the id.
        /// </summary>
        public SkillData SelectedSkillData
        {
            get
            {
                var selectedSkill = SelectedSkill;
                if (selectedSkill == null || !selectedSkill.Valid) return null;
                return GetSkill(selectedSkill);
            }
        }
        
        /// <summary>
        /// True only for a locked skill whose tier, within the selected class, is itself unlocked.
        /// </summary>
        public bool CanUnlockSelectedSkill
        {
            get
            {
                var skillData = SelectedSkillData;
                if (skillData == null || !skillData.Locked) return false;

                AssassinSkillTier_ tier = null;

                if (PrimarySelected)
                {
                    tier = Assassin.GetTier(skillData.TierId,AssassinSkillInTraining.SkillClass.PRIMARY);
                }
                else
                {
                    tier = Assassin.GetTier(skillData.TierId, AssassinSkillInTraining.SkillClass.SECONDARY);
                }

                return !tier.Locked();
            }
        }
        
        /// <summary>
        /// Searches every class and tier in order, skips null rows, and returns the first skill
        /// with an equal id, or null if none matches. Unlike SelectedSkillData, it reads Valid
        /// without a null check, so _skillId must not be null.
        /// </summary>
        public SkillData GetSkill(UISkillId _skillId)
        {
            if (!_skillId.Valid) return null;
            
            foreach (var skillDataArray in GetSkills())
            {
                for(var i = 0; i < skillDataArray.Length; i++)
                {
				    var skillrows = skillDataArray[i];
                    if (skillrows != null)
                    {
                        foreach(var skill in skillrows)
                        {
                            if (skill.SkillId == _skillId) return skill;
                        }
                    }
				}
			}
			return null;
		}

        /// <summary>
        /// Picks the tier from the selected class; the overload below lets the caller choose the
        /// class.
        /// </summary>
        public AssassinSkillTier_ GetTierByIndex(int _index)
        {
            return Assassin.GetTier(PrimarySelected, _index);
        }

        public AssassinSkillTier_ GetTierByIndex(int _index,bool _primarySelected)
        {
            return Assassin.GetTier(_primarySelected, _index);
        }

        /// <summary>
        /// This method, GetTierById and GetCost all read the template definition of the primary or
        /// secondary class according to PrimarySelected.
        /// </summary>
        public AvatarClassDefinitions.AvatarClass.AvatarTier GetAvatarTierByIndex(int _index)
        {
            var definition = Singleton<StateManager>.Instance.TemplateManager.AvatarDefinition.GetDefinitionByType(
                PrimarySelected
                    ? PrimaryClass
                    : SecondaryClass);
            return definition.tiers[_index];
        }

        public AvatarClassDefinitions.AvatarClass.AvatarTier GetTierById(int _id)
        {
            var definition = Singleton<StateManager>.Instance.TemplateManager.AvatarDefinition.GetDefinitionByType(
                PrimarySelected
                    ? PrimaryClass
                    : SecondaryClass);
            return definition.GetSkillTier(_id);
        }

        public TrainingCost GetCost(UISkillId _id,int _rank,Assassin _assassin)
        {
            var definition = Singleton<StateManager>.Instance.TemplateManager.AvatarDefinition.GetDefinitionByType(
                PrimarySelected
                    ? PrimaryClass
                    : SecondaryClass);
            return definition.GetCost(_id,_rank,_assassin);
        }
        
        /// <summary>
        /// Drops every subscriber and the current facade. SkillPoints and PointsSpent then need
        /// UseProfileFacadeMock to be assigned again before use.
        /// </summary>
        public void Clear()
        {
            onDataChanged.Clear();
            onClassSelectionChanged.Clear();
            onClassPreviewChanged.Clear();
            onSkillSelectionChange.Clear();
            onSkillTrained.Clear();
            m_currentProfileFacade = null;
        }
        
    }
}
