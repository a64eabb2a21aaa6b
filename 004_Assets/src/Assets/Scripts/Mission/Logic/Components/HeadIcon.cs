/*
 * Manages one main icon and a list of custom icons shown above an entity, forwarding attach,
 * detach, release and update calls to each. The main icon and each custom icon keep a
 * back-reference to this component, set and cleared by IconAttachment and by the add and remove
 * methods. Turn updates refresh icon visibility. Frame updates run each icon's Update and then
 * choose the next frame interval: every frame while any icon reports ShouldBeUpdated, otherwise
 * the smallest sparse interval among the icons. An optional callback makes the main icon
 * interactable and is invoked with this component.
 */
using System;
using System.Collections.ObjectModel;
using Assets.Scripts.Engine;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic.Components
{
        /// <summary>
        /// Manager for all entity icons to display above the character 
        /// </summary>
    public class HeadIcon : TurnAndFrameUpdateableComponent
    {
        private EntityIcon m_iconAttachment;

        /// <summary>
        /// special icons which must be copied from definition like the fx_masteryUnlock
        /// </summary>
        private readonly BBList<EntityIcon> m_customAttachments = new BBList<EntityIcon>();

        /// <summary>
        /// Read-only wrapper over m_customAttachments, created once in the constructor and returned
        /// by CustomIcons; it reflects later adds and removes.
        /// </summary>
        private readonly ReadOnlyCollection<EntityIcon> m_customAttachmentsAccess ;

        private Func<HeadIcon, bool> m_callback;

        /// <summary>
        /// Result of the last frame update, returned by FrameUpdateIntervalSeconds.
        /// </summary>
        private float m_FrameUpdateIntervalSeconds;

        public HeadIcon(IEntity _entity) : base(_entity)
        {
            m_customAttachmentsAccess = new ReadOnlyCollection<EntityIcon>(m_customAttachments);

            // The interval is computed from whatever icons are held at construction, which gives
            // float.MaxValue when there are none; the first frame update recomputes it.
            m_FrameUpdateIntervalSeconds = SparseUpdateIntervalSeconds;
        }

        public bool IsVisible
        {
            get { return IconAttachment != null && IconAttachment.Visible; }
            set
            {
                if (IconAttachment != null) 
                    IconAttachment.Visible = value;
            }
        }

        public float SparseUpdateIntervalSeconds
        {
            get
            {
                // Starts at float.MaxValue so that, with no icons, the interval stays at that
                // value; for example, icons with 0.5 and 2 give 0.5.
                float ret = float.MaxValue;
                if (IconAttachment != null)
                    ret = Math.Min(ret, IconAttachment.SparseUpdateIntervalSeconds);
                for (int i = 0; i < m_customAttachments.Count; ++i)
                    ret = Math.Min(ret, m_customAttachments[i].SparseUpdateIntervalSeconds);

                return ret;
            }
        }

        public override void Attach(EntityWrapperComponent _wrapperComponent)
        {
            if (IconAttachment != null)
                IconAttachment.Attach();

            for (int i = 0; i < m_customAttachments.Count; ++i)
            {
                m_customAttachments[i].Attach();
            }

            // Re-applies the interactable state because SetInteractable may have been called
            // before the icon was attached.
            if (IconAttachment != null)
            {
                IconAttachment.SetInteractable(m_callback != null, OnInteractableAction);
            }
        }

        public void SetInteractable(Func<HeadIcon, bool> _callback)
        {
            m_callback = _callback;
            if (IconAttachment != null)
            {
                IconAttachment.SetInteractable(m_callback != null, OnInteractableAction);
            }
        }

        public override void Detach()
        {
            base.Detach();
            if (IconAttachment != null)
                IconAttachment.Detach();

            for (int i = 0; i < m_customAttachments.Count; ++i)
            {
                m_customAttachments[i].Detach();
            }

        }

        public override void OnRegistered()
        {
            base.OnRegistered();
            IsActive = true;
            IsVisible = true;
        }

        public override void OnUnregistered()
        {
            if (IconAttachment != null)
                IconAttachment.Release();

            for (int i = 0; i < m_customAttachments.Count; ++i)
            {
                m_customAttachments[i].Release();
            }
        }

        public sealed override int Priority
        {
            get { return (int)LogicConstants.ComponentPriorities.HeadIcon; }
        }

        public override float FrameUpdateIntervalSeconds
        {
            get { return m_FrameUpdateIntervalSeconds; }
        }

        public override int TurnUpdateIntervalTurns
        {
            get { return 4; }
        }

        public override void DoTurnUpdate(int _deltaTurns)
        {
            if (m_iconAttachment != null)
            {
                m_iconAttachment.UpdateVisibility();
            }

            for (int i = 0; i < m_customAttachments.Count; ++i)
                m_customAttachments[i].UpdateVisibility();

            base.DoTurnUpdate(_deltaTurns);
        }
        public override void DoFrameUpdate(float _deltaTime)
        {
            bool shouldBeUpdated = false;
            if (m_iconAttachment != null)
            {
                m_iconAttachment.Update();
                shouldBeUpdated = m_iconAttachment.ShouldBeUpdated;
            }

            for (int i = 0; i < m_customAttachments.Count; ++i)
            {
                m_customAttachments[i].Update();
                shouldBeUpdated |= m_customAttachments[i].ShouldBeUpdated;
            }

            // Any icon that needs updates forces a 0 interval (every frame); otherwise the minimum
            // sparse interval is recomputed from the current icons.
            m_FrameUpdateIntervalSeconds = shouldBeUpdated ? 0f : SparseUpdateIntervalSeconds;

            base.DoFrameUpdate(_deltaTime);
        }

        public EntityIcon IconAttachment
        {
            get { return m_iconAttachment; }
            set
            {
                // Assigning the same icon again returns early, so its back-reference is not
                // cleared; a replaced icon is unlinked before the new one is linked.
                if (m_iconAttachment == value) return;
                if (m_iconAttachment != null)
                    m_iconAttachment.HeadIcon = null;
                m_iconAttachment = value;
                if (m_iconAttachment != null)
                    m_iconAttachment.HeadIcon = this;
            }
        }

        public void AddCustomIconAttachment(EntityIcon _icon)
        {
            // Verify guards against adding the same icon twice; when it fails, nothing is changed.
            if (!Engine.Helpers.Verify(!m_customAttachments.Contains(_icon))) return;
            _icon.HeadIcon = this;
            m_customAttachments.Add(_icon);
        }

        public void RemoveCustomIconAttachment(EntityIcon _icon)
        {
            if (!Engine.Helpers.Verify(m_customAttachments.Contains(_icon))) return;
            _icon.HeadIcon = null;
            m_customAttachments.Remove(_icon);
        }

        public ReadOnlyCollection<EntityIcon> CustomIcons => m_customAttachmentsAccess;

        /// <summary>
        /// The agent and icon arguments are ignored; only this component is passed to the stored
        /// callback.
        /// </summary>
        private bool OnInteractableAction(UnityEngine.NavMeshAgent agent, IconAttachment icon)
        {
            return m_callback.Invoke(this);
        }
    }
}
