//--------------------------------------------------------------------------------------
/// <summary>
/// UIRankAssassinDetailsController.cs - created 27.07.2016
/// </summary>
//--------------------------------------------------------------------------------------
#region Usings
using Assets.Scripts.Network;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.MVC.Controllers.Assassin;
using Assets.Scripts.UI.MVC.Controllers.Misc;
using Assets.Scripts.UI.MVC.Models.Assassin;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using SolraDor.Utils;
using UnityEngine;
#endregion
namespace Assets.Scripts.UI.MVC.Controllers.Rankings
{
    //--------------------------------------------------------------------------------------
    /// <summary>
    /// 
    /// </summary>
    //--------------------------------------------------------------------------------------
    public class UIRankAssassinDetailsController : UIControllerBase
    {
        #region Exported Members

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        [SerializeField, CheckAssigned]
        private UIAssassinSkillSummeryController m_assassinSummeryController;

        [SerializeField, CheckAssigned]
        private UIAssassinPortraitWithHeroicRankController m_assassnPortraitController;

        [SerializeField, CheckAssigned]
        private UIRankEntryDetailsController m_rankDetailsController;

        [SerializeField, CheckAssigned]
        private UIHeaderTitleController m_headerController;
        #endregion

        #region Methods

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void UpdateRankAssassinDetails(UIAssassinLeaderboardUserDetailsModel _leaderboardUserModel)
        {
            // Summary and portrait are deferred to the next OnUpdateUnity through this flag, while
            // the header title and rank details are updated right away.
            m_updateDataOnNextUpdate = true;

            m_leaderboardUserModel = _leaderboardUserModel;

            // The localized page title gets its "type" placeholder filled with the model's Title.
            m_headerController.UpdateTitle(LocalizationManager.Instance.Get(
                LocalizationIDs.UI_LEADERBOARD_X_SCREEN_PAGE_TITLE,
                new StringMapper() { { "type", m_leaderboardUserModel.Title } }));

            m_rankDetailsController.UpdateRankEntryDetails(m_leaderboardUserModel);
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public override void OnControllerClicked()
        {
            // A click fetches the clicked user's assassin from the network and opens the equipment
            // preview with it.
            base.OnControllerClicked();

            // The user is taken from the model current at click time, and the callback reads the
            // model again when the response arrives.
            var user = m_leaderboardUserModel.LeaderBoardUser;

            // make network request
            var pCallback = new System.AsyncCallback((System.IAsyncResult _response) =>
            {
                // Errors return silently, so no preview opens and the user gets no message from
                // here.
                if (_response.IsError())
                {
                    return;
                }

                // The result is cast to the typed result for GetForeignAssassinResponse; the
                // preview then gets the user name, heroic rank, -1 and the returned assassin.
                var response = (_response as AsyncDataResult<GetForeignAssassinResponse>).Result();
                Singleton<UIScreenManager>.Instance.SceneData.AssassinAndEquipmentPreview.OpenPreview(m_leaderboardUserModel.UserName, m_leaderboardUserModel.HeroicRank, -1, response.assassin);
            });

            // The request delegate asks ProfileManager for the assassin by user ID, and pCallback
            // handles the response through UINetworkAdaptor.BlockedNetworkRequest.
            UINetworkAdaptor.BlockedNetworkRequest(new UINetworkAdaptor.DataStoreRequest((System.AsyncCallback _asyncResult) =>
            {
                Singleton<StateManager>.Instance.ProfileManager.GetForeignAssassinByUserId(user.userId, _asyncResult, null);
            }), null, pCallback);
        }

        #endregion

        #region Internal And Private

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        protected override void OnUpdateUnity()
        {
            base.OnUpdateUnity();

            // A one-shot flag: several detail updates before the next frame collapse into one
            // refresh that uses the latest model.
            if (m_updateDataOnNextUpdate)
            {
                m_updateDataOnNextUpdate = false;
                m_assassinSummeryController.UpdateSummery(m_leaderboardUserModel.Summery);

                // Without an assassin the summary is still updated, but the portrait keeps its
                // previous content.
                if (m_leaderboardUserModel.Assassin != null)
                {
                    // All four IDs start as Invalid and are filled by reference from the model's
                    // portrait data.
                    var pHeadGameId = global::Database.GameID.Invalid;
                    var pUpperBodyGameId = global::Database.GameID.Invalid;
                    var pLowerBodyGameId = global::Database.GameID.Invalid;
                    var pWeaponGameId = global::Database.GameID.Invalid;

                    m_leaderboardUserModel.GetAssasssinPortraitData(ref pHeadGameId,
                                                                    ref pUpperBodyGameId,
                                                                    ref pLowerBodyGameId,
                                                                    ref pWeaponGameId);

                    m_assassnPortraitController.UpdateAssassinPortrait(pHeadGameId,
                                                                       pUpperBodyGameId,
                                                                       pLowerBodyGameId,
                                                                       pWeaponGameId,
                                                                       false,
                                                                       m_leaderboardUserModel.HeroicRank);
                }
            }    
        }

        /// <summary>
        /// Set by UpdateRankAssassinDetails and cleared on the first update that applies it.
        /// </summary>
        private bool m_updateDataOnNextUpdate = false;

        /// <summary>
        /// Holds the last model passed in; it is read both by the deferred update and by the click
        /// request.
        /// </summary>
        private UIAssassinLeaderboardUserDetailsModel m_leaderboardUserModel;
        #endregion
    }
} // Namespace
