/*
 * Works out which graphics quality a device should get and reports the chosen settings.
 * GetDeviceIdentifier builds a key from the device model and GPU name. A one-time profile name in
 * local storage can replace that key, and the replacement is kept in static state for the rest of
 * the process. CurrentDeviceProfile sorts the device into a DeviceProfile tier by matching
 * substrings of the GPU name, then raises the lowest tier on large screens.
 * FallbackQualityProfiles holds five ready-made settings keyed 0 to 4, and the ToString extension
 * turns a settings object into readable multi-line text.
 */
using AcierProtocol;
using SharedBaseLib.Core;
using UnityEngine;
using System;
using Assets.Scripts.Tracking;
using System.Text;
using SolraDor.Utils;
using System.Text.RegularExpressions;

namespace Assets.Scripts
{
    public static class QualitySettingsHelper
    {
        /// <summary>
        /// Holds the computed identifier only once a stored override has been picked up; until then
        /// it stays empty.
        /// </summary>
        public static string OriginalDeviceIdentifier = string.Empty;
        /// <summary>
        /// Once set, this survives after local storage is cleared, so later calls keep returning
        /// the override.
        /// </summary>
        private static string s_overriddenDeviceIdentifier = string.Empty;
        /// <summary>
        /// Quality rises with the key: 0 and 1 differ only in downScaling, 2 raises renderingLOD to
        /// Medium, 3 switches asset bundles to High with qualityLevel 3, and 4 uses High LOD,
        /// qualityLevel 5 and crowdQuality 0.65 instead of 0.2.
        /// </summary>
        public static BBDictionary<int, AcierProtocol.QualitySettings> FallbackQualityProfiles =
            new BBDictionary<int, AcierProtocol.QualitySettings>
            {
                {
                    0,
                    new AcierProtocol.QualitySettings
                    {
                        assetBundleQuality = EQualityAssetBundle.Low,
                        renderingLOD = EQualityShaderLOD.Low,
                        qualityLevel = 2, 
                        crowdQuality = 0.2f,
                        virtualStickScale = 0f,
                        downScaling = true,
                        textureType = EQualityTextureType.Standard,
                    }
                },
                {
                    1,
                    new AcierProtocol.QualitySettings
                    {
                        assetBundleQuality = EQualityAssetBundle.Low,
                        renderingLOD = EQualityShaderLOD.Low,
                        qualityLevel = 2,
                        crowdQuality = 0.2f,
                        virtualStickScale = 0f,
                        downScaling = false,
                        textureType = EQualityTextureType.Standard,
                    }
                },
                {
                    2,
                    new AcierProtocol.QualitySettings
                    {
                        assetBundleQuality = EQualityAssetBundle.Low,
                        renderingLOD = EQualityShaderLOD.Medium,
                        qualityLevel = 2,
                        crowdQuality = 0.2f,
                        virtualStickScale = 0f,
                        downScaling = false,
                        textureType = EQualityTextureType.Standard,
                    }
                },
                {
                    3,
                    new AcierProtocol.QualitySettings
                    {
                        assetBundleQuality = EQualityAssetBundle.High,
                        renderingLOD = EQualityShaderLOD.Medium,
                        qualityLevel = 3,
                        crowdQuality = 0.2f,
                        virtualStickScale = 0f,
                        downScaling = false,
                        textureType = EQualityTextureType.Standard,
                    }
                },
                {
                    4,
                    new AcierProtocol.QualitySettings
                    {
                        assetBundleQuality = EQualityAssetBundle.High,
                        renderingLOD = EQualityShaderLOD.High,
                        qualityLevel = 5,
                        crowdQuality = 0.65f,
                        virtualStickScale = 0f,
                        downScaling = false,
                        textureType = EQualityTextureType.Standard,
                    }
                }
            };

