using System;
using UnityEngine;
using Assets.Scripts.UI.Utils;

namespace Assets.Scripts.UI.Screens.CreditsScreen
{
    /// <summary>
    /// Represents a base credit item.
    /// </summary>
    public interface ICreditsItem
    {
        /// <summary>
        /// Type decides how the credits screen treats the item.
        /// </summary>
        ECreditsItemType Type {
            get;
        }

        /// <summary>
        /// Used to determine if this item is visible or not.
        /// </summary>
        float Position
        {
            // Compared against the visible range to decide whether the item is drawn.
            get;
        }

        /// <summary>
        /// Height of this item.
        /// </summary>
        float Size
        {
            // The item's height; Position plus Size gives where the next item starts.
            get;
        }

        /// <summary>
        /// The associated tab assigned to this credits item.
        /// </summary>
        CreditsTab Tab
        {
            // Settable so the tab can be assigned after the item is created.
            get;
            set;
        }
    }
}
