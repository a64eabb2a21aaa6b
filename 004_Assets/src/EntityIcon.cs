/*
 * Icon attachment bound to a game entity through a HeadIcon. Assigning HeadIcon releases the old
 * binding and calls Attach for the new one. Attach picks the position source, which is the
 * entity's icon position carrier, else its Animator head bone, else the entity position. Any
 * change to ShouldBeUpdated that sets it true asks the head icon to schedule a frame update.
 * Visibility is also gated on being attached. The explicit IEntityIcon members forward to the base
 * SmartIcon/IconAttachment members.
 */
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.UI.Ingame;
using UnityEngine;

public class EntityIcon : SmartIcon, IEntityIcon
{
    private HeadIcon m_headIcon;
    private bool m_attached;
    private bool m_shouldBeUpdated = true;

    public HeadIcon HeadIcon
    {
        get { return m_headIcon; }
        set
        {
            // Assigning the same head icon does nothing. Otherwise the old display and carrier are
            // released before the new icon is attached, and assigning null leaves the icon
            // detached.
            if (m_headIcon == value)
                return;
            Release();
            m_headIcon = value;
            if (m_headIcon != null)
                Attach();
            ShouldBeUpdated = true;
        }
    }

    /// <summary>
    /// Requires m_headIcon to be set. The Animator is looked up only when the entity has no
    /// position carrier, because the base Position prefers the carrier.
    /// </summary>
    public void Attach()
    {
        m_IconCarrier = m_headIcon.GameEntity.FindComponent<IIconPositionCarrier>();
        if (m_IconCarrier == null && GameObject != null)
            m_animator = GameObject.GetComponent<Animator>();
        m_attached = true;
        ShouldBeUpdated = true;
    }

    public override void Release()
    {
        base.Release();
        m_IconCarrier = null;
        Detach();
    }

    public void Detach()
    {
        m_animator = null;
        m_attached = false;
        ShouldBeUpdated = true;
    }

    public override Vector3 Position
    {
        get
        {
            // With neither carrier nor animator, the raw entity position is returned without
            // Offset3D. Otherwise the base adds Offset3D to the head or carrier point.
            return m_animator == null && m_IconCarrier == null ? m_headIcon.GameEntity.Position : base.Position;
        }
    }

    public override bool ShouldBeUpdated
    {
        get { return m_shouldBeUpdated; }
        // Only a true value triggers ScheduleFrameUpdate, and only while a head icon exists.
        protected set
        {
            m_shouldBeUpdated = value;
            if (m_shouldBeUpdated && m_headIcon != null)
                m_headIcon.ScheduleFrameUpdate();
        }
    }

    public override GameObject GameObject
    {
        get { return m_headIcon == null ? null : m_headIcon.GameEntity.GameObject; }
    }

    public EntityId EntityId
    {
        get { return m_headIcon == null ? EntityId.InvalidId : m_headIcon.GameEntity.Id; }
    }

    public void SetInteractable(bool _interactable, System.Func<IEntityIcon, bool> _action)
    {
        // Adapts the IEntityIcon callback to the base signature. The NavMeshAgent is dropped and
        // the attachment is cast back. A null callback stays null, so the base clears any stored
        // action.
        SetInteractable(_interactable, _action == null ? null : (agent, attachment) => _action((IEntityIcon)attachment));
    }

    protected override void UpdateVisibilityInternal()
    {
        base.UpdateVisibilityInternal();
        // A detached icon is never visible, whatever the base check decided.
        m_VisibleCached &= m_attached;
    }

    #region IEntityIcon
    void IEntityIcon.SetIcon(IconMaterial _icon)
    {
        ((IconAttachment)this).SetIcon(_icon);
    }

    void IEntityIcon.SetIcon(IconMaterial _icon, int _priority)
    {
        SetIcon(_icon, _priority);
    }

    IconMaterial IEntityIcon.TopIcon { get { return TopIcon; } }
    float IEntityIcon.FadingTime { get { return FadingTime; } set { FadingTime = value; } }
    bool IEntityIcon.Visible { get { return Visible; } set { Visible = value; } }
    System.Func<bool> IEntityIcon.VisibilityPredicate { get { return VisibilityPredicate; } set { VisibilityPredicate = value; } }
    Vector3 IEntityIcon.Offset2D { get { return Offset2D; } set { Offset2D = value; } }
    Vector3 IEntityIcon.Offset3D { get { return Offset3D; } set { Offset3D = value; } }
    bool IEntityIcon.IsInteractable { get { return IsInteractable; } }
    bool IEntityIcon.IsOnBorder { get { return IsOnBorder; } }
    float IEntityIcon.IconSize { get { return IconSize; } }
    #endregion // IEntityIcon
}
