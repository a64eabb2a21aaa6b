/*
 * Request methods; DeferredHttpRequest sends each member's name as the method.
 */
namespace LORNEREX.Mobile.Net.Http
{
    public enum HttpVerb
    {
        GET,
        POST,
        PUT,
        DELETE,
        HEAD
    }
}
