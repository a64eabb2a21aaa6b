namespace Assets.Scripts.UI.MVC.Controllers.Assassin
{
    using Assets.Scripts.UI.MVC.UIView.Assassin;
    using Assets.Scripts.UI.Utils;
    using Assets.Scripts.UI.Utils.Development;
    using UnityEngine;

    /// <summary>
    /// The assassin portrait was a heroic rank indicator on bottom right corner.
    /// </summary>
    public class UIAssassinPortraitWithHeroicRankController : UIControllerBase
    {
        [SerializeField]
        [CheckAssigned]
        private UIAssassinPortraitView m_assassinPortraitView;

        /// <summary>
        /// Updates the assassin.
        /// </summary>
        /// <param name="_assassin">The assassin.</param>
        /// <param name="_heroicRank">The heroic rank.</param>
        public void UpdateAssassinPortrait(AcierProtocol.Assassin _assassin, int _heroicRank)
        {
            UIPortraitUtil.UpdatePortraitByColorDef(_assassin, m_assassinPortraitView.AssassinPortrait);
            // Passes null for the assassin, so the badge depends only on _heroicRank.
            UIPortraitUtil.UpdateHeroicPortraitByAssassin(null, _heroicRank, m_assassinPortraitView.AssassinHeroicPortrait, false);
        }

        /// <summary>
        /// Updates the assassin portrait.
        /// </summary>
        /// <param name="_headId">The head id.</param>
        /// <param name="_humanoidId">The humanoid id.</param>
        /// <param name="_colorId">The color id.</param>
        /// <param name="_itemId">The item id.</param>
        /// <param name="_hideAssassin">if set to <c>true</c> [hide assassin].</param>
        /// <param name="_heroicRank">The heroic rank.</param>
        public void UpdateAssassinPortrait(global::Database.GameID _headId, global::Database.GameID _humanoidId, global::Database.GameID _colorId, global::Database.GameID _itemId, bool _hideAssassin, int _heroicRank)
        {
            UIPortraitUtil.UpdatePortraitByColorDef(_headId, _humanoidId, _colorId, _itemId, m_assassinPortraitView.AssassinPortrait);
            // Hiding sets alpha to 0.01 rather than 0 and leaves the widget active.
            m_assassinPortraitView.AssassinPortrait.alpha = _hideAssassin ? 0.01f : 1f;
            UIPortraitUtil.UpdateHeroicPortraitByAssassin(null, _heroicRank, m_assassinPortraitView.AssassinHeroicPortrait, false);
        }
    }
}
