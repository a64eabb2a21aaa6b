namespace Assets.Scripts.UI.MVC.Controllers.Banner
{
    using Assets.Scripts.Audio;
    using Assets.Scripts.UI.Utils.Extensions;
    using Assets.Scripts.UI.State.EventManager.Data;
    using UnityEngine;
    using SolraDor.Utils;

    /// <summary>
    /// A banner;s base controller
    /// </summary>
    public abstract class UIBannerBaseController : UIControllerBase
    {
        /// <summary>
        /// The banners layout type
        /// </summary>
        public virtual EBannerType LayoutType { get; set; }

        /// <summary>
        /// Is this banner currently allowed to respond to user input
        /// </summary>
        public virtual bool IsAllowedToBeTapped { get; set; }

        /// <summary>
        /// Update banner data from a given event
        /// </summary>
        /// <param name="_event">The event banner data</param>
        public abstract void UpdateBannerData(EventBase _event);

        /// <summary>
        /// Shows the banner icon instantly.
        /// </summary>
        public virtual void InstantShowItem()
        {
        }

        /// <summary>
        /// Call when navigating to any screen from a banner button press
        /// </summary>
        public virtual void OnNavigateToScreen()
        {
            // Overrides should call this base method to keep the accept sound on navigation.
            AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_accept);
        }
    }
}
