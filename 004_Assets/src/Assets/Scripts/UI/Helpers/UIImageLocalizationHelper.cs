/*
 * Loads the intro logo and splash screen textures that match the build definition's preferred
 * language. Japanese, Russian, Simplified Chinese and Traditional Chinese each have their own
 * asset path, and every other language uses the UK default. Paths are Resources-folder relative
 * and have no extension. Resources.Load returns null when no asset exists at the path.
 */
using AcierProtocol;

using SharedBaseLib;
using SharedBaseLib.Core;

using UnityEngine;

using Assets.Scripts.Mission.Camera;
using Assets.Scripts.Network;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup.ErrorPopup;
using Assets.Scripts.UI.Utils;
using SolraDor;
using SolraDor.Utils;
using AudioGameIds = Assets.Scripts.Audio.AudioGameIds;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Helpers;

namespace Assets.Scripts.UI.Helpers
{
    public class UIImageLocalizationHelper
    {
        /// <summary>
        /// The UK path set before the switch is what any language without a case gets, because the
        /// default branch leaves it unchanged.
        /// </summary>
        public static Texture GetLogoForCurrentLanguage()
        {
            ELanguages preferredLanguage = Main.Instance.BuildDefinition.PreferredLanguage;
            string logoPath = "UI/Logos/Texture/intromission_logo_01_UK";
            switch (preferredLanguage)
            {
                case AcierProtocol.ELanguages.eJapan:
                    logoPath = "UI/Logos/Texture/intromission_logo_01_JAP";
                    break;
                case AcierProtocol.ELanguages.eRussia:
                    logoPath = "UI/Logos/Texture/intromission_logo_01_RU";
                    break;
                case AcierProtocol.ELanguages.eSimplifiedChinese:
                    logoPath = "UI/Logos/Texture/intromission_logo_01_S_CH";
                    break;
                case AcierProtocol.ELanguages.eTraditionalChinese:
                    logoPath = "UI/Logos/Texture/intromission_logo_01_T_CH";
                    break;
                default:
                    break;
            }
            // Loads a fresh reference each call; callers receive null if the asset is absent from
            // Resources.
            return UnityEngine.Resources.Load<Texture>(logoPath);
        }

        /// <summary>
        /// Uses the same language mapping as the logo, but with splash screen assets. Giving a
        /// language its own art means adding a case to each method separately.
        /// </summary>
        public static Texture GetSplashScreenLogoForCurrentLanguage()
        {
            ELanguages preferredLanguage = Main.Instance.BuildDefinition.PreferredLanguage;
            string logoPath = "UI/LoadingScreen/ACI_splash_screen_UK";
            switch (preferredLanguage)
            {
                case AcierProtocol.ELanguages.eJapan:
                    logoPath = "UI/LoadingScreen/ACI_splash_screen_JAP";
                    break;
                case AcierProtocol.ELanguages.eRussia:
                    logoPath = "UI/LoadingScreen/ACI_splash_screen_RU";
                    break;
                case AcierProtocol.ELanguages.eSimplifiedChinese:
                    logoPath = "UI/LoadingScreen/ACI_splash_screen_S_CH";
                    break;
                case AcierProtocol.ELanguages.eTraditionalChinese:
                    logoPath = "UI/LoadingScreen/ACI_splash_screen_T_CH";
                    break;
                default:
                    break;
            }
            return UnityEngine.Resources.Load<Texture>(logoPath);
        }
    }
}
