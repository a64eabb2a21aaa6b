using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.Mission.Logic.Components
{
    /// <summary>
    /// Component to maintain a selection icon.
    /// </summary>
    public class SelectionIcon : Component
    {
        IconMaterial m_iconMaterial;
        bool m_selected = false;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SelectionIcon(IEntity _entity) : base(_entity)
        {
        }

        /// <summary>
        /// Specifies the update priority.
        /// </summary>
        public sealed override int Priority
        {
            get
            {
                return (int)LogicConstants.ComponentPriorities.SelectionIcon;
            }
        }

        #region component overrides

        public override void OnRegistered()
        {
            base.OnRegistered();
            // Replaces any existing icon attachment. The entity must implement IHeadIconCarrier.
            GameEntity.Cast<IHeadIconCarrier>().HeadIcon.IconAttachment = new EntityIcon();
            GameEntity.Cast<IHeadIconCarrier>().HeadIcon.IconAttachment.IsHiddenOnBorders = false;
            // Applies the Invalid material at once, so the icon starts hidden.
            Selected = false;
        }

        #endregion

        /// <summary>
        /// The selection icon default material.
        /// </summary>
        public IconMaterial SelectionIconMaterial
        {
            get
            {
                return m_iconMaterial;
            }
            set
            {
                m_iconMaterial = value;
                // Reapplied immediately. A material set while not selected shows up once Selected
                // becomes true.
                SetIcon();
            }
        }

        /// <summary>
        /// Is the icon visible?
        /// </summary>
        public bool Selected
        {
            get
            {
                return m_selected;
            }
            set
            {
                m_selected = value;
                // Each change reapplies the icon right away.
                SetIcon();
            }
        }

        /// <summary>
        /// Sets the icon material.
        /// </summary>
        void SetIcon()
        {
            // Icon is null when head icons are off. Nothing is set then, and the state is applied
            // on the next setter call.
            if (Icon != null)
            {
                // Hidden by using the Invalid material, for all stances.
                Icon.SetIcon(m_selected ? SelectionIconMaterial : IconMaterial.Invalid, (int)Assets.Scripts.UI.Ingame.Constants.EntityIconPriorities.SelectionIcon);
            }
        }

        /// <summary>
        /// The entity's root <see cref="GameObject"/>.
        /// </summary>
        public GameObject EntityRoot
        {
            get
            {
                return GameObject;
            }
        }

        /// <summary>
        /// Wrapps the game entity.
        /// </summary>
        public IHeadIconCarrier LogicEntity
        {
            get
            {
                return GameEntity.Cast<IHeadIconCarrier>();
            }
        }

        /// <summary>
        /// Maps to icon. Null if not initialized or head icon is off.
        /// </summary>
        EntityIcon Icon
        {
            get
            {
                return GameEntity.Cast<IHeadIconCarrier>().HeadIcon.IconAttachment;
            }
        }
    }
}
