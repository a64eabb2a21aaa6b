/*
 * A clickable tab that shows one assassin stat: its name, description, icon and a formatted value.
 * Initialize stores the data and fills in the fixed texts and the icon. Refresh then works out the
 * value through the data's delegate, so it needs a prior Initialize. Select sets the alpha and
 * scale tween endpoints for opening or closing, then either jumps to the end or plays the Open or
 * Close animation with a sound. Clicks are forwarded through OnTabClick while the tab is enabled.
 */
using System;
using static Assets.Scripts.Mission.Definitions.AvatarData;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Interfaces;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils.Development;
using AcierProtocol;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Widget
{
    using Animation = UnityEngine.Animation;
    public class AssassinStatsTab: MonoBehaviour, IInitialized<AssassinStatsTab.AssassinStatData>
    {
        const string k_openTrack = "Open";
        const string k_closeTrack = "Close";

        const float k_alphaClosed = 0;
        const float k_alphaOpened = 1;

        private static readonly StringId s_valueId = new StringId(2059);
        /// <summary>
        /// Closed squashes the Y axis to zero so the tab folds vertically, and opened is full size.
        /// </summary>
        private static readonly Vector3 s_scaleClosed = new Vector3(1,0,1);
        private static readonly Vector3 s_scaleOpened = new Vector3(1,1,1);

        public sealed class AssassinStatValue
        {
            public float NormalValue;
            public float BuffedValue;
        }

        public sealed class AssassinStatData
        {
            public EAssassinStat Stat;
            public StringId Name;
            public StringId Description;
            public bool Primary;
            public String IconName;
            /// <summary>
            /// Passed straight to UIStatValue as its first argument together with the two values.
            /// </summary>
            public bool Factor;

            /// <summary>
            /// Returns the normal and buffed values of this stat for the given avatar definition
            /// and assassin.
            /// </summary>
            public delegate AssassinStatValue Getvalue(IAvatarDefinition _avatarDefinition, Assassin _assassin);

            public Getvalue GetStatsValue;
        }

        [SerializeField]
        [CheckAssigned]
        private UIExtendedButton m_button;

        [CheckAssigned]
        [SerializeField]
        private Animation m_animation;

        [CheckAssigned]
        [SerializeField]
        private UIExtendedLabel m_nameLabel;

        [CheckAssigned]
        [SerializeField]
        private UIExtendedLabel m_descriptionLabel;


        [CheckAssigned]
        [SerializeField]
        private UIExtendedLabel m_valueLabel;


        [CheckAssigned]
        [SerializeField]
        private UISprite m_iconSprite;


        [CheckAssigned]
        [SerializeField]
        private BBTweenAlpha m_alpha;

        [CheckAssigned]
        [SerializeField]
        private BBTweenScale m_scale;

        public event Action<AssassinStatsTab> OnTabClick;


        private AssassinStatData m_data;

        public void Initialize(AssassinStatData _data)
        {
            m_data = _data;
            UpdateData(_data);
        }

        public void Clear()
        {
            // Drops only the data reference; the labels and icon keep what they last showed.
            m_data = null;
        }


        public void Select(bool _selected = true, bool _instant = false)
        {
            // The endpoints swap with _selected: selecting runs alpha 0 to 1 and Y scale 0 to 1,
            // and deselecting runs the reverse. They are set before either path so both end at the
            // same state.
            m_alpha.@from = _selected ? k_alphaClosed : k_alphaOpened;
            m_alpha.to = _selected ? k_alphaOpened : k_alphaClosed;
            m_scale.@from = _selected ? s_scaleClosed : s_scaleOpened;
            m_scale.to = _selected ? s_scaleOpened : s_scaleClosed;

            if (_instant)
            {
                // The instant path skips the sound and the animation and jumps both tweens to
                // their new end values.
                m_alpha.SetTweenToEnd();
                m_scale.SetTweenToEnd();
            }
            else
            {
                AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_whoosh_small);
                // The Animation component needs clips named Open and Close.
                m_animation.Play(_selected ? k_openTrack : k_closeTrack);
            }

        }

        public void Refresh(IAvatarDefinition _avatarDefinition)
        {
            UpdateValue(_avatarDefinition);
        }

        void Awake()
        {
            // The atlas is set in Awake so that sprite names assigned later by UpdateIcon resolve
            // against it.
            m_iconSprite.atlas = Singleton<UIScreenManager>.Instance.GetAtlasByType(UIScreenManager.EAtlasType.Animus);
        }

        void OnEnable()
        {
            // The handler is added in OnEnable and removed in OnDisable, so a disabled tab gets no
            // clicks and the handler is not added twice.
            EventDelegate.Add(m_button.onClick, OnButtonClicked);
        }

        void OnDisable()
        {
            EventDelegate.Remove(m_button.onClick, OnButtonClicked);
        }

        void OnButtonClicked()
        {
            if (OnTabClick != null)
                OnTabClick(this);
        }

        void UpdateData(AssassinStatData _data)
        {
            m_nameLabel.LocalizationKey = _data.Name;
            m_descriptionLabel.LocalizationKey = _data.Description;
            UpdateIcon(_data);
        }

        void UpdateIcon(AssassinStatData _data)
        {
            // An empty or null icon name hides the sprite, but the name is still assigned and
            // resized.
            m_iconSprite.enabled = !String.IsNullOrEmpty(_data.IconName);

            m_iconSprite.spriteName = _data.IconName;
            m_iconSprite.MakePixelPerfect();
        }

        void UpdateValue(IAvatarDefinition _avatarDefinition)
        {

            // This reads m_data, so it needs Initialize to have run and Clear not to have run
            // since.
            if (m_data.GetStatsValue != null)
            {
                var values = m_data.GetStatsValue(_avatarDefinition, Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin);
                // The values are put into localized string 2059 under the key "value". Without a
                // delegate, the label is cleared instead.
                m_valueLabel.SetLocalizationKey(s_valueId, 
                    new StringMapper
                    {
                        {"value", new UIStatValue(m_data.Factor, values.NormalValue, values.BuffedValue)}
                    });
            }
            else
            {
                m_valueLabel.text = string.Empty;
            }
        }


    }
}
