/*
 * Reads a shop category and a visibility flag from the event's properties during base
 * construction, matching names case-insensitively.
 */
using System;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;

namespace Assets.Scripts.UI.State.EventManager.Data
{
    public class EventCategoryVisibility : EventBase
    {
        #region Properties

        public EShopCategory ShopCategory { get; private set; }
        public bool IsVisible { get; private set; }

        public EventCategoryVisibility(Event _event) : base(_event)
        {
        }

        #region Protected data

        private const string c_categoryParamName = "shop.category";
        /// <summary>
        /// Compared with OrdinalIgnoreCase, so "Visibility" also matches.
        /// </summary>
        private const string c_visibilityParamName = "visibility";

        #endregion

        #endregion

        protected override void OnProcessEvent(Event _event)
        {
            // Runs inside the base constructor. Other names are ignored, a repeated name keeps its
            // last value, and without a visibility property IsVisible stays false.
            for (int i = 0; i < _event.properties.Length; i++)
            {
                var property = _event.properties[i]; 
                if (string.Compare(property.name, c_categoryParamName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    ShopCategory = property.ParseEnum<EShopCategory>();
                }
                else if (string.Compare(property.name, c_visibilityParamName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    IsVisible = property.GetBoolValue();
                }
            }
        }
    }
}
