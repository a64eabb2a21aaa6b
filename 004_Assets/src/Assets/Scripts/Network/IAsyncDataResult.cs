/*
 * Async result carrying a typed value and its originating response, completed with the value, an
 * exception and a synchronous flag.
 */
using System;

using AcierProtocol;

namespace Assets.Scripts.Network
{
    public interface IAsyncDataResult<T> : IAsyncResult
    {
        Response OriginResponse { get; }

        T Result();
        void Complete(Response _originResponse, T _result, Exception _exception, bool _synchronous);
    }
}
