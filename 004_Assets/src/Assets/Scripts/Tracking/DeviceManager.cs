/*
 * Gathers device, network, locale and build facts for tracking. Most properties are read live from
 * Unity, the localization manager or NativeTools on every access, with nothing cached. The
 * exceptions are UserCountry and QualitySettingsName, which other code must set.
 * CreateTrackingDeviceInfo and CreateTrackingAppInfo pack these values into the protocol
 * structures, so each call takes a fresh snapshot.
 */
using AcierProtocol;
using Assets.Scripts.Native;
using Assets.Scripts.UI.Localization;
using UnityEngine;

namespace Assets.Scripts.Tracking
{
    public static class DeviceManager
    {
        #region Manually Filled Variables

        public static string ClientIpAddress
        {
            // Reads Unity's legacy networking player info each time it is accessed.
            get { return UnityEngine.Network.player.ipAddress; }
        }

        public static string ConnectivityType
        {
            get { return Application.internetReachability.ToString(); }
        }

        public static string DeviceOS
        {
            get { return SystemInfo.operatingSystem; }
        }

        public static string DeviceModel
        {
            get { return SystemInfo.deviceModel; }
        }

        public static string DeviceLanguage
        {
            get { return Application.systemLanguage.ToString(); }
        }

        public static string AppLanguage
        {
            // Needs LocalizationManager.Instance to be available whenever this is read, including
            // from CreateTrackingAppInfo.
            get { return LocalizationManager.Instance.CurrentLanguage.ToString(); }
        }

        /// <summary>
        /// Country of the user.
        /// </summary>
        public static string UserCountry { get; set; }
        
        /// <summary>
        /// Name of the quality Settings. Low, Medium, High with resolution and other informations.
        /// </summary>
        public static string QualitySettingsName { get; set; }
        #endregion

        #region Auto Filled Variables

        /// <summary>
        /// Properties in this region only forward to NativeTools; their values depend entirely on
        /// the native side.
        /// </summary>
        public static string StoreCountry
        {
            get { return NativeTools.StoreCountry; }
        }

        public static string CarrierName
        {
            get { return NativeTools.CarrierName; }
        }

        public static string RadioAccessTechnology
        {
            get { return NativeTools.RadioAccessTechnology; }
        }

        public static string BundleVersion
        {
            get { return NativeTools.BundleVersion; }
        }

        #endregion

        /// <summary>
        /// Formats are checked in a fixed order. DXT1 support wins even when ETC2 is also
        /// supported, and a device with neither gets Generic.
        /// </summary>
        public static EQualityTextureType GetMostOptimalTextureType()
        {
            if (SystemInfo.SupportsTextureFormat(TextureFormat.DXT1))
            {
                return EQualityTextureType.DXT;
            }
            else if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGB))
            {
                return EQualityTextureType.ETC2;
            }
            return EQualityTextureType.Generic;

        }

        /// <summary>
        /// Each call evaluates every source again, including the texture format probe. The platform
        /// field is fixed to GoogleDevice whatever device is running.
        /// </summary>
        public static TrackingDeviceInfo CreateTrackingDeviceInfo()
        {
            return new TrackingDeviceInfo
            {
                device             = DeviceModel,
                os                 = DeviceOS,
                deviceLanguage     = DeviceLanguage,
                graphicsDeviceName = SystemInfo.graphicsDeviceName,
                systemMemorySize   = SystemInfo.systemMemorySize,
                processorType      = SystemInfo.processorType,                
                textureType        = DeviceManager.GetMostOptimalTextureType(),
                platform           = EPlatform.GoogleDevice,
                tv                 = NativeTools.IsTVDevice,
            };
        }
        public static TrackingAppInfo CreateTrackingAppInfo()
        {
            // BuildName needs Main.Instance and its BuildDefinition to be set before this is
            // called.
            return new TrackingAppInfo
                {
                    appLanguage            = AppLanguage,
                    serverProtocolVersion  = (int)AcierProtocolConstants.protocolVersion,
                    buildNumber            = Main.Instance.BuildDefinition.BuildName,
                    bundleVersion          = BundleVersion,
                    qualitySettingsName    = (QualitySettingsName != null) ? QualitySettingsName : string.Empty,
                };
        }

    }
}
