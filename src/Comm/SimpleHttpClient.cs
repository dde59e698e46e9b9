/*
 * Wraps one HttpClient whose base address is fixed at construction and forwards each SendAsync
 * call unchanged, with its cancellation token. Dispose releases that HttpClient, so it should be
 * the last call on an instance.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.SDS.Client.Comm
{
    /// <summary>
    /// Dirt simple implementation that just passes on .NET standard calls through.
    /// </summary>
    internal sealed class SimpleHttpClient : ISimpleHttpClient, IDisposable
    {
        private readonly HttpClient _httpClient;



        #region .ctors

        public SimpleHttpClient(Uri baseUri)
        {
            // The null check runs inside the object initializer, so a null base URI throws before
            // _httpClient or BaseUri is assigned.
            _httpClient = new HttpClient
            {
                BaseAddress = baseUri ?? throw new ArgumentNullException(nameof(baseUri))
            };
            BaseUri = baseUri;
        }

        #endregion



        public Uri BaseUri { get; }

        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken)
        {
            // Relative request URIs resolve against the base address given to the constructor.
            return _httpClient.SendAsync(request, cancellationToken);
        }

        public void Dispose()
        {
            _httpClient.Dispose();
        }
    }
}