        public static string GetDeviceIdentifier()
        {
            string deviceIdentifier = string.Empty;
            string backendSuffix = "_IL2CPP";

            if (string.IsNullOrEmpty(deviceIdentifier))
            {
                // For example, model "M" with GPU "G" gives "M_G_IL2CPP".
                deviceIdentifier = SystemInfo.deviceModel + "_" + SystemInfo.graphicsDeviceName + backendSuffix;
            }

            //save overriden device identifier
            if (Singleton<Database.LocalStorage>.IsAvailable)
            {
                // The stored name is read once and then cleared in storage, so it takes effect for
                // this run only; the computed identifier is kept in OriginalDeviceIdentifier.
                string profileName = Singleton<Database.LocalStorage>.Instance.QualityDeviceProfileName;
                if (!string.IsNullOrEmpty(profileName))
                {
                    OriginalDeviceIdentifier = deviceIdentifier;
                    s_overriddenDeviceIdentifier = Singleton<Database.LocalStorage>.Instance.QualityDeviceProfileName;
                    Singleton<Database.LocalStorage>.Instance.QualityDeviceProfileName = string.Empty;
                }
            }

            // An override taken up by any earlier call still wins, even when local storage is not
            // available now.
            return (string.IsNullOrEmpty(s_overriddenDeviceIdentifier)) ? deviceIdentifier : s_overriddenDeviceIdentifier;
        }

        /// <summary>
        /// Its extra parameter gives it a different signature from object.ToString, so it is called
        /// as settings.ToString(id). The quality name comes from DeviceManager, not from the
        /// settings object.
        /// </summary>
        public static string ToString(this AcierProtocol.QualitySettings _qualitySettings, string _devideId)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("QualityDefinition \n");
            sb.AppendFormat("Quality Name: {0} \n", DeviceManager.QualitySettingsName);
            sb.AppendFormat("DeviceID: {0} \n", _devideId);
            sb.AppendFormat("AssetBundleQuality: {0} \n", _qualitySettings.assetBundleQuality);
            sb.AppendFormat("RenderingLOD: {0} \n", _qualitySettings.renderingLOD);
            // Two decimals, so 0.2 prints as "0.20".
            sb.AppendFormat("CrowdQuality: {0:0.00} \n", _qualitySettings.crowdQuality);
            sb.AppendFormat("VirtualStickScale: {0:0.00} \n", _qualitySettings.virtualStickScale);
            sb.AppendFormat("DownScaling: {0} \n", _qualitySettings.downScaling);
            sb.AppendFormat("TextureType: {0} \n", _qualitySettings.textureType);
            sb.AppendFormat("EveryplayEnabled: {0} \n", _qualitySettings.everyPlayEnabled);

            return sb.ToString();
        }

        public static DeviceProfile CurrentDeviceProfile
        {
            get
            {
                // The name is read again on every access; nothing is cached.
                string gpuType = SystemInfo.graphicsDeviceName;
                // Any GPU name that no branch below matches stays Low.
                DeviceProfile profile = DeviceProfile.Low;
                if (gpuType.Contains("Adreno"))
                {
                    // The substring tests run before the number parse, so a name containing "320"
                    // anywhere is LowMid whatever its other digits.
                    if (gpuType.Contains("320"))
                    {
                        profile = DeviceProfile.LowMid;
                    }
                    else if (gpuType.Contains("330"))
                    {
                        profile = DeviceProfile.HighMid;
                    }
                    else if (Convert.ToInt32(Regex.Match(gpuType, @"\d+").Value) >= 420)
                    {
                        profile = DeviceProfile.High;
                    }
                }
                else if (gpuType.Contains("Mali"))
                {
                    if (gpuType.Contains("T628"))
                    {
                        profile = DeviceProfile.High;
                    }
                    else if (gpuType.Contains("400"))
                    {
                        // Same as the default; listed so this family's "400" case is explicit.
                        profile = DeviceProfile.Low;
                    }
                }
                else if (gpuType.Contains("PowerVR") && gpuType.Contains("SGX") && gpuType.Contains("540"))
                {
                    profile = DeviceProfile.Low;
                }

                //Downscale cause of tablets
                if (DeviceProfile.Low == profile && Assets.Scripts.UI.Utils.UIUtil.GetScreenInches() > Assets.Scripts.UI.Utils.UIUtil.MAX_PHONE_INCHES)
                {
                    profile = DeviceProfile.LowMid;
                }

                return profile;
            }
        }

        /// <summary>
        /// Values run 0 to 4 in order from Low to PC.
        /// </summary>
        public enum DeviceProfile
        {
            Low = 0,
            LowMid,
            HighMid,
            High,
            PC
        }
    }
}
