/*
 * Decides whether a class type is locked from its entitlement description. A type with no
 * description in the map is reported unlocked.
 */
using UnityEngine;
using SolraDor.Utils;
using static AcierProtocol.Assassin;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.State;

namespace Assets.Scripts.UI.Helpers
{
    public static class ClassLockedStateHelper
    {
        public static bool GetClassTypeLocked( EClassTypeId _type, out ClassEntitlementDescription _desc )
        {
            bool isLocked = false;

            if( Singleton<UIDataMapper>.Instance.ClassEntitlementDescriptions.TryGetValue((int)_type, out _desc) )
            {
                // A described class is locked if the avatar definition rejects the type or the
                // player lacks the entitlement the description names.
                isLocked = !Singleton<StateManager>.Instance.TemplateManager.AvatarDefinition.IsValidClassType(_type)
                            || !Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(_desc.entitlementID);
            }

            return isLocked;
        }
    }
}
