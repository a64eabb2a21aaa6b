//--------------------------------------------------------------------------------------
/// <summary>
/// UITabButtonHeaderController.cs (17.08.2015)
/// </summary>
//--------------------------------------------------------------------------------------
#region Usings

using Assets.Scripts.UI.MVC.Models.Misc;

using System;
#endregion
namespace Assets.Scripts.UI.MVC.Controllers.Misc
{
    //--------------------------------------------------------------------------------------
    /// <summary>
    /// 
    /// </summary>
    //--------------------------------------------------------------------------------------
    public abstract class UITabButtonHeaderController : UIControllerBase
    {
        #region Exported Members
        #endregion

        #region Properties

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public Action OnItemClicked { get; set; }
        #endregion

        #region Methods

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public abstract void Initialize(UITabButtonModel _model);

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public abstract void UpdateController(UITabButtonModel _model);

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public abstract void DeselectRewardItem();

        #endregion
    }
} // Namespace
