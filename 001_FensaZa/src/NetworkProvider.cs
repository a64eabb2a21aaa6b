using FensaZa.Communication;
using FensaZa.Provider;
using UnityEngine;

namespace FensaZa
{
    /// <summary>
    /// The game's door to the provider system: providers are components of one GameObject, joined
    /// by a ProviderManager, and a request goes to the first of them that accepts its model type.
    /// </summary>
    public class NetworkProvider
    {
        private static NetworkProvider s_instance;
        public static NetworkProvider Instance
        {
            get { return s_instance ?? (s_instance = new NetworkProvider()); }
        }

        private ProviderManager m_providerManager = new ProviderManager();

        /// <summary>
        /// Starts a new set of providers on _provider with the bundle providers of this library,
        /// which fetch from _baseURL.
        /// </summary>
        public void Initialize(GameObject _provider, string _baseURL)
        {
            m_providerManager = new ProviderManager();
            RegisterProvider<AssetBundleProvider>(_provider).BaseURL = _baseURL;
            RegisterProvider<MissionDataProvider>(_provider).BaseURL = _baseURL;
        }

        public T RegisterProvider<T>(GameObject _provider) where T : IProvider
        {
            T provider = _provider.AddComponent<T>();
            provider.Initialize();
            m_providerManager.RegisterProvider(provider);
            return provider;
        }

        /// <summary>
        /// The callback gets the progress reports and then the final result; false when no provider
        /// accepts T.
        /// </summary>
        public bool Request<T>(Query<T>.TQueryCallback _callback, Params _param) where T : Model
        {
            return m_providerManager.BeginRequest<T>(new Query<T>(_callback, _param));
        }
    }
}
