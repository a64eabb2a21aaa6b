/*
 * Extension methods that apply or clear the pooling, icon and highlight side of selection on an
 * ISelectable, and decide whether it may be selected at all. SelectionManager calls IsSelectable
 * before and after a selection is made, and calls SetSelected whenever the selection changes.
 * IsBeingApproached lets a target the player is already heading for stay selectable despite the
 * range and height limits.
 */
using Assets.Scripts.Mission.AI.Formations;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;
using SolraDor.Utils.Extensions;
using CombatController = Assets.Scripts.Mission.Logic.CombatController;

namespace Assets.Scripts.Mission.Selection
{
    public static class SelectableExtensions
    {
        public static void SetSelected(this ISelectable _selectable, bool _selected)
        {
			var gameEntity = _selectable as IGameEntity;

			if (gameEntity != null)
            {
                // A selected entity is kept out of pooling until it is deselected.
                gameEntity.CanBePooled = !_selected;
            }

            var iconCarrier = _selectable as ISelectionIconCarrier;

            if (iconCarrier != null)
            {
                iconCarrier.SelectionIcon.Selected = _selected;
            }
            
            var highlightCarrier = _selectable as IHighlightCarrier;
            
            // Only carriers with HighlightedSelection set have their selection highlight layer
            // changed.
            if (highlightCarrier != null && highlightCarrier.HighlightedSelection)
            {
                if (_selected)
                {
                    highlightCarrier.Highlight.SetMode(Highlight.EHighlightLayer.Selection, Highlight.ESelectionMode.On);
                }
                else
                {
                    highlightCarrier.Highlight.RemoveMode(Highlight.EHighlightLayer.Selection);
                }
            }
        }

		public static bool IsBeingApproached(this ISelectable _selectable)
		{
			return LogicMain.PlayerEntity.GetIsApproachingTarget()
				&& LogicMain.PlayerEntity.PlayerCharacterStateMachines.AssassinApproachingTarget.TargetId.GameEntity == _selectable;
		}

        public static bool IsSelectable(this ISelectable _selectable)
        {
            if (CombatController.IsActive)
            {
                return false;
            }

            if (!_selectable.IsValid)
            {
                return false;
            }

			// Range is measured on the XZ plane only, so height differences do not count toward
			// the 20 units.
			if (_selectable.Position.DistanceXZ(LogicMain.PlayerEntity.Position) > 20f
				&& !_selectable.IsBeingApproached())
            {
                return false;
            }

            var haystack = _selectable as Haystack;
            Vector3 position;

            // A target further below the player than a damage-free fall is rejected unless it is a
            // haystack reachable by a leap of faith, or it is being approached.
            if (LogicMain.PlayerEntity.Position.y - _selectable.Position.y > Motion.ParcourHelper.Acrobatics.JumpMaxFallHeightNoDamage && (haystack == null ||
                    !Motion.ParcourHelper.CanLeapOfFaith(LogicMain.PlayerEntity, haystack, out position)))
            {
                if(!_selectable.IsBeingApproached())
                {
                    return false;
                }
            }

            var character = _selectable as Character;

            if (character != null && character.GetIsDead())
            {
                return false;
            }

            var enemyCharacter = _selectable as EnemyCharacter;

            if (enemyCharacter != null && enemyCharacter.EntityStats.Get_bool(Logic.Stats.StatTypes.EStatType.Enemy_IsDisguised))
            {
                return false;
            }

            return true;
        }
    }
}
