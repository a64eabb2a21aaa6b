/*
 * Four event types read their settings from the name/value properties of a protocol event: a happy
 * hour for a shop bundle, a percentage for one bundle, a bundle's visibility and position, and a
 * happy hour for a shop category. Each constructor hands the event to EventBase, and each
 * OnProcessEvent override scans every property once, comparing names ordinally ignoring case.
 * Unknown names are skipped, a repeated name keeps its last value, and a missing one leaves the
 * property at its type's default.
 */
using AcierProtocol;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.State.EventManager.Data
{
    /// <summary>
    /// Event shop bundle happy hour.
    /// </summary>
    public class EventShopBundleHappyHour : EventBase
    {
        public string ShopBundleName { get; private set; }
        public EShopCategory ShopCategory { get; private set; }
        public float Multiplier { get; private set; }

        // cf. EventUtils::Keys::
        private const string c_categoryParamName = "shop.category";
        /// <summary>
        /// These are the same keys as in EventShopCategoryHappyHour, so the same event properties
        /// fill either class.
        /// </summary>
        private const string c_percentageParamName = "multiplier";

        /// <summary>
        /// Initializes a new instance of the <see cref="Assets.Scripts.UI.State.EventManager.Data.EventShopBundleHappyHour"/> class.
        /// </summary>
        /// <param name="_event">Event.</param>
        public EventShopBundleHappyHour(AcierProtocol.Event _event)
            : base(_event)
        {
        }

        /// <summary>
        /// The multiplier is read as a float and the category through ParseEnum; without a category
        /// property the category keeps its default value.
        /// </summary>
        protected override void OnProcessEvent(AcierProtocol.Event _event)
        {
            for (int index = 0; index < _event.properties.Length; ++index)
            {
                AcierProtocol.Event.Property propertie = _event.properties[index];

                if (string.Compare(propertie.name, c_categoryParamName, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // parse category
                    ShopCategory = propertie.ParseEnum<EShopCategory>();
                }
                else if (string.Compare(propertie.name, c_percentageParamName, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // parse percentage
                    Multiplier = propertie.GetFloatValue();
                }
            }

        }
    }

    /// <summary>
    /// Event shop bundle percentage.
    /// </summary>
    public class EventShopBundlePercentage : EventBase
    {
        /// <summary>
        /// The bundle is identified by the "shop.item.id" string rather than by a category.
        /// </summary>
        public string ShopBundleId { get; private set; }
        public float Multiplier { get; private set; }

        // cf. EventUtils::Keys::
        private const string c_shopBundleIdParamName = "shop.item.id";
        private const string c_percentageParamName = "multiplier";

        /// <summary>
        /// Initializes a new instance of the <see cref="Assets.Scripts.UI.State.EventManager.Data.EventShopBundlePercentage"/> class.
        /// </summary>
        /// <param name="_event">Event.</param>
        public EventShopBundlePercentage(AcierProtocol.Event _event)
            : base(_event)
        {

        }

        /// <summary>
        /// A property array with neither key leaves the id null and the multiplier 0.
        /// </summary>
        protected override void OnProcessEvent(AcierProtocol.Event _event)
        {
            for (int index = 0; index < _event.properties.Length; ++index)
            {
                AcierProtocol.Event.Property propertie = _event.properties[index];

                if (string.Compare(propertie.name, c_shopBundleIdParamName, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // parse id
                    ShopBundleId = propertie.GetStringValue();
                }
                else if (string.Compare(propertie.name, c_percentageParamName, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // parse percentage
                    Multiplier = propertie.GetFloatValue();
                }
            }
        }
    }

    /// <summary>
    /// Event shop bundle visibility.
    /// </summary>
    public class EventShopBundleVisibility : EventBase
    {
        public string ShopBundleId { get; private set; }
        public bool IsVisible { get; private set; }
        /// <summary>
        /// Read with GetIntValue from "position"; it stays 0 when the event has no position
        /// property.
        /// </summary>
        public int Position { get; private set; }

        // cf. EventUtils::Keys::
        private const string c_shopBundleIdParamName = "shop.item.id";
        private const string c_visibilityParamName = "visibility";
        private const string c_positionParamName = "position";

        /// <summary>
        /// Initializes a new instance of the <see cref="Assets.Scripts.UI.State.EventManager.Data.EventShopBundleVisibility"/> class.
        /// </summary>
        /// <param name="_event">Event.</param>
        public EventShopBundleVisibility(AcierProtocol.Event _event)
            : base(_event)
        {

        }

        /// <summary>
        /// Id, visibility and position are parsed independently, so an event may set any subset,
        /// and IsVisible stays false when its property is absent.
        /// </summary>
        protected override void OnProcessEvent(AcierProtocol.Event _event)
        {
            for (int index = 0; index < _event.properties.Length; ++index)
            {
                AcierProtocol.Event.Property propertie = _event.properties[index];

                if (string.Compare(propertie.name, c_shopBundleIdParamName, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // parse id
                    ShopBundleId = propertie.GetStringValue();
                }
                else if (string.Compare(propertie.name, c_visibilityParamName, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // parse visibility
                    IsVisible = propertie.GetBoolValue();
                }
                else if (string.Compare(propertie.name, c_positionParamName, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // parse position
                    Position = propertie.GetIntValue();
                }
            }
        }
    }

    /// <summary>
    /// Eventshop category happy hour.
    /// </summary>
    public class EventShopCategoryHappyHour : EventBase
    {
        public string ShopBundleName { get; private set; }
        public EShopCategory ShopCategory { get; private set; }
        public float Multiplier { get; private set; }

        // cf. EventUtils::Keys::
        private const string c_categoryParamName = "shop.category";
        private const string c_percentageParamName = "multiplier";

        /// <summary>
        /// Initializes a new instance of the <see cref="Assets.Scripts.UI.State.EventManager.Data.EventShopCategoryHappyHour"/> class.
        /// </summary>
        /// <param name="_event">Event.</param>
        public EventShopCategoryHappyHour(AcierProtocol.Event _event)
            : base(_event)
        {
        }

        /// <summary>
        /// Parsing matches EventShopBundleHappyHour key for key, reading "shop.category" and
        /// "multiplier".
        /// </summary>
        protected override void OnProcessEvent(AcierProtocol.Event _event)
        {
            for (int index = 0; index < _event.properties.Length; ++index)
            {
                AcierProtocol.Event.Property propertie = _event.properties[index];

                // The key "shop.category" contains a dot, unlike the banner template's
                // "shopCategory", so the two property sets do not share names.
                if (string.Compare(propertie.name, c_categoryParamName, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // parse category
                    ShopCategory = propertie.ParseEnum<EShopCategory>();
                }
                else if (string.Compare(propertie.name, c_percentageParamName, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // parse percentage
                    Multiplier = propertie.GetFloatValue();
                }
            }
        }
    }
}
