/*
 * On-screen icon bound to an entity id, with icon material set with or without a priority, and
 * visibility controlled by a flag, a predicate, fading and border hiding. It also holds 2D and 3D
 * offsets. An interactable state is set together with a callback that takes the icon and returns a
 * bool.
 */
using Assets.Scripts.Mission.Logic;
using System;
using UnityEngine;

namespace Assets.Scripts.Mission.UI.LogicInterface
{
    public interface IEntityIcon
    {
        EntityId EntityId { get; }

        void SetIcon(IconMaterial _icon);
        void SetIcon(IconMaterial _icon, int _priority);
        IconMaterial TopIcon { get; }

        bool IsHiddenOnBorders { get; set; }
        float FadingTime { get; set; }
        bool Visible { get; set; }
        Func<bool> VisibilityPredicate { get; set; }

        void SetInteractable(bool _interactable, Func<IEntityIcon, bool> _action);

        Vector3 Offset2D { get; set; }
        Vector3 Offset3D { get; set; }

        bool IsInteractable { get; }
        bool IsOnBorder { get; }
        float IconSize { get; }
    }
}
