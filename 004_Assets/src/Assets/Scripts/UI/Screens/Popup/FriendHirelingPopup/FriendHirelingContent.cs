/*
 * Renders a popup that offers to add a hireling's owner as a friend, using the HirelingAssassin
 * held in FriendHirelingData. Render fills the class, assassin name, owner name and item-power
 * labels. It shows the global friend-add reward when one exists and draws a faded heroic portrait
 * plus a regular portrait. It also sets the question text with the owner's name escaped and
 * coloured.
 */
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Localization;
using UnityEngine;

using Assets.Scripts.UI.SocialScreen;
using AcierProtocol;
using Assets.Scripts.UI.State;

namespace Assets.Scripts.UI.Screens.Popup.FriendHirelingPopup
{
    public class FriendHirelingContent : PopUpContentView<FriendHirelingContent.FriendHirelingData>
    {
        [CheckAssigned]
        [SerializeField]
        UIExtendedLabel m_classLabel;

        [CheckAssigned]
        [SerializeField]
        UIExtendedLabel m_assassinLabel;

        [CheckAssigned]
        [SerializeField]
        UIExtendedLabel m_usernameLabel;

        [CheckAssigned]
        [SerializeField]
        UIExtendedLabel m_levelLabel;

        [CheckAssigned]
        [SerializeField]
        UIExtendedLabel m_rewardLabel;

        [CheckAssigned]
        [SerializeField]
        UIExtendedLabel m_questionLabel;

        [CheckAssigned]
        [SerializeField]
        UIPortraitTexture m_portraitTexture;

        [CheckAssigned]
        [SerializeField]
        UISprite m_resourceSprite;

        [CheckAssigned]
        [SerializeField]
        UIHeroicPortraitTexture m_heroicPortrait;

        [CheckAssigned]
        [SerializeField]
        GameObject m_rewardNode;

        protected override void Render(FriendHirelingData _data)
        {
            HirelingAssassin hireling = _data.Hireling;
            FriendUtil.SetAssassinClassLabel(m_classLabel, hireling.classTypeId, Assassin.EClassTypeId.NONE);
            m_assassinLabel.text = hireling.GetHirelingName();
            m_usernameLabel.text = hireling.userName;
            // The level label shows the hireling's itemPower, formatted as an integer by the
            // localization manager.
            m_levelLabel.text = LocalizationManager.Instance.GetInteger(hireling.itemPower);

            // The reward comes from the global addFriendReward template, not from the hireling,
            // and only its first resource is displayed.
            var reward = StateManager.Instance.TemplateManager.Globals.addFriendReward;
            bool hasReward = reward.resources.Length > 0;
            if (hasReward)
            {
                m_rewardLabel.text = LocalizationManager.Instance.GetInteger(reward.resources[0].amount);
                // The sprite is enabled only when SetCurrenySymbol returns true for that resource.
                m_resourceSprite.enabled = Utils.UICurrencyHelper.SetCurrenySymbol(m_resourceSprite, reward.resources[0]);
            }
            // With no reward resources, the whole reward node is hidden and the reward label is
            // left untouched.
            m_rewardNode.SetActive(hasReward);

            // The heroic portrait is drawn nearly transparent, at alpha 0.1.
            m_heroicPortrait.alpha = 0.1f;
            Utils.UIPortraitUtil.UpdateHeroicPortraitByHirelingAssassin(hireling, hireling.rankIdx, m_heroicPortrait);

            // NGUIText.EscapeSymbols makes markup characters in the user name display literally
            // instead of being parsed as NGUI formatting.
            var hirelingName = NGUIText.EscapeSymbols(hireling.userName);
            // The colour's channels are 0–255 values divided by 255 to fit Unity's 0–1 Color
            // range.
            m_questionLabel.SetLocalizationKey(StringId.FRIEND_MISSION_ASSASSIN_QUESTION, new StringMapper
            {
                {"player_name", new UINGUIFormattedText(hirelingName, new NGUIColoredText(new Color(73 / 255f, 138 / 255f, 189 / 255f, 1f)))}
            });
            
            Utils.UIPortraitUtil.UpdatePortraitByColorDef(hireling, m_portraitTexture, true, null);
        }

        void Awake()
        {
        }

        public class FriendHirelingData : PopUpContentData
        {
            public override UIPopup.EContentType Type { get { return UIPopup.EContentType.FriendHireling; } }
            /// <summary>
            /// Render reads this without a null check, so it must be set before the popup is shown.
            /// </summary>
            public HirelingAssassin Hireling { get; set; }
        }
    }
}
