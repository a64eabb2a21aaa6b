/*
 * Builds one build configuration object from an XML text resource. The constructor first selects
 * the local URI type, loads the resource, and if it exists reads every setting in a fixed order
 * through a read-mode XML serializer. It then strips CDATA markers from the avatar definitions and
 * records the device's preferred language. The URI type setter and the Url property share state:
 * the setter caches a computed address, and Url returns either that cache or a user-supplied
 * address. A static mission object for the Animus globe is built once, when the type is first
 * used.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

using AcierProtocol;
using SharedBaseLib.Serialization;
using Assets.Scripts.UI.Utils.Extensions;



public class BuildDefinition
{

    private static string Filename { get { return "BuildDefintion"; } }
    private static string RelativeFilename { get { return string.Format("Resources/{0}.xml", Filename); } }

    public enum EUriType
    {
        LocalFileSystem,
        ServerIOS,
        ServerIOS_Trunk2,
        ServerIOS_Stable,
        ServerIOS_Submission,
        ServerAndroid,
        ServerAndroid_Trunk2,
        ServerAndroid_Stable,
        ServerAndroid_Submission,
        ServerWebPlayer,
        Custom,
    };

    public string ChangeList { get; private set; }

    public string BuildName { get; private set; }

    public string BuildNumber { get; private set; }

    public string MissionURL { get; set; }

    public bool ShowConsole { get; set; }

    public bool EditorMode { get; set; }

    public bool DontStartLogic { get; set; }

    public bool AudioEnabled { get; set; }

    public bool TagTranslatedText { get; set; }

    public bool UseLongestString { get; set; }

    public bool EnableCollectionTracker { get; set; }

    public string FlurryAPIKey { get; set; }

    public bool FlurryEnabled { get; set; }

    public bool IncludeWarmUpCache { get; set; }

    public EServerEnvironment ServerEnvironment { get; set; }
    public ELanguages Language { get; set; }
    public ELanguages PreferredLanguage { get; private set; }
    private string m_Avatar;
    /// <summary>
    /// Writes are dropped while AvatarFixed is true; Hireling below uses the same guard.
    /// </summary>
    public string Avatar { get { return m_Avatar; } set { if (!AvatarFixed) m_Avatar = value; } }
    private string m_Hireling;
    public string Hireling { get { return m_Hireling; } set { if (!AvatarFixed) m_Hireling = value; } }
    public string AvatarDefinitions { get; set; }
    public bool AvatarFixed { get; set; }
    public bool HasUsedDebugAvatarSelection { get; set; }
    public int AnimusLastMissionMenu { get; set; }
    public bool ShowBaseName { get; set; }
    private const string CdataStartStr = "<![CDATA[";
    private const string CdataEndStr = "]>";

    public const string IntroMission = "Missions/tutorial_0001.bin";

    //built animus file
    public static readonly MissionFile AnimusMission = SetupAnimusFile();
    //member ofr working depending of the build uri choice
    private EUriType m_uriType;
    //storeh the computed url corresponding to the build uri choice
    private string m_cachedUriUrl = string.Empty;
    //store the user provided url (case of MyCustomuri)
    private string m_url = string.Empty;
    /// <summary>
    /// Every assignment recomputes m_cachedUriUrl. Custom and unlisted values leave the previous
    /// cache untouched, which Url ignores for Custom anyway.
    /// </summary>
    public EUriType UriType
    {
        get { return m_uriType; }
        set
        {
            m_uriType = value;

            switch (m_uriType)
            {
                case EUriType.LocalFileSystem:
                    string localPath = null;
                    localPath = PathExt.Combine(new string[] { Application.dataPath, "..", "..", "AcierData" });
                    m_cachedUriUrl = "file://" + new DirectoryInfo(localPath).FullName;
                    break;

                case EUriType.ServerIOS:
                case EUriType.ServerIOS_Trunk2:
                case EUriType.ServerIOS_Stable:
                case EUriType.ServerIOS_Submission:
                case EUriType.ServerAndroid:
                case EUriType.ServerAndroid_Trunk2:
                case EUriType.ServerAndroid_Stable:
                case EUriType.ServerAndroid_Submission:
                    // All eight iOS and Android choices resolve to the same server address.
                    m_cachedUriUrl = "http://dev-server.example:8330/discovery-1.0-SNAPSHOT-ha-group-trunk/acier/v1/api";
                    break;

                case EUriType.ServerWebPlayer:
                    m_cachedUriUrl = "http://203.0.113.10/AcierData";
                    break;

                case EUriType.Custom:
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The setter always stores into m_url, but the getter returns m_url only when UriType is
    /// Custom, so a Url set under any other type has no visible effect until the type becomes
    /// Custom.
    /// </summary>
    public string Url { get { return m_uriType == EUriType.Custom ? m_url : m_cachedUriUrl; } set { m_url = value; } }

    /// <summary>
    /// Wraps a single MissionRoot component of Animus type, with the AnimusGlobe scene and an empty
    /// mission URL, in a root node; the component is appended through the protocol's Add helper,
    /// and its result is assigned back to Components.
    /// </summary>
    private static MissionFile SetupAnimusFile()
    {
        SerializedNode node = new SerializedNode();
        node.Components = AcierProtocolExtensions.Add(node.Components,
            new SerializedNodeComponent
            {
                Type = SerializedNodeComponent.NodeType.MissionRoot,
                MissionRootContent = new MissionRootContent
                {
                    MissionType = EMissionType.Animus_EMissionType,
                    Scene = "AnimusGlobe",
                    MissionUrl = string.Empty,
                    MissionBaseContent = new MissionBaseContent(),
                },
            });

        MissionFile animus = new MissionFile
        {
            RootNode = node,
        };

        return animus;
    }

    public BuildDefinition()
    {
        // Runs before the resource check, so Url has a cached value even when no resource exists
        // and the constructor returns early.
        UriType = EUriType.LocalFileSystem;
        Debug.Log("BuildDefinition constructor");
        TextAsset xmlContent = UnityEngine.Resources.Load(Filename) as TextAsset;
        if (null == xmlContent)
        {
            // An early return leaves every other setting at its default, including AudioEnabled
            // false and PreferredLanguage unset.
            return;
        }
        Debug.Log("BuildDefinition constructor - 2: Fileame = " + Filename);
        // The audio default becomes true only once the resource is known to exist.
        AudioEnabled = true;
        try {
            using (Stream stream = new MemoryStream(xmlContent.bytes))
            using (DataSerializerBase serializer = new DataXmlSerializer(stream, EMode.READ, true))
            {
                serializer.SerializeBeginNode("root");
                ChangeList = serializer.SerializeString("changelist", ChangeList);
                BuildName = serializer.SerializeString("buildname", BuildName);
                Debug.Log("BuildDefinition constructor - 3 - BuildName = " + BuildName);
                BuildNumber = serializer.SerializeString("buildnumber", BuildNumber);
                // The URI type must be read before Url: its setter refills the cache, and the Url
                // call below passes the getter's result for the current type.
                UriType = (EUriType)serializer.SerializeEnum("uriType", UriType.GetType(), (int)UriType);
                Url = serializer.SerializeString("url", Url);
                MissionURL = serializer.SerializeString("mission", MissionURL);
                ShowConsole = serializer.SerializeBool("showConsole", ShowConsole);
                EditorMode = serializer.SerializeBool("editorMode", EditorMode);
                DontStartLogic = serializer.SerializeBool("dontStartLogic", DontStartLogic);
                // Avatar and Hireling are read before avatarFixed, so while the guard is still
                // false, the values read from the file are stored.
                Avatar = serializer.SerializeString("avatar", Avatar);
                Hireling = serializer.SerializeString("hireling", Hireling);
                // The current value is passed wrapped in the CDATA markers; the unwrapping after
                // the try block undoes this.
                AvatarDefinitions = serializer.SerializeString("avatarDefinitions", string.Format("{0}{1}{2}", CdataStartStr, AvatarDefinitions, CdataEndStr));
                AvatarFixed = serializer.SerializeBool("avatarFixed", AvatarFixed);
                AudioEnabled = serializer.SerializeBool("audioEnabled", AudioEnabled);
                TagTranslatedText = serializer.SerializeBool("tagTranslatedText", TagTranslatedText);
                UseLongestString = serializer.SerializeBool("useLongestString", UseLongestString);
                Language = (ELanguages)serializer.SerializeEnum("languageName", Language.GetType(), (int)Language);
                EnableCollectionTracker = serializer.SerializeBool("enableCollectionTracker", EnableCollectionTracker);
                FlurryAPIKey = serializer.SerializeString("flurryAPIKey", FlurryAPIKey);
                FlurryEnabled = serializer.SerializeBool("flurryEnabled", FlurryEnabled);
                ServerEnvironment = (EServerEnvironment)serializer.SerializeEnum("serverEnvironment", ServerEnvironment.GetType(), (int)ServerEnvironment);
                IncludeWarmUpCache = serializer.SerializeBool("includeWarmUpCache", IncludeWarmUpCache);

                serializer.SerializeEndNode();
            }

        }
        catch (Exception) {
            // Rethrows with its original stack, so a malformed resource makes the constructor fail
            // instead of giving partial settings.
            throw;
        }
       
        // Replaces null so the StartsWith check cannot throw.
        AvatarDefinitions = AvatarDefinitions ?? string.Empty;
        if (AvatarDefinitions.StartsWith(CdataStartStr))
        {
            // This drops the 9-character start marker, then the next line drops the last 2
            // characters, whatever they are. For example, "<![CDATA[abc]>" (14 chars) becomes
            // "abc]>" and then "abc".
            AvatarDefinitions = AvatarDefinitions.Substring(CdataStartStr.Length, AvatarDefinitions.Length - CdataStartStr.Length);
            AvatarDefinitions = AvatarDefinitions.Substring(0, AvatarDefinitions.Length - CdataEndStr.Length);
        }
        // Reached only when the resource was loaded and parsed.
        PreferredLanguage = Assets.Scripts.Native.NativeTools.GetPreferredLanguage();
    }

    /// <summary>
    /// Writes one "Name: value" line per setting; AvatarDefinitions, PreferredLanguage and the
    /// fields from the avatar-selection flag onward are not included.
    /// </summary>
    public String ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("BuildDefinition \n");
        sb.AppendFormat("ChangeList: {0} \n", ChangeList);
        sb.AppendFormat("BuildName: {0} \n", BuildName);
        sb.AppendFormat("BuildNumber: {0} \n", BuildNumber);
        sb.AppendFormat("UriType: {0} \n", UriType);
        sb.AppendFormat("Url: {0} \n", Url);
        sb.AppendFormat("Mission: {0} \n", MissionURL);
        sb.AppendFormat("ShowConsole: {0} \n", ShowConsole);
        sb.AppendFormat("EditorMode: {0} \n", EditorMode);
        sb.AppendFormat("DontStartLogic: {0} \n", DontStartLogic);
        sb.AppendFormat("Avatar: {0} \n", Avatar);
        sb.AppendFormat("Hireling: {0} \n", Hireling);
        sb.AppendFormat("AvatarFixed: {0} \n", AvatarFixed);
        sb.AppendFormat("AudioEnabled: {0} \n", AudioEnabled);
        sb.AppendFormat("TagTranslatedText : {0} \n", TagTranslatedText);
        sb.AppendFormat("UseLongestString : {0} \n", UseLongestString);
        sb.AppendFormat("Language : {0} \n", Language);
        sb.AppendFormat("Collection Tracker Enabled: {0} \n", EnableCollectionTracker);
        sb.AppendFormat("Flurry API Key: {0} \n", FlurryAPIKey);
        sb.AppendFormat("Flurry enabled: {0} \n", FlurryEnabled);
        sb.AppendFormat("ServerEnvironment: {0} \n", ServerEnvironment);
        sb.AppendFormat("Include WarmUp Cache: {0} \n", IncludeWarmUpCache);

        return sb.ToString();
    }
}
