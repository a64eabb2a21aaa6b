/*
 * Refers to an asset that loads either through Unity's Resources, when its stored path contains a
 * "/resources/" folder, or from an asset bundle through AssetBundleManager. SerializeInternal
 * stores the path and guid and derives the load path. GetObject loads synchronously, and
 * PrepareAsync is a coroutine that fills the same cache asynchronously. Only bundle loads are kept
 * in m_object. ClearCache empties that cache, so the next GetObject loads again.
 */
using System.Collections;
using FensaZa.AssetBundles;
using AssetBundleData;
using SharedBaseLib.Serialization;
using UnityEngine;

namespace Database
{
    public class UnityResource : DataSerializableBase
    {
        public UnityResource( AssetBundleInfo _bundleInfo )
        {
            m_bundleInfo = _bundleInfo;
        }

        public UnityResource()
        {
        }

        private Object m_object         = null;
        private bool m_internalResource = false;
        private AssetBundleInfo m_bundleInfo;
        private string m_assetGuid;
        private string m_resourcePath = string.Empty;
        private string m_serializedPath = string.Empty;
        private AsyncLoadResult<Object> m_asyncLoadResult = null;

        public void ClearCache()
        {
            m_object = null;
        }

        public T AccessObject<T>() where T : Object
        {
            return GetObject<T>();
        }

        /// <summary>
        /// A cached object is cast to T, which throws if T does not match its type. A Resources
        /// load is returned without being cached, so each call loads again. An empty path or a null
        /// bundle info gives null.
        /// </summary>
        public T GetObject <T>() where T : Object
        {
            if( m_object != null )
            {
                return (T)m_object;
            }

            if ( string.IsNullOrEmpty( m_resourcePath ))
            {
                return null;
            }
            
            if( m_internalResource )
            {
                return Resources.Load<T>( m_resourcePath );
            }
            else
            {
                if (m_bundleInfo != null)
                {
                    m_object = AssetBundleManager.Instance.LoadAsset<Object>(m_bundleInfo, m_resourcePath );
                    return (T)m_object;
                }
            }

            return null;
        }

        /// <summary>
        /// Does nothing if the object is already cached, a load is in flight, or the path or bundle
        /// info is missing. Otherwise it yields once per frame until the load completes.
        /// </summary>
        public IEnumerator PrepareAsync()
        {
            if (m_object == null && m_asyncLoadResult == null && !string.IsNullOrEmpty(m_resourcePath) && m_bundleInfo != null)
            {
                m_asyncLoadResult = AssetBundleManager.Instance.LoadAssetAsync<Object>( m_bundleInfo, m_resourcePath );

                if ( m_asyncLoadResult != null )
                {
                    while ( !m_asyncLoadResult.IsCompleted )
                    {
                        yield return 0;
                    }

                    // The result comes from AsyncState. The handle is then cleared so a later
                    // call, for example after ClearCache, can start a new load.
                    m_object = (Object)m_asyncLoadResult.AsyncState;
                    m_asyncLoadResult = null;
                }
            }
        }

        protected override void SerializeInternal ( DataSerializerBase _s, object _customData = null )
        {
            // The bundle info given as custom data replaces the constructor's, even when it is
            // null.
            m_bundleInfo = (AssetBundleInfo)_customData;
            // The path is written as it was read; only m_resourcePath gets the shortened form.
            m_serializedPath = _s.SerializeString( "ResourcePath", m_serializedPath );
            m_resourcePath = m_serializedPath;
            m_assetGuid = _s.SerializeString( "Guid", m_assetGuid );

            // 11 is the length of "/resources/". For example, "Assets/Game/Resources/UI/Icon.png"
            // becomes "UI/Icon.png". ChangeExtension with an empty extension gives "UI/Icon.", and
            // Remove drops the trailing dot to leave "UI/Icon". A path without an extension also
            // gains a dot first and ends the same way.
            int index = m_resourcePath.LastIndexOf( "/resources/", System.StringComparison.OrdinalIgnoreCase );

            if (index >= 0)
            {
                m_internalResource = true;
                m_resourcePath = m_resourcePath.Substring( index + 11 );
                m_resourcePath = System.IO.Path.ChangeExtension( m_resourcePath, string.Empty );
                m_resourcePath = m_resourcePath.Remove( m_resourcePath.Length - 1 );
            }
            else
            {
                // Without that folder, the stored path is used unchanged as the bundle asset name.
                m_internalResource = false;
            }
        }
        
        public string GetResourcePath()
        {
            return m_resourcePath;
        }

        public bool WrappedObjectIsNull()
        {
            return m_object == null;
        }
    }

}
