/*
 * Tracks one combat participant for the combat UI. Assigning CombatParticipant tears down the
 * previous participant (listener, head icon, annotations, fading health bar) and sets up the new
 * one. Only non-player participants get a HealthBar, started at their health ratio. Incoming
 * CombatUiEvents keep the bar in sync on hits, clear the participant on exit and record
 * attack-preparation timing. Update turns that timing into a combat icon over the stored attack
 * target.
 */
using System;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.UI.Ingame;
using SharedBaseLib.Core;
using SolraDor;
using SolraDor.Messenger;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.Mission.UI.Combat
{
    public class ParticipantHandler
    {
        /// <summary>
        /// Holds annotations added through AddAnnotation. Each one removes itself through
        /// OnRelease, which is why the teardown loop keeps releasing index 0 until the list is
        /// empty.
        /// </summary>
        private readonly BBList<ICombatAnnotation> m_ActiveAnnotations = new BBList<ICombatAnnotation>(4);
        private CombatParticipantProxy m_Participant;
        private float m_attackPreparationDelta;
        private float m_attackPreparationTime;
        private Character m_attackTarget;

        public ParticipantHandler(CombatUI _owner)
        {
            Owner = _owner;
        }

        #region Properties
        private CombatParticipant TargetParticipant { get; set; }

        private CombatUI Owner { get; set; }

        private EntityIcon ActiveAttachment { get; set; }

        internal HealthBar HealthBar { get; private set; }

        public CombatParticipantProxy CombatParticipant
        {
            get { return m_Participant; }
            set
            {
                // Assigning the same participant again does nothing, so the listener is not added
                // twice.
                if (m_Participant != value)
                {
                    if (m_Participant != null)
                    {
                        // Teardown runs before m_Participant changes, because ResetIcon reads the
                        // old CombatParticipant.
                        UiMain.Instance.LogicInterface.RemoveListener<CombatUiEvent>(OnCombatUiEvent);
                        ResetIcon();
                        while (m_ActiveAnnotations.Count > 0)
                        {
                            m_ActiveAnnotations[0].Release();
                        }
                        if (HealthBar != null)
                        {
                            // The bar is not released here. FadeOut lets it fade for a second and
                            // then release itself, even though this handler drops its reference.
                            HealthBar.FadeOut();
                        }
                        HealthBar = null;
                    }

                    m_Participant = value;
                    // Attack preparation is cleared on every change; m_attackTarget is kept.
                    m_attackPreparationDelta = m_attackPreparationTime = 0f;
                    if (m_Participant != null)
                    {
                        UiMain.Instance.LogicInterface.AddListener<CombatUiEvent>(OnCombatUiEvent);
                        DisableIcon();
                        if (m_Participant.IsPlayer == false)
                        {
                            Logic.Components.EntityStats entityStats = m_Participant.Entity.EntityStats;
          // The starting fraction is current health over actual max health, for example 30 / 120 =
          // 0.25.
          HealthBar = Combat.HealthBar.Get(m_Participant.GameEntity, entityStats.Get_float(Logic.Stats.StatTypes.EStatType.Character_Conflict_Health) / entityStats.Get_float(Logic.Stats.StatTypes.EStatType.Character_Conflict_ActualMaxHealth));
                        }
                    }
                }
            }
        }
        #endregion

        public void Update(float _deltaTime)
        {
            if (CombatParticipant == null) return;
            UpdateAttacker();
        }

        internal void DisableIcon()
        {
            EntityIcon icon = CombatParticipant.Character.HeadIcon.IconAttachment;
            // The head icon is made non-interactive during combat; ResetIcon turns it back on.
            icon.SetInteractableKeepAction(false);
        }

        internal void ResetIcon()
        {
            EntityIcon icon = CombatParticipant.Character.HeadIcon.IconAttachment;
            icon.SetIcon(IconMaterial.Invalid, (int)Assets.Scripts.UI.Ingame.Constants.EntityIconPriorities.CombatIcon);
            icon.SetInteractableKeepAction(true);
        }

        private void OnCombatUiEvent(CombatUiEvent _event)
        {
            // Events without a target are ignored, even when they carry a source.
            if (_event.Target == null) return;

            if (_event.Target.Id == CombatParticipant.Entity.Id)
            {
                switch (_event.Type)
                {
                    case CombatUiEvent.EType.Hit:
                        // Hits with a delta near zero leave the bar alone. Otherwise the fraction
                        // is re-read from the stats, not derived from the delta.
                        if(!MathHelper.Approximately(_event.Delta, 0) && HealthBar != null)
                        {
                            HealthBar.HealthBarPercentage = _event.Target.EntityStats.Get_float(Logic.Stats.StatTypes.EStatType.Character_Conflict_Health) / _event.Target.EntityStats.Get_float(Logic.Stats.StatTypes.EStatType.Character_Conflict_ActualMaxHealth);
                        }
                        break;
                    case CombatUiEvent.EType.Exit:
                        ResetIcon();
                        // Setting null runs the teardown, which calls ResetIcon again and removes
                        // this listener.
                        CombatParticipant = null;
                        break;
                }
            }

            if (_event.Source != null && _event.Source.Id == CombatParticipant.Entity.Id)
            {
                switch (_event.Type)
                {
                    case CombatUiEvent.EType.PrepareAttack:
                        // The icon shows until GameTime passes m_attackPreparationTime +
                        // m_attackPreparationDelta. For example, preparing at 10 with a delta of 2
                        // shows it until 12.
                        m_attackPreparationDelta = _event.Delta;
                        m_attackPreparationTime = UiMain.Instance.LogicInterface.GameTime;
                        if (m_attackTarget != null)
                        {
                            // Clears the icon on the previously stored target before another one
                            // is stored.
                            EntityIcon icon = m_attackTarget.HeadIcon.IconAttachment;
                            icon.SetIcon(IconMaterial.Invalid, (int)Assets.Scripts.UI.Ingame.Constants.EntityIconPriorities.CombatIcon);
                        }
                        m_attackTarget = _event.Source;
                        break;
                }
            }
        }

        private void AddAnnotation(ICombatAnnotation _annotation)
        {
            // This subscription is what lets a released annotation remove itself from
            // m_ActiveAnnotations.
            _annotation.OnRelease += OnAnnotationRelease;
            m_ActiveAnnotations.Add(_annotation);
        }

        private void OnAnnotationRelease(ICombatAnnotation _o)
        {
            m_ActiveAnnotations.Remove(_o);
        }

        private void UpdateAttacker()
        {
            // While the preparation window is open the icon is CombatEnter. After that, it is
            // reset to Invalid on every Update while a target is stored.
            if (m_attackPreparationDelta + m_attackPreparationTime > UiMain.Instance.LogicInterface.GameTime)
            {
                EntityIcon icon = m_attackTarget.HeadIcon.IconAttachment;
                icon.SetIcon(IconMaterial.CombatEnter, (int)Assets.Scripts.UI.Ingame.Constants.EntityIconPriorities.CombatIcon);
            }
            else if(m_attackTarget != null)
            {
                EntityIcon icon = m_attackTarget.HeadIcon.IconAttachment;
                icon.SetIcon(IconMaterial.Invalid, (int)Assets.Scripts.UI.Ingame.Constants.EntityIconPriorities.CombatIcon);
            }
        }
    }
}
