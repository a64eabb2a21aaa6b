/*
 * Base for icons that follow a world object. It owns a lazily obtained IconDisplay and an optional
 * tap action. Position is computed from an IIconPositionCarrier if set, else from an Animator head
 * bone, plus Offset3D. Subclasses set m_IconCarrier and m_animator. Interactability and the stored
 * action change together, and the display is told to refresh its interactable layer after each
 * change.
 */
using System;
using UnityEngine;

public abstract class IconAttachment : IDisposable
{
    System.Func<NavMeshAgent, IconAttachment, bool> m_interactAction;
    protected IconDisplay m_display;
    protected Animator m_animator;
    protected IIconPositionCarrier m_IconCarrier;

    protected IconAttachment()
    {
        Offset2D = new Vector3(0, 0,0);
        // By default, icons sit 0.3 units above the head point, and a tap scales the icon to 0.7.
        Offset3D = new Vector3(0, 0.3f, 0);
        InteractionFeedbackScale = 0.7f;
    }

    public void Dispose()
    {
        Release();
        SetInteractable(false, null);
    }

    public virtual void Release()
    {
        if (m_display != null)
            m_display.Release();
        m_display = null;
    }

    public Vector3 Offset2D { get; set; }
    public Vector3 Offset3D { get; set; }
    public float InteractionFeedbackScale { get; set; }
    public bool IsInteractable { get; private set; }
    public bool HasInteractAction { get { return m_interactAction != null; } }
    public bool IsOnBorder { get { return m_display != null && m_display.IsOnBorder; } }
    public float IconSize { get { return m_display == null ? 0.0f : m_display.IconSize; } }

    /// <summary>
    /// The carrier takes precedence over the animator. With neither set, the result is just
    /// Offset3D from the origin.
    /// </summary>
    public virtual UnityEngine.Vector3 Position
    {
        get
        {
            UnityEngine.Vector3 headPos = UnityEngine.Vector3.zero;
            if (m_IconCarrier == null)
            {
                if (m_animator != null)
                {
                    var head = m_animator.GetBoneTransform(UnityEngine.HumanBodyBones.Head);
                    headPos = head.position;
                }

            }
            else
            {
                headPos = m_IconCarrier.IconPosition;
            }

            return headPos + Offset3D;
        }
    }

    public abstract GameObject GameObject { get; }

    /// <summary>
    /// IconMaterial.Invalid releases and drops the display. Any other icon obtains a display on
    /// first use and reuses it afterwards.
    /// </summary>
    public void SetIcon(IconMaterial _icon)
    {
        if (_icon == IconMaterial.Invalid)
        {
            if (m_display != null)
                m_display.Release();
            m_display = null;
        }
        else
        {
            if (m_display == null)
                m_display = IconDisplay.Get(this);
            m_display.SetIcon(_icon);
        }
    }

    /// <summary>
    /// Keeps the stored action unchanged. The icon cannot become interactable when no action is
    /// stored.
    /// </summary>
    public void SetInteractableKeepAction(bool _interactable)
    {
        if (m_interactAction == null)
            _interactable = false;
        IsInteractable = _interactable;

        if (m_display != null)
            m_display.UpdateInteractableLayer();
    }

    /// <summary>
    /// Disabling also discards the action. Re-enabling later through SetInteractableKeepAction will
    /// then stay non-interactable.
    /// </summary>
    public void SetInteractable(bool _interactable, System.Func<NavMeshAgent, IconAttachment, bool> _action)
    {
        IsInteractable = _interactable;

        if (m_display != null)
            m_display.UpdateInteractableLayer();

        if (IsInteractable)
            m_interactAction = _action;
        else
            m_interactAction = null;
    }

    public IconMaterial GetIcon()
    {
        if (m_display != null)
            return m_display.GetIcon();
        return IconMaterial.Invalid;
    }

    /// <summary>
    /// Gives visual feedback by setting the display's extra scale, then returns the action's
    /// result. Non-interactable icons report false.
    /// </summary>
    public virtual bool OnTap(NavMeshAgent _agent)
    {
        if (IsInteractable && m_interactAction != null)
        {
            if (m_display != null)
                m_display.AdditionalScale = InteractionFeedbackScale;
            return m_interactAction.Invoke(_agent, this);
        }
        return false;
    }

    public void SetProperties(float _alpha)
    {
        if (m_display != null)
            m_display.Alpha = _alpha;
    }
}
