using System.Collections;
using System.Collections.Generic;
using System.Threading;
using PRIRONOR.SDS.Client.Comm;

namespace PRIRONOR.SDS.Client.Query.Builder
{
    /// <summary>
    /// The documents that a query finds, fetched each time the collection is enumerated.
    /// </summary>
    internal class DocumentCollection : IEnumerable<ISdsDocument>
    {
        private readonly ISimpleHttpClient _httpClient;
        private readonly QueryRequestBuilder _builder;

        internal DocumentCollection(ISimpleHttpClient httpClient, QueryRequestBuilder builder)
        {
            _httpClient = httpClient;
            _builder = builder;
        }

        public IEnumerator<ISdsDocument> GetEnumerator()
        {
            // The client is not disposed: the HTTP wrapper it is given belongs to the caller.
            var response = new SdsClient(_httpClient)
                .QueryDocuments(_builder.Build(), CancellationToken.None)
                .GetAwaiter().GetResult();
            return response.Documents.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
