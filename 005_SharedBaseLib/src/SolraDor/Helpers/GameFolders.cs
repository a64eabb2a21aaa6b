using System;
using System.IO;

using UnityEngine;

using SolraDor.Utils;


namespace SolraDor.Helpers 
{
public class GameFolders
{
    public enum ETextureType
    {
        Generic,
        DXT,
        ETC2
    }
        
    public enum EAssetBundlePlatform
    {
        Windows,
        iOS,
        Android_Generic, // Load Texture but are uncompressed except for DXT for Windows
        Android_DXT, // Textures are in DXT
        Android_ETC2, // Textures are in ETC2 on Android for textures supporting it, and use RGBA for other textures
    }

    /// <summary>
    /// Maps the running platform to a bundle variant (Linux takes the Windows one). Only Android looks at the texture type; iOS,
    /// macOS and Windows ignore it. Any other platform throws.
    /// </summary>
    static EAssetBundlePlatform GetCurrentAssetbundlePlatform(ETextureType _textureType)
    {
        switch (Application.platform)
        {
        case RuntimePlatform.IPhonePlayer:
            return EAssetBundlePlatform.iOS;
        case RuntimePlatform.Android:
            switch(_textureType)
            {
            case ETextureType.Generic:
                return EAssetBundlePlatform.Android_Generic;
            case ETextureType.ETC2:
                return EAssetBundlePlatform.Android_ETC2;
            case ETextureType.DXT:
                return EAssetBundlePlatform.Android_DXT;
            default:
                throw new Exception("GetCurrentAssetbundlePlatform RuntimePlatform.Android "+_textureType);
            }
        case RuntimePlatform.OSXEditor:
        case RuntimePlatform.OSXPlayer:
        case RuntimePlatform.WindowsEditor:
        case RuntimePlatform.WindowsPlayer:
        case RuntimePlatform.WindowsWebPlayer:
        case RuntimePlatform.LinuxPlayer:
            return EAssetBundlePlatform.Windows;
        }
        throw new Exception("GetCurrentAssetbundlePlatform Application.platform " + Application.platform);
    }

    /// <summary>
    /// Suffix shared by every platform-specific file name. For example, Android with ETC2 gives
    /// "GameDB_AndroidETC2.bin" and "AssetBundleDict_AndroidETC2.xml". It throws wherever
    /// GetCurrentAssetbundlePlatform throws.
    /// </summary>
    public static string GetTargetExtension(ETextureType _textureType)
    {
        switch (GetCurrentAssetbundlePlatform(_textureType))
        {
            case EAssetBundlePlatform.Windows:
                return "_Win";
            case EAssetBundlePlatform.iOS:
                return "_iOS";
            case EAssetBundlePlatform.Android_Generic:
                return "_AndroidGeneric";
            case EAssetBundlePlatform.Android_DXT:
                return "_AndroidDXT";
            case EAssetBundlePlatform.Android_ETC2:
                return "_AndroidETC2";
        }
        throw new Exception("unknown AssetBundlePlatform " + GetCurrentAssetbundlePlatform(_textureType));
    }

    //
    // Global
    //

    public static string GetAcierStaticDataPath()
    {
        return Path.Combine(Application.streamingAssetsPath, "AcierData");
    }

    public static string GetAcierDataURL(string _baseURL, string _assetBundleName)
    {
        // Path.Combine joins with the local separator, so FixURL normalises the slashes afterwards
        // for the URL's protocol.
        return FixURL(Path.Combine(_baseURL, _assetBundleName));
    }

    public static string GetRuntimeAssetsDictFilename()
    {
        return Path.Combine(GetAcierStaticDataPath(), "RuntimeAssetDict.bin");
    }

    public static string GetGameDBFilename(ETextureType _textureType)
    {
        return "GameDB" + GetTargetExtension(_textureType) + ".bin";
    }
    
    /// <summary>
    /// Depends only on the platform, never on the texture type, unlike GameDB and the bundle
    /// dictionary.
    /// </summary>
    public static string GetFirstContactFilename()
    {
        switch (Application.platform)
        {
        case RuntimePlatform.IPhonePlayer:
            return "FirstContact_iOS.xml";
        case RuntimePlatform.Android:
            return "FirstContact_Android.xml";
        case RuntimePlatform.OSXEditor:
        case RuntimePlatform.OSXPlayer:
        case RuntimePlatform.WindowsEditor:
        case RuntimePlatform.WindowsPlayer:
        case RuntimePlatform.WindowsWebPlayer:
        case RuntimePlatform.LinuxPlayer:
            return "FirstContact_Win.xml";
        }
        throw new Exception("GetFirstContactFilename() unknown platform " + Application.platform);
    }

    public static string GetEnvironmentDict(ETextureType _textureType)
    {
        return "AssetBundleDict" + GetTargetExtension(_textureType) + ".xml";
    }


    public static string GetEnvironmentDictURL(string _baseURL, ETextureType _textureType)
    {
        return GetAcierDataURL(_baseURL, GetEnvironmentDict(_textureType));
    }

    /// <summary>
    /// OSXPlayer always uses the native separator and ignores forceSlash. The macOS editor, iOS and
    /// Android (and Linux) always get forward slashes. Everything else turns forward slashes into backslashes
    /// unless forceSlash is set.
    /// </summary>
    public static string FixSlashes(string _url, bool forceSlash)
    {
        RuntimePlatform platform = Application.platform;
        if (platform == RuntimePlatform.OSXPlayer)
        {
            char separator = System.IO.Path.DirectorySeparatorChar;
            _url = _url.Replace("\\", separator.ToString());
            _url = _url.Replace("/", separator.ToString());
        }
        else if (forceSlash || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android || platform == RuntimePlatform.LinuxPlayer)
        {
            // typically when loading from a web server, or when we are using OSX (as testing on OSX is rare)
            _url = _url.Replace("\\", "/");
        }
        else
        {
            // windows mainly to use \\ as dir separator
            _url = _url.Replace("/", "\\");
        }
        
        return _url;
    }


    public static string FixURL(string _url)
    {
        string protocol = null;
        bool forceSlash;
        if (_url.StartsWith("file://"))
        {
            protocol = "file://";
            forceSlash = false;
        }
        else if (_url.StartsWith("http://"))
        {
            protocol = "http://";
            forceSlash = true;
        }
        else if (_url.StartsWith("https://"))
        {
            protocol = "https://";
            forceSlash = true;
        }
        else if (_url.StartsWith("jar:file://"))
        {
            protocol = "jar:file://";
            forceSlash = true;
        }
        else
        {
            // unknown case, do nothing
            return _url;
        }
        // The protocol is stripped before fixing slashes so its "//" is not turned into
        // backslashes. It is added back in front afterwards.
        _url = _url.Replace(protocol, "");
        _url = FixSlashes(_url, forceSlash);
        _url = _url.Replace(" ", "%20");
        return protocol + _url;
    }
}
}
