/*
 * Loads the data a session needs before play. FetchData runs the coroutines in order: the
 * first-contact file and the data files it lists into the cache manager, render quality, GameDB
 * from its cached file, the environment dictionary into SceneDictionary and PreloadBundles, then
 * the localization and download-screen bundles. QualitySettings must be set before GameDB and the
 * dictionary are read, because its texture type picks their filenames. GameDB must exist before
 * the translation and download-screen lookups. LastError and PotentialConnectionIssue are shared
 * failure state that each step may set, and GetSceneBundle and FillBundles read SceneDictionary
 * afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Timers;
using Assets.Scripts;
using Assets.Scripts.Crowd;
using Assets.Scripts.Database;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Missions;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI;
using FensaZa;
using FensaZa.Communication;
using FensaZa.Provider;
using AcierProtocol;
using static AcierProtocol.AcierProtocolSerializer;
using SharedBaseLib.Core;
using SharedBaseLib.Serialization;
using SharedBaseLib.System.Cache;
using SharedEnvironmentLib;
using SolraDor;
using SolraDor.Helpers;
using SolraDor.Utils;
using UnityEngine;
using Manager = SharedBaseLib.System.Cache.Manager;

public class Startup : MonoBehaviour
{    
    /// <summary>
    /// Bundles to preload after first contact
    /// </summary>
    public static readonly BBList<string> s_PreloadedScenes = new BBList<string>
    {
        "AnimusGlobe",
        "TutorialScene_01",
        "TutorialScene_02",
        "TutorialScene_03",
        "Firenze_palazzo_daytime",
        "Firenze_palazzo_nighttime",
        "Firenze_santacroce_stormy",
        "Firenze_santacroce_sunny",
        "Firenze_santacroce_Tutorial",
        "MonteRiggioni_DayTime",
        "MonteRiggioni_NightTime",
        "Roma_Castello_SantAngelo_Overcast",
        "Roma_Castello_SantAngelo_stormy",
        "Roma_Coloseum_Afternoon",
        "Roma_Coloseum_Foggy",
        "Forli_dusk",
        "Forli_siege"
    };

    public Database.GameDB GameDB
    {
        get; private set;
    }

    /// <summary>
    /// Copied from the cache manager when a download fails, set to true when a bundle request
    /// fails, and reset to false at the start of FetchData.
    /// </summary>
    public bool PotentialConnectionIssue
    {
        get; private set;
    }

    /// <summary>
    /// Empty means no step has failed yet; FetchData checks it after the first-contact and
    /// localization steps and stops if it holds text.
    /// </summary>
    public string LastError
    {
        get; private set;
    }

    /// <summary>
    /// Built and filled by RetrieveFirstContactData; GameDB loading and ReadEnvironmentDicFromCache
    /// look up their data files and hashes in it, so it must be loaded first.
    /// </summary>
    private FirstContact m_firstContacts;

    public TranslationsDef Translation
    {
        get; private set;
    }

    public EQualityAssetBundle Quality
    {
        get; private set;
    }

    private string BaseURL { get; set; }

    public BBDictionary<string, AssetBundleData.SceneAssetBundle> SceneDictionary { get; private set; }
    public BBHashSet<AssetBundleData.AssetBundleInfo> PreloadBundles { get; private set; }

    public AcierProtocol.QualitySettings QualitySettings { get; private set; }

    /// <summary>
    /// Resetting both failure fields and BaseURL first lets a caller run FetchData again and read
    /// LastError when the coroutine ends; a download-screen failure is reported only through
    /// LastError, since no step follows it.
    /// </summary>
    public IEnumerator FetchData(string _baseUrl)
    {
        PotentialConnectionIssue = false;
        LastError = string.Empty;
        BaseURL = _baseUrl;
        
        // Get first contact 
        yield return StartCoroutine(RetrieveFirstContactData());
        if (!string.IsNullOrEmpty(LastError))
        {
            // This is a blocker
            yield break;
        }

        // Quality settings
        ApplyRenderQuality();

        //also preload gamedb
        uint usedmemory = Profiler.GetMonoUsedSize();
        // The GameDB filename depends on QualitySettings.textureType, so ApplyRenderQuality must
        // run first. The cache key pairs the URL with the data file's Hash passed through
        // GetHashCode and cast to uint, the same value RetrieveFirstContactData used when
        // preparing it.
        FirstContact.DataFile rFile = m_firstContacts.GetDataFile(GameFolders.GetGameDBFilename((GameFolders.ETextureType)QualitySettings.textureType));
        string URL = GameFolders.GetAcierDataURL(_baseUrl, rFile.Filename);
        SimpleItem entry = Singleton<Manager>.Instance.GetEntry(URL, (uint)rFile.Hash.GetHashCode()) as SimpleItem;

        GameDB = new Database.GameDB(entry.CacheFile, Quality);

        usedmemory = Profiler.GetMonoUsedSize() - usedmemory;

        ReadEnvironmentDicFromCache();

        // Get Localization
        yield return StartCoroutine(RetrieveLocaData());
        if (!string.IsNullOrEmpty(LastError))
        {
            // This is a blocker
            yield break;
        }

        // Now we must found some images and data on download screen
        yield return StartCoroutine(RetrieveDownloadScreenData());

    }

    /// <summary>
    /// Uses the settings from Main when present, otherwise the fallback profile for the current
    /// device, then pushes them into Unity's quality level, the shader LOD, the asset bundle
    /// Quality and crowd quality.
    /// </summary>
    private void ApplyRenderQuality()
    {
        QualitySettings = Main.Instance.QualitySettings;

        //Add condition to catch the new dataflow
        if (QualitySettings == null)
        {
            //we didn't received anything...it should mean the server should have been used
            SetForcastedQuality();
        }

        RenderingSettings settings = RenderingSettings.Instance;

        //apply regular quality options
        UnityEngine.QualitySettings.SetQualityLevel(QualitySettings.qualityLevel, true);
        settings.shaderLOD = (int)QualitySettings.renderingLOD;

        // Apply global settings
        Quality = QualitySettings.assetBundleQuality;
        Crowd.CrowdQuality = QualitySettings.crowdQuality;

        // Special case: For AE we need to take out the shadows except in cinematics.
        if (QualitySettings.downScaling && QualitySettings.qualityLevel <= 3)
        {
            // For example, downscaling at quality level 3 removes shadows, while level 4 keeps the
            // current shadow distance.
            UnityEngine.QualitySettings.shadowDistance = 0.0f;
        }

    }

    private void SetForcastedQuality()
    {
        ApplyQualityProfile(QualitySettingsHelper.CurrentDeviceProfile);
    }

    /// <summary>
    /// Looks the profile up by its integer value; a profile with no fallback entry leaves
    /// QualitySettings unchanged.
    /// </summary>
    private void ApplyQualityProfile(QualitySettingsHelper.DeviceProfile _profile)
    {
        if (QualitySettingsHelper.FallbackQualityProfiles.ContainsKey((int) _profile))
        {
            QualitySettings = QualitySettingsHelper.FallbackQualityProfiles[(int) _profile];
        }
    }

    /// <summary>
    /// Downloads the first-contact file, parses it into m_firstContacts, then prepares each listed
    /// data file that is not already cached; it stops at the first failed download, so the
    /// remaining files are not attempted.
    /// </summary>
    private IEnumerator RetrieveFirstContactData()
    {
        m_firstContacts = new FirstContact();

        string URL = GameFolders.GetAcierDataURL(BaseURL, GameFolders.GetFirstContactFilename()); 
        // Hash 0 is used both here and in the GetEntry lookup below, so the two calls address the
        // same cache entry.
        yield return StartCoroutine(Singleton<Manager>.Instance.PrepareFile(URL, 0, false, Manager.EItemType.Simple, 0));

        if (!string.IsNullOrEmpty(Singleton<Manager>.Instance.LastError))
        {
            PotentialConnectionIssue = Singleton<Manager>.Instance.PotentialConnectionIssue;
            LastError = "Fatal: Can't download first contact file: " + Singleton<Manager>.Instance.LastError;
        }
        else
        {
            // Secondly we have to parse it and download all the content
            SimpleItem entry = Singleton<Manager>.Instance.GetEntry(URL, 0) as SimpleItem;

            // If file exists for sure
            using (Stream fileStream = File.OpenRead(entry.CacheFile))
            {
                using (DataSerializerBase ser = new DataXmlSerializer(fileStream, EMode.LOAD))
                {
                    // The content is read inside a root node, so the begin and end calls must
                    // bracket the Serialize call.
                    ser.SerializeBeginNode("root");
                    m_firstContacts.Serialize(ser);
                    ser.SerializeEndNode();
                }
            }

            foreach (FirstContact.DataFile dataFile in m_firstContacts.FileMap)
            {
                URL = GameFolders.GetAcierDataURL(BaseURL, dataFile.Filename);

                // A data file already cached under its name and hash is not downloaded again.
                if (Singleton<Manager>.Instance.GetEntry(dataFile.Filename, (uint)dataFile.Hash.GetHashCode()) != null) continue;

                yield return StartCoroutine(Singleton<Manager>.Instance.PrepareFile(URL, (uint)dataFile.Hash.GetHashCode(), false, Manager.EItemType.Simple, 0));
                if (!string.IsNullOrEmpty(Singleton<Manager>.Instance.LastError))
                {
                    PotentialConnectionIssue = Singleton<Manager>.Instance.PotentialConnectionIssue;
                    LastError = "Fatal: Can't download first contact bundles";
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Scans the translation sub-database in order and returns the first definition whose Language
    /// matches, or null when none does.
    /// </summary>
    private TranslationsDef GetTranslationDef(ELanguages _preferredLanguage)
    {
        Database.GameDB.SubDB subDB = GameDB.GetSubDB(typeof(TranslationsDef));
        foreach (var def in subDB.Data)
        {
            TranslationsDef translationDef = def.Value as TranslationsDef;
            //in case the bundle does not put the right language here
            if (translationDef.Language != _preferredLanguage)
            {
                continue;
            }
            else
            {
                return translationDef;
            }
        }

        return null;
    }

    private IEnumerator RetrieveLocaData()
    {
        WaitForEndOfFrame wait = new WaitForEndOfFrame();

        // Prepare Request Input
        var input = new AssetBundleProviderInput()
        {
            AssetBundles = new BBHashSet<AssetBundleData.AssetBundleInfo>(),
        };

        Translation = GetTranslationDef(Main.Instance.BuildDefinition.PreferredLanguage);

        // A build whose preferred language has no definition falls back to English.
        if (Translation == null)
            Translation = GetTranslationDef(ELanguages.English);

        input.AssetBundles.Add(Translation.AssetBundleInfo);

        // Setup request
        QueryResult result = null;
        // The provider reports through this callback; the loop below waits one end of frame at a
        // time until a result has arrived and is completed.
        NetworkProvider.Instance.Request<AssetBundleProviderResult>((_result, _type) =>
        {
            result = _result;
        }, input);

        // Done by callbacks
        while (result == null || !result.IsCompleted)
        {
            yield return wait;
        }

        if (result.Failed)
        {
            PotentialConnectionIssue = true;
            LastError = "Failed fetch LocaRuntimeAssets from server";
        }
    }

    /// <summary>
    /// Builds one image package per DownloadScreenDef, collects the distinct bundles those
    /// definitions reference and requests them. On success it hands the images to the download
    /// screen and waits for its tween to finish.
    /// </summary>
    private IEnumerator RetrieveDownloadScreenData()
    {
        // Prepare Request Input
        var input = new AssetBundleProviderInput()
        {
            AssetBundles = new BBHashSet<AssetBundleData.AssetBundleInfo>(),
        };

        DownloadScreenDef downloadScreenDef;

        Database.GameDB.SubDB subDB = GameDB.GetSubDB(typeof(DownloadScreenDef));
        AssetBundleData.AssetBundleInfo currentDL = null;

        List<UIDownloadScreenDetails.ImagePackage> imageList = new List<UIDownloadScreenDetails.ImagePackage>();
        foreach (var def in subDB.Data)
        {
            downloadScreenDef = def.Value as DownloadScreenDef;
            UIDownloadScreenDetails.ImagePackage pkg = new UIDownloadScreenDetails.ImagePackage();
            pkg.imageResource = downloadScreenDef.BackgroundScreen;
            pkg.alignment     = downloadScreenDef.Alignment;
            pkg.logoType      = downloadScreenDef.LogoType;
            imageList.Add(pkg);

            if(downloadScreenDef.AssetBundleInfo != null)
            {
                if(!input.AssetBundles.Contains(downloadScreenDef.AssetBundleInfo))
                {
                    input.AssetBundles.Add(downloadScreenDef.AssetBundleInfo);
                }
                // When several definitions carry a bundle, the last one in enumeration order
                // becomes currentDL.
                currentDL = downloadScreenDef.AssetBundleInfo;
            }
        }

        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        BBList<AssetBundleData.AssetBundleInfo> m_assetBundleInfos = UIDownloadScreen.Instance.GetPreloadBundles(GameDB);

        ulong remainingSize = 0;
        ulong currentSize = 0;

        float currentDownloadSizeInMo = 0.0f;

        if(m_assetBundleInfos != null)
        {
            // Totals come back through the ref parameters; the loop then takes the size of
            // currentDL out of the remaining total, so 50 remaining with a currentDL of 10 leaves
            // 40.
            UIDownloadScreen.Instance.GetTotalSizes(m_assetBundleInfos, ref remainingSize, ref currentSize);

            for(int i = 0; i < m_assetBundleInfos.Count; ++i)
            {
                AssetBundleData.AssetBundleInfo info = m_assetBundleInfos[i];
                if(info == currentDL)
                {
                    currentDownloadSizeInMo = info.AssetBundleFileSize;
                    remainingSize = remainingSize - (ulong)info.AssetBundleFileSize;
                    break;
                }
            }
        }
        

        // Setup request
        QueryResult result = null;
        DateTime dateTime = DateTime.UtcNow;
        NetworkProvider.Instance.Request<AssetBundleProviderResult>((_result, _type) =>
        {
            // The loading widget is shown when the provider calls back, not when the request is
            // sent.
            UIDownloadScreen.Instance.ShowWidget(UIDownloadScreenDetails.EState.LoadingData);
            result = _result;

        }, input);

        while (result == null || !result.IsCompleted)
        {
            yield return wait;
        }

        // The track point records the request's start and end times and whether it succeeded, and
        // is added for both outcomes.
        TrackingManager.AddAssetBundleTrackPoint(dateTime, DateTime.UtcNow, "DownloadScreen", !result.Failed);

        if (result.Failed)
        {
            // This is abnormal.
            // If server cannot be reach, we are supposed to have detected it earlier.
            // This time it should be bundle/asset errors.
            PotentialConnectionIssue = true;
            LastError = "Failed fetch Download screen bundle from server";
        }

        if (!string.IsNullOrEmpty(LastError))
        {
            // This is a blocker
            yield break;
        }

        // Images reach the download screen only after the bundles they come from were fetched
        // successfully.
        UIDownloadScreen.Instance.imagePackageList = imageList;
        UIDownloadScreen.Instance.ImageLoadingDone = true;

        // Polls the details' TweenActive flag every half second, so the coroutine ends only once
        // the screen tween has stopped.
        while(Helpers.Cast<UIDownloadScreenDetails>(UIDownloadScreen.Instance.Details).TweenActive)
        {
            yield return new WaitForSeconds(0.500f);
        }
    }

    /// <summary>
    /// Returns null for an unknown scene name; otherwise the bundle info for the current Quality,
    /// so ApplyRenderQuality must have set Quality.
    /// </summary>
    public AssetBundleData.AssetBundleInfo GetSceneBundle(string _sceneName)
    {
        if (!SceneDictionary.ContainsKey(_sceneName))
        {
            return null;
        }

        return SceneDictionary[_sceneName].GetAssetBundleInfos(Quality);
    }

    /// <summary>
    /// Returns null for a mission whose scene is not in SceneDictionary; otherwise wraps the
    /// description together with its scene bundle.
    /// </summary>
    public MissionDescExt FillBundles(MissionRootData _desc)
    {
        if (!SceneDictionary.ContainsKey(_desc.Scene))
        {
            return null;
        }

        return new MissionDescExt(_desc)
        {

            AssetBundle = GetSceneBundle(_desc.Scene)
        };
    }

    /// <summary>
    /// Rebuilds SceneDictionary and PreloadBundles from scratch on each call, reading from the
    /// cache the environment dictionary that the texture type selects.
    /// </summary>
    private void ReadEnvironmentDicFromCache()
    {
        SceneDictionary = new BBDictionary<string, AssetBundleData.SceneAssetBundle>();
        PreloadBundles = new BBHashSet<AssetBundleData.AssetBundleInfo>();
        FirstContact.DataFile url = m_firstContacts.GetDataFile(GameFolders.GetEnvironmentDict((GameFolders.ETextureType)QualitySettings.textureType));
        SimpleItem entry = Singleton<Manager>.Instance.GetEntry(GameFolders.GetEnvironmentDictURL(BaseURL, (GameFolders.ETextureType)QualitySettings.textureType), (uint)url.Hash.GetHashCode()) as SimpleItem;

        using (Stream fileStream = File.OpenRead(entry.CacheFile))
        {
            List<AssetBundleData.SceneAssetBundle> sceneAssetBundles = new List<AssetBundleData.SceneAssetBundle>();

            using (DataSerializerBase ser = new DataXmlSerializer(fileStream, EMode.LOAD))
            {
                ser.SerializeBeginNode("root");
                // Scenes are read as a list named Scenes inside the root node, then indexed by
                // their Name.
                sceneAssetBundles = ser.SerializeList("Scenes", sceneAssetBundles);
                ser.SerializeEndNode();
            }

            foreach (AssetBundleData.SceneAssetBundle bundle in sceneAssetBundles)
            {
                SceneDictionary.Add(bundle.Name, bundle);
            }
        }

        // Only scenes listed in s_PreloadedScenes contribute, each with its bundle at the current
        // Quality.
        foreach (var bundleOfScene in SceneDictionary)
        {
            if (s_PreloadedScenes.Contains(bundleOfScene.Key))
            {
                var bundleInfo = bundleOfScene.Value.GetAssetBundleInfos(Quality);
                PreloadBundles.Add(bundleInfo);
            }
        }

    }
}
