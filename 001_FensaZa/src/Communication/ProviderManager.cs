/*
 * Holds registered providers and routes each request to the first one, in registration order,
 * whose BeginRead accepts it, starting that provider's update coroutine if it is not already
 * running.
 */
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;

namespace FensaZa.Communication
{
    public class ProviderManager
    {
        private readonly BBList<IProvider> m_providers;

        public ProviderManager()
        {
            m_providers = new BBList<IProvider>();
        }

        ~ProviderManager()
        {
            foreach (IProvider provider in m_providers)
            {
                provider.OnDestroy();
            }
        }


        public void RegisterProvider(IProvider _provider)
        {
            m_providers.Add(_provider);
        }

        /// <summary>
        /// Returns the first registered provider assignable to T, or null if none matches.
        /// </summary>
        public T GetProvider<T>() where T : IProvider
        {
            foreach (IProvider provider in m_providers)
            {
                if (provider is T)
                {
                    return (T)provider;
                }
            }
            return null;
        }

        public bool BeginRequest<T>(Request _request) where T : Message
        {
            foreach (IProvider provider in m_providers)
            {
                if (provider.BeginRead<T>(_request))
                {
                    // A running provider keeps draining its queue, so a request queued now is
                    // picked up without starting a second coroutine.
                    if (!provider.Running)
                    {
                        provider.StartCoroutine(provider.UpdateCoroutine());
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
