/*
 * Abstract base for the data a popup content view renders: each subclass names its content type
 * and may report a resource cost display, which is off by default; the two colours are shared
 * backgrounds for cost entries, one of them for missing resources.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.Popup
{
    public abstract class PopUpContentData
    {
        public static readonly Color RESOURCES_MISSING_BG_COLOR = new Color32(77, 1, 1, 255);
        public static readonly Color RESOURCES_COST_BG_COLOR = new Color32(78, 79, 82, 255);

        public abstract UIPopup.EContentType Type { get; }
        public virtual bool HasResourceContentDisplay
        {
            get
            {
                return false;
            }
        }
    }
}
