/*
 * Returns the localized name of a mood from its UI data mapper description, or an empty string
 * when the mood has no description.
 */
using AcierProtocol;
using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class MoodExtensions
    {
        public static string DisplayName(this EMood _mood)
        {
            MoodDescription result;
            if (SolraDor.Utils.Singleton<UIDataMapper>.Instance.MoodDescriptions.TryGetValue((int)_mood, out result))
            {
                return LocalizationManager.Instance.Get(result.NameId);
            }
            return string.Empty;
        }
    }
}
