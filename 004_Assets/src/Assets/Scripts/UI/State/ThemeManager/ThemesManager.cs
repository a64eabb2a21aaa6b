/*
 * Keeps the active UI flavor theme and applies it. Setting ActiveTheme notifies OnThemeChanged
 * listeners and switches the audio sound theme. The lookup helpers swap localisation keys and icon
 * names for themed ones from UIDataMapper tables. Any theme other than Standard counts as enabled,
 * and lookups fall back to the value passed in when no replacement is found.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Interfaces;
using Assets.Scripts.UI.Utils;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.State.ThemeManager
{
    public class ThemesManager : IValidated
    {
        public enum EFlavorTheme : int
        {
            Standard = 0,
            Pirate,
            ACM,
            /// <summary>
            /// None shares value 0 with Standard, so both mean no theme.
            /// </summary>
            None = Standard
        }

        #region Public vars

        public bool IsThemeEnabled
        {
            get
            {
                return m_activeTheme != EFlavorTheme.Standard;
            }
        }

        public SimpleDelegate OnThemeChanged;

        #endregion

        #region Private vars
        
        private EFlavorTheme m_activeTheme;
        #endregion

        public ThemesManager()
        {
            OnThemeChanged = new SimpleDelegate(this);
        }

        #region Public Properties

        public EFlavorTheme ActiveTheme
        {
            get
            {
                return m_activeTheme;
            }
            set
            {
                m_activeTheme = value;
                OnThemeChanged.Trigger();
                UpdateAudioTheme();
                OnThemeChanged.Trigger();
            }
        }

        #endregion


        #region IValidated implementation

        public bool Valid { get; private set; }

        #endregion

        #region Global helpers
        /// <summary>
        /// Outside play mode the key is returned unchanged. Otherwise the theme description is
        /// looked up by the theme's int value, and if it maps _key, the mapped key is returned. A
        /// missing mapper, description or entry leaves _key as it is.
        /// </summary>
        public int GetLocaReplacementThemeKey(int _key)
        {
            //for sharedbaselib tests
            if (!Application.isPlaying)
            {
                return _key;
            }
            int themeLocaKey = _key;
            ThemeLocaDescription localDescription;
            if (SolraDor.Utils.Singleton<UIDataMapper>.IsAvailable
                && SolraDor.Utils.Singleton<UIDataMapper>.Instance.ThemeLocaDescriptions.TryGetValue((int)ActiveTheme, out localDescription))
            {
                int themeKey;
                if (localDescription.ThemeLocaReplacement.TryGetValue(_key, out themeKey))
                {
                    themeLocaKey = themeKey;
                }
            }
            
            return themeLocaKey;
        }

        /// <summary>
        /// Returns the mapped PirateIconSpriteName only while a theme is enabled and _iconName has
        /// an entry; otherwise returns the name passed in.
        /// </summary>
        public string GetThemeIconReplacement(string _iconName)
        {
            ThemeIconsDescription themeIconReplacement;
            if (IsThemeEnabled && SolraDor.Utils.Singleton<UIDataMapper>.Instance.ThemeIconsDescriptions.TryGetValue(_iconName, out themeIconReplacement))
            {
                return themeIconReplacement.PirateIconSpriteName;
            }

            return _iconName;
        }
        #endregion

        #region Helpers
        private void UpdateAudioTheme()
        {
            AudioManager.ActiveSoundTheme = IsThemeEnabled ? ESoundTheme.Theme : ESoundTheme.Standard;
        }
        #endregion
    }
}
