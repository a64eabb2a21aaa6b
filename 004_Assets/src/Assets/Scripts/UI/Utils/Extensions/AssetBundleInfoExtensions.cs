/*
 * Makes sure one asset bundle is available and reports success or failure through a callback. A
 * bundle that is already loaded answers at once; otherwise a network request is made for that
 * single bundle.
 */
using AcierProtocol;
using FensaZa;
using FensaZa.AssetBundles;
using FensaZa.Communication;
using FensaZa.Provider;
using SharedBaseLib.Core;
using System;

namespace Assets.Scripts.UI.Utils.Extensions
{

    public static class AssetBundleInfoExtensions
    {
        #region Public Methods and Operators
        public static void Provide(this AssetBundleData.AssetBundleInfo _assetBundleInfo, Action<bool> _callback)
        {
            if (AssetBundleManager.Instance.HasBundleLoaded(_assetBundleInfo))
            {
                if (_callback != null) _callback(true);
                return;
            }
            var update = new MissionProviderInput {AssetBundles = new BBHashSet<AssetBundleData.AssetBundleInfo> {_assetBundleInfo}};
            NetworkProvider.Instance.Request(
                delegate(QueryResult _result, FensaZa.Provider.MissionData _type) 
                {
                    // Results that are not yet completed are ignored, so the callback fires only
                    // on the completed result, with true unless it failed.
                    if(!_result.IsCompleted) return;
                    if (_callback != null) _callback(!_result.Failed);
                }, update);
        }
        #endregion
    }
}
