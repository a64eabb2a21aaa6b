/*
 * Fires a call-to-action when an assassin has a pile of unspent skill points. CheckTrigger records
 * the chosen assassin in m_switchToAssassinId, and RedirectToScreen selects that assassin before
 * the base redirect, so CheckTrigger must run first on the same instance. The current assassin is
 * tested first, with a threshold that depends on how many points it has already spent. If it does
 * not qualify, the assassin with the most points across the roster is tested against
 * UnusedSPRandomAssassin.
 */
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Screens.Popup.CallToActionPopup;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using static Assets.Scripts.UI.State.TemplateManager;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using AssetBundleData;
using SharedBaseLib.Serialization;
using SolraDor.Utils;

namespace Assets.Scripts.Database
{
    public class CTADefinitionUnspentSkillPoints : CTADefinitionBase
    {
        public CTADefinitionUnspentSkillPoints(AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
        }

        public int UsedSPThreshold
        {
            get;
            protected set;
        }

        public int UnusedSPNeverUsed
        {
            get;
            protected set;
        }

        public int UnusedSPNormal
        {
            get;
            protected set;
        }

        public int UnusedSPRandomAssassin
        {
            get;
            protected set;
        }

        /// <summary>
        /// Set by CheckTrigger and read by RedirectToScreen; null means no switch is wanted.
        /// </summary>
        private UIAssasinId m_switchToAssassinId;

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            UsedSPThreshold = _s.SerializeInt("UsedSPThreshold", UsedSPThreshold);
            UnusedSPNeverUsed = _s.SerializeInt("UnusedSPNeverUsed", UnusedSPNeverUsed);
            UnusedSPNormal = _s.SerializeInt("UnusedSPNormal", UnusedSPNormal);
            UnusedSPRandomAssassin = _s.SerializeInt("UnusedSPRandomAssassin", UnusedSPRandomAssassin);
        }

        protected override EResult CheckTrigger()
        {
            // Cleared on every check, so a choice from an earlier check cannot carry over.
            m_switchToAssassinId = null;

            ProfileManager profileManager = Singleton<StateManager>.Instance.ProfileManager;

            Assassin[] assassins = profileManager.Profile.assassins.assassins;
            Assassin currentAssassin = null;
            Assassin otherMaxAssassin = null;

            for (int i = 0; i < assassins.Length; ++i)
            {
                Assassin cAssassin = assassins[i];

                // The strict comparison keeps the earliest assassin in the array on ties; the
                // current assassin is also a candidate.
                if (otherMaxAssassin == null || cAssassin.skillPoints >  otherMaxAssassin.skillPoints)
                {
                    otherMaxAssassin = cAssassin;
                }

                if (cAssassin.id == profileManager.CurrentAssassinId)
                {
                    currentAssassin = cAssassin;
                }
            }

            if (currentAssassin != null)
            {
                // Example: with UsedSPThreshold 10, an assassin that spent 12 points uses
                // UnusedSPNormal, and one that spent 10 uses UnusedSPNeverUsed.
                bool useUsedSPThreshold = currentAssassin.PointSpent() > UsedSPThreshold;
                int threshold = useUsedSPThreshold ? UnusedSPNormal : UnusedSPNeverUsed;

                if (currentAssassin.skillPoints >= threshold)
                {
                    m_switchToAssassinId = currentAssassin.id;

                    return EResult.Fullfilled;
                }
            }

            // The fallback can pick the current assassin again if it holds the most points.
            if (otherMaxAssassin != null && otherMaxAssassin.skillPoints >= UnusedSPRandomAssassin)
            {
                m_switchToAssassinId = otherMaxAssassin.id;

                return EResult.Fullfilled;
            }

            return EResult.Proceed;
        }

        public override void RedirectToScreen()
        {
            ProfileManager profileManager = Singleton<StateManager>.Instance.ProfileManager;

            // SelectedAssassin is assigned only when it differs from the chosen assassin.
            if (m_switchToAssassinId != null && profileManager.SelectedAssassin != m_switchToAssassinId)
            {
                profileManager.SelectedAssassin = m_switchToAssassinId;
            }

            // The base redirect runs after the selection, so the target screen opens with the
            // chosen assassin selected.
            base.RedirectToScreen();
        }
    }
}
