using UnityEngine;

namespace Assets.Scripts.UI.Tutorial.Flow.Bases
{
    /// <summary>
    /// Used for any popup that is using a header & text.
    /// </summary>
    interface IPopupTexts
    {
        /// <summary>
        /// Gets the header text ID used in the database.
        /// </summary>
        /// <returns></returns>
        int GetHeaderText();

        /// <summary>
        /// Gets the description text ID used in the database.
        /// </summary>
        /// <returns></returns>
        int GetDescriptionText();
    }
}
