/*
 * Hook letting callers adjust each HttpWebRequest before DeferredHttpRequest starts it.
 */
using System.Net;

namespace LORNEREX.Mobile.Net.Http
{
    public interface IHttpRequestModifier
    {
        void ModifyHttpRequest(HttpWebRequest httpRequest);
    }
}
