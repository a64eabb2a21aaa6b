/*
 * Approach icon for a haystack. It switches between the haystack icon and the leap-of-faith icon
 * depending on whether the player can currently leap onto this haystack, and it decides when the
 * usual distance check can be bypassed.
 */
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion;
using Assets.Scripts.UI.Ingame;
using UnityEngine;

public class HaystackIcon : ApproachEntityIcon
{
    public override bool IsDistanceCheckSkipped(float _planeDistance)
    {
        var icon = TopIcon;
        if (icon == IconMaterial.InteractLeapOfFaith)
            return true;

        // The tolerance applies only while visible, giving hysteresis. If Tolerance were 2, a
        // visible icon would keep its bypass up to 17 units, but a hidden one would need to be
        // within 15.
        var tolerance = Visible ? Tolerance : 0.0f;
        if (_planeDistance > 15.0f + tolerance)
            return false;

        if (icon == IconMaterial.InteractHaystack)
        {
            Vector3 target;
            return ParcourHelper.CanLeapOfFaith(LogicMain.PlayerEntity, (Haystack)EntityId.Entity, out target);
        }
        return false;
    }

    /// <summary>
    /// Both icons use the ApproachIcon priority, so each replaces the other in the same slot.
    /// </summary>
    protected override void UpdateVisibilityInternal()
    {
        base.UpdateVisibilityInternal();

        if (!Visible)
            return;

        Vector3 target;
        if (ParcourHelper.CanLeapOfFaith(LogicMain.PlayerEntity, (Haystack)EntityId.Entity, out target))
            SetIcon(IconMaterial.InteractLeapOfFaith, (int)Constants.EntityIconPriorities.ApproachIcon);
        else
            SetIcon(IconMaterial.InteractHaystack, (int)Constants.EntityIconPriorities.ApproachIcon);
    }
}
