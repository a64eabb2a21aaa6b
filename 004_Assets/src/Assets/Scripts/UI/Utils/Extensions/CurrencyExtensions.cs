/*
 * Turns a resource type into its localized display name by looking up its currency description in
 * the UI data mapper; a type with no description yields an empty string.
 */
using AcierProtocol;
using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class CurrencyExtensions
    {
        public static string DisplayName(this EResourceType _resource)
        {
            CurrencyDescription result;
            if (SolraDor.Utils.Singleton<UIDataMapper>.Instance.CurrencyDescriptions.TryGetValue((int)_resource, out result))
            {
                return LocalizationManager.Instance.Get((StringId)result.LocaKey);
            }
            return string.Empty;
        }
    }
}
