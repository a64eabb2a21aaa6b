/*
 * Shows a small preview of the current assassin's skill wheel on its parent screen, hidden for
 * ECLASS_1 assassins unless UiMain.UIForceShowSkillWheelInAnimus is set. When the screen activates
 * it sets visibility, subscribes to assassin changes and to the skill wheel screen's deactivation,
 * then refreshes the icons; when it deactivates, those subscriptions are removed. A refresh runs
 * as a coroutine that waits for the end of the frame, clears every slot, places each wheel entry's
 * icon by its position, then fills slots 4 and 5 with two fixed skills.
 */
using System.Collections;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using SharedBaseLib.Core;
using SolraDor.Utils.Extensions;
using UnityEngine;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Definitions.SkillData;
namespace Assets.Scripts.UI.SkillWheelImplementation {
    using Helpers = Assets.Scripts.Mission.Logic.Helpers;
    public class SkillWheelPreview : UIScreenChild
    {
        [SerializeField]
        private List<SkillWheelPreviewModel> m_previewModels;

        /// <summary>
        /// Added in this order so that UpdatePreview's activeInHierarchy check sees the visibility
        /// UpdateVisibility has just set.
        /// </summary>
        protected override void OnScreenInit()
        {
            EventDelegate.Add(m_screen.onActivate, UpdateVisibility);
            EventDelegate.Add(m_screen.onActivate, AddEventDelegate);
            EventDelegate.Add(m_screen.onActivate, UpdatePreview);

            EventDelegate.Add(m_screen.onDeActivate, RemoveEventDelegate);
        }

        protected override void OnScreenDestroy()
        {
            // m_screen can already be null during destruction, so removal is guarded.
            if (m_screen != null)
            {
                EventDelegate.Remove(m_screen.onActivate, UpdateVisibility);
                EventDelegate.Remove(m_screen.onActivate, AddEventDelegate);
                EventDelegate.Remove(m_screen.onActivate, UpdatePreview);
                EventDelegate.Remove(m_screen.onDeActivate, RemoveEventDelegate);
            }
        }

        void UpdateVisibility()
        {
            AcierProtocol.Assassin assassin = StateManager.Instance.ProfileManager.CurrentAssassin;

            bool visibility = UiMain.UIForceShowSkillWheelInAnimus || (assassin != null && assassin.extendedClassTypeId != AcierProtocol.Assassin.EClassTypeId.ECLASS_1);

            gameObject.SetActive(visibility);
        }

        void AddEventDelegate()
        {
            StateManager.Instance.ProfileManager.OnAssassinChange.Add(OnProfileUpdate);
            // Refreshes the preview whenever the AssassinSkillWheel screen deactivates.
            EventDelegate.Add(UIScreenManager.Instance.GetScreen(EScreenID.AssassinSkillWheel).onDeActivate, UpdatePreview);

        }




        void RemoveEventDelegate()
        {
            StateManager.Instance.ProfileManager.OnAssassinChange.Remove(OnProfileUpdate);
            var screen = UIScreenManager.Instance.GetScreen(EScreenID.AssassinSkillWheel);
            // GetScreen can return null here, so the removal is guarded.
            if (screen != null)
            {
                EventDelegate.Remove(screen.onDeActivate, UpdatePreview);
            }
        }

        /// <summary>
        /// The parameters are ignored; they only match the signature that OnAssassinChange expects.
        /// </summary>
        void OnProfileUpdate(params object[] _params)
        {
            UpdateVisibility();
            UpdatePreview();
        }

        void UpdatePreview()
        {
            // Unity cannot start a coroutine on an inactive object, and a hidden preview needs no
            // refresh.
            if(gameObject.activeInHierarchy)
                StartCoroutine(UseData());
        }

        IEnumerator UseData()
        {
            if (StateManager.Instance.ProfileManager.CurrentAssassin == null)
                yield break;

            yield return new WaitForEndOfFrame();

            // The wheel is read after the wait, so it reflects the assassin at the end of the
            // frame.
            SkillWheel skillWheel = StateManager.Instance.ProfileManager.CurrentAssassin.skillWheel;

            for (int i = 0; i < m_previewModels.Count; ++i)
            {
                // Every slot is cleared first, so a slot with no wheel entry stays empty.
                m_previewModels[i].SkillIcon.ClearTexture();
            }


            for (int i = 0; i < skillWheel.entries.Length; ++i)
            {
                // Positions are 1-based: an entry at position 3 goes into m_previewModels[2], so
                // each position must lie between 1 and the list count.
                SkillWheelExtensions.SetIcon(m_previewModels[skillWheel.entries[i].position - 1].SkillIcon, skillWheel.entries[i].tierId, skillWheel.entries[i].classType);
            }

          
            // Slots 4 and 5 always get these two fixed skills, replacing any entry at position 5
            // or 6, so the list needs at least six models.
            m_previewModels[4].SkillIcon.mainTexture = Helpers.GetDefinition("Call_Hireling".ToEnum<SkillTypes>()).IconUp.AccessObject<Texture2D>();
            m_previewModels[5].SkillIcon.mainTexture = Helpers.GetDefinition("Eagle_Vision".ToEnum<SkillTypes>()).IconUp.AccessObject<Texture2D>();
        }      
    }
}
