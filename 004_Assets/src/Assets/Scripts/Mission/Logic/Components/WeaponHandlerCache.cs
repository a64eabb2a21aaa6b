/*
 * Keeps one WeaponHandler per weapon category for an entity, in an array indexed by the category's
 * integer value. Attach fills the slots from the WeaponHandler components on the wrapper's
 * GameObject. Detach detaches each stored handler and clears its slot. GetWeaponHandler returns
 * the slot's content.
 */
using Assets.Scripts.Mission.Logic.Stats;
using System;
using UnityEngine;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using SharedBaseLib.Core;
using Assets.Scripts.Mission.Selection;


namespace Assets.Scripts.Mission.Logic.Components
{
    public class WeaponHandlerCache : Component
    {
        readonly WeaponHandler[] m_weaponHandler;

        public WeaponHandlerCache(IEntity _entity)
            : base(_entity)
        {
            // Sized by EWeaponCategory.Count, so every category below Count has exactly one slot,
            // and all start null.
            m_weaponHandler = new WeaponHandler[(int)EWeaponCategory.Count];
        }

        #region Component overrides

        public override Int32 Priority
        {
            get
            {
                return 5;
            }
        }

        public override void Attach(EntityWrapperComponent _wrapperComponent)
        {
            base.Attach(_wrapperComponent);
            WeaponHandler[] weaponHandlers = _wrapperComponent.gameObject.GetComponents<WeaponHandler>();
            for (Int32 i = weaponHandlers.Length, j = 0; j < i; j++)
            {
                WeaponHandler weaponHandler = weaponHandlers[j];
                // Slot chosen by the handler's current weapon category. If two handlers share a
                // category, the later one in GetComponents order replaces the earlier.
                m_weaponHandler[(Int32)weaponHandler.CurrentWeaponDesc.Category] = weaponHandler;
            }
        }

        public override void Detach()
        {
            base.Detach();

            for (Int32 i = 0; i < (int)EWeaponCategory.Count; i++)
            {
                WeaponHandler weaponHandler = m_weaponHandler[i];
                if (weaponHandler != null)
                {
                    // Each handler is detached before its reference is dropped, leaving every slot
                    // null for a later Attach.
                    weaponHandler.Detach();
                    m_weaponHandler[i] = null;
                }
            }
        }

        #endregion       

        public WeaponHandler GetWeaponHandler(EWeaponCategory _category)
        {
            // Returns null for a category with no handler. A category value at or above Count
            // throws IndexOutOfRangeException.
            return m_weaponHandler[(Int32)_category];
        }
    }
}
