using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.SDS.Client.Comm
{
    /// <summary>
    /// The HTTP calls the client makes, so that a test double can stand in for the network.
    /// </summary>
    internal interface ISimpleHttpClient : IDisposable
    {
        /// <summary>
        /// Base address that relative request URIs are resolved against.
        /// </summary>
        Uri BaseUri { get; }

        /// <summary>
        /// Sends the request and returns the response whatever its status.
        /// </summary>
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken);
    }
}
