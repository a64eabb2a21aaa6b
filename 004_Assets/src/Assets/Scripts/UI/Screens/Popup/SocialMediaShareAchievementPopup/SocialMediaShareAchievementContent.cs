/*
 * Shows an achievement to share. It resolves the achievement definition from the mapping through
 * the achievements manager and fills the localized name. The share prompt uses the Facebook text
 * when FacebookManager.IsAvailable and the Weibo text otherwise. The icon is drawn with a rank
 * frame chosen from m_awardRankFrames. UpdateLayout repositions the vBox and raises
 * onLayoutFinished from its one-shot reposition callback.
 */
namespace Assets.Scripts.UI.Screens.Popup.SocialMediaShareAchievementPopup
{
    using Localization;
    using State;
    using UI.NGUIExtensions;
    using UI.Utils;
    using UnityEngine;

    public class SocialMediaShareAchievementContent : PopUpContentView<SocialMediaShareAchievementContent.SocialMediaAchievementData>
    {
#pragma warning disable 649
        [SerializeField]
        private UIExtendedLabel m_nameLabel;
        [SerializeField]
        private UIExtendedLabel m_promptLabel;
        [SerializeField]
        private UIAchievementTexture m_achievementTexture;
        [SerializeField]
        private UIAlignmentBox m_vBox;
        /// <summary>
        /// Needs at least three frames, since index 2 is read for single-rank achievements.
        /// </summary>
        [SerializeField]
        private Texture[] m_awardRankFrames;
#pragma warning restore 649

        private void Awake()
        {
        }

        protected override void Render(SocialMediaAchievementData _data)
        {
            AcierProtocol.AchievementMapping.Definition mappingDefinition = _data.AchievementMappingDefinition;

            Achievements.AchievementsManager achievementManager = StateManager.Instance.AchievementsManager;
            // The protocol mapping is turned into a database definition, which supplies both the
            // name key and the icon.
            Database.AchievementDefinition achievementDefinition = achievementManager.GetAchievementDefinition(mappingDefinition);

            m_nameLabel.text = Localization.LocalizationManager.Instance.Get(achievementDefinition.NameLocaKey.Key);
            // The prompt is picked by availability alone, with no other platform check.
            m_promptLabel.text = Localization.LocalizationManager.Instance.Get(FacebookManager.IsAvailable ? Loca.COMMON_SOCIAL_MEDIA_SHARE_MESSAGE_FB : Loca.COMMON_SOCIAL_MEDIA_SHARE_MESSAGE_WEIBO);

            // A mapping with exactly one rank always uses frame index 2, whatever RankIndex holds.
            if ((mappingDefinition.ranks.Length == 1))
            {
                m_achievementTexture.SetMaterialData(achievementDefinition.Icon.AccessObject<Texture>(), m_awardRankFrames[2], 0);
            }
            else
            {
                // RankIndex is 1-based here. RankIndex 1 selects frame 0 and RankIndex 3 selects
                // frame 2, so 0 or a value past the array length is out of range.
                m_achievementTexture.SetMaterialData(achievementDefinition.Icon.AccessObject<Texture>(), m_awardRankFrames[_data.RankIndex - 1], 0);
            }
        }

        /// <summary>
        /// Update alignment. At this point, content should be already 
        /// rendered (see <see cref="PopUpContentView.SetData"/>), thus sizes of 
        /// all parts of the content should be final.
        /// This is usually not done in Render, because
        /// at this point, all text labels are not necessarily positioned
        /// into their final place, thus early alignment may
        /// be erroneous.
        /// </summary>
        public override void UpdateLayout()
        {
            // The lambda is registered as one-shot, so it runs on the next reposition only.
            EventDelegate.Add(m_vBox.OnReposition, () =>
            {
                EventDelegate.Execute(onLayoutFinished);
            }, true);
            m_vBox.RepositionNow = true;
        }

        public class SocialMediaAchievementData : PopUpContentData
        {
            public AcierProtocol.AchievementMapping.Definition AchievementMappingDefinition;
            /// <summary>
            /// Only read when the achievement has more than one rank.
            /// </summary>
            public int RankIndex;

            public override UIPopup.EContentType Type
            {
                get
                {
                    return UIPopup.EContentType.SocialMediaShareAchievement;
                }
            }
        }
    }
}
