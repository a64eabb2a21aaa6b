using System;
using SolraDor;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame
{
    /// <summary>
    /// Icon attachment that contains icon priorities and can be hidden.
    /// </summary>
    public abstract class SmartIcon : IconAttachment
    {
        #region Constant and Static Members
        public const int DefaultPriority = 0;
        public const int MaxIconPriority = 9;
        #endregion Constant and Static Members

        #region Constructors
        protected SmartIcon()
        {
            FadingTime = 0.3f;
            IsHiddenOnBorders = true;
            ShouldBeUpdated = true;
            SparseUpdateIntervalSeconds = float.MaxValue;
        }
        #endregion Constructors

        #region Update Settings
        /// <summary>
        /// Value indicating whether this instance should be updated.
        /// </summary>
        public virtual bool ShouldBeUpdated { get; protected set; }

        /// <summary>
        /// Sparse update interval in seconds.
        /// </summary>
        public float SparseUpdateIntervalSeconds { get; protected set; }
        #endregion Update Settings

        #region Members
        /// <summary>
        /// One slot per priority from 0 to MaxIconPriority. The highest slot not holding Invalid is
        /// the one shown.
        /// </summary>
        private readonly int[] m_Icons = new int[MaxIconPriority + 1];
        private int m_TopPriority;
        private bool m_VisibleUser = true;
        private Func<bool> m_VisibilityPredicate;
        protected bool m_VisibleCached;
        public float m_Alpha = 1.0f;

        /// <summary>
        /// Sets icon of the specified priority.
        /// </summary>
        /// <param name="_icon">Icon material.</param>
        /// <param name="_priority">Icon priority.</param>
        public void SetIcon(IconMaterial _icon, int _priority = DefaultPriority)
        {
            // A _priority outside 0..MaxIconPriority throws. Setting ShouldBeUpdated undoes the
            // false set after a full fade-out.
            m_Icons[_priority] = (int)_icon;
            ShouldBeUpdated = true;
        }

        /// <summary>
        /// Gets icon of the specified priority.
        /// </summary>
        /// <param name="_priority">Icon priority.</param>
        /// <returns>Icon material.</returns>
        public IconMaterial GetIcon(int _priority)
        {
            return (IconMaterial)m_Icons[_priority];
        }
        #endregion Members
        
        #region Properties
        /// <summary>
        /// Gets current priority.
        /// </summary>
        public int TopPriority
        {
            get
            {
                return m_TopPriority;
            }
        }

        /// <summary>
        /// Gets icon material with highest priority.
        /// </summary>
        public IconMaterial TopIcon
        {
            get
            {
                return (IconMaterial)m_Icons[m_TopPriority];
            }
        }

        /// <summary>
        /// A value indicating whether this smart icon will be hidden when on screen border.
        /// </summary>
        public virtual bool IsHiddenOnBorders { get; set; }

        /// <summary>
        /// Gets or sets the amount of time it takes this icon to disappear.
        /// </summary>
        public float FadingTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this icon is visible (ignoring whether this icon is on border).
        /// </summary>
        public bool Visible
        {
            // Returns the cached result of UpdateVisibilityInternal, not the value last set. A set
            // takes effect at the next UpdateVisibility.
            get
            {
                return m_VisibleCached;
            }
            set
            {
                m_VisibleUser = value;
            }
        }
        #endregion Properties

        #region Methods: Core
        public override void Release()
        {
            base.Release();
            // A later Update then fades in from zero instead of appearing at full alpha.
            m_Alpha = 0;
        }

        public override bool OnTap(NavMeshAgent _agent)
        {
            // Uses the cached visibility, so an icon hidden only because it is on a border still
            // accepts taps.
            if (Visible == false)
            {
                return false;
            }
            return base.OnTap(_agent);
        }

        /// <summary>
        /// Gets or sets the visibility predicate.
        /// </summary>
        public Func<bool> VisibilityPredicate
        {
            get
            {
                return m_VisibilityPredicate;
            }
            set
            {
                m_VisibilityPredicate = value;
            }
        }

        /// <summary>
        /// Unity callback: Update is called once per frame.
        /// </summary>
        public void Update()
        {
            UpdateVisibility();

            // Records whether a display existed before this frame's SetIcon calls.
            bool createdThisFrame = m_display != null;

            if (Visible)
            {
                base.SetIcon(TopIcon);
            }

            // Border hiding only changes the fade target. It never changes Visible.
            bool visible = Visible && (!IsHiddenOnBorders || !IsOnBorder);

            // Update icon alpha.
            float deltaAlpha = (visible ? 1 : -1) / FadingTime * Singleton<Timer>.Instance.realDeltaTime;
            // Alpha moves linearly over FadingTime seconds. Example: 0.3 s at 1/60 s per frame
            // gives about 0.056 per step, so a full fade takes 18 frames.
            m_Alpha += deltaAlpha;
            m_Alpha = MathHelper.Clamp(m_Alpha, 0, 1);

            // Tests Visible, not the border-aware flag, so an icon faded out on a border keeps
            // ShouldBeUpdated and can fade back in. Only a hidden icon that reached zero clears
            // it.
            if (m_Alpha <= 0 && !Visible)
            {
                // Don't draw this icon at all.
                base.SetIcon(IconMaterial.Invalid);
                ShouldBeUpdated = false;
            }
            else
            {
                // Set alpha.
                SetProperties(m_Alpha);
            }

            // A patch for wrong color at inspecting invisible fading inspectee (sets alpha to 0).
            if (createdThisFrame == false && m_display != null)
            {
                m_display.LateUpdate();
                m_display.Alpha = 0;
            }
        }

        /// <summary>
        /// Updates visibility and marks this icon as never updated when becomes visible.
        /// </summary>
        public void UpdateVisibility()
        {
            bool oldVisibility = m_VisibleCached;
            UpdateVisibilityInternal();
            // Becoming visible sets ShouldBeUpdated again, undoing the false set after a full
            // fade-out.
            if (oldVisibility == false && m_VisibleCached)
            {
                ShouldBeUpdated = true;
            }
        }
        #endregion Methods: Core


        #region Methods: Helpers
        /// <summary>
        /// Updates visibility and priority preconditions. If they aren't complementary, restores default priority.
        /// </summary>
        protected virtual void UpdateVisibilityInternal()
        {
            // If every slot holds Invalid, TopPriority stays 0 and TopIcon is Invalid, so the icon
            // counts as hidden.
            m_TopPriority = 0;

            for (int i = m_Icons.Length - 1; i >= 0; i--)
            {
                if (m_Icons[i] != (int)IconMaterial.Invalid)
                {
                    m_TopPriority = i;
                    break;
                }
            }

            // The predicate is called only when the user flag is set and an icon exists.
            m_VisibleCached = m_VisibleUser && TopIcon != IconMaterial.Invalid
                && (m_VisibilityPredicate == null || m_VisibilityPredicate());
        }
        #endregion
    }
}
