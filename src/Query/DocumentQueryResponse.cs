using System;
using PRIRONOR.SDS.Client.Comm;
using PRIRONOR.SDS.Client.Imp;
using System.Collections.Generic;

namespace PRIRONOR.SDS.Client.Query
{
    /// <summary>
    /// A document query response.
    /// </summary>
    public class DocumentQueryResponse
    {
        /// <summary>
        /// List of searched documents, the query is returning.
        /// </summary>
        public IList<ISdsDocument> Documents { get; } = new List<ISdsDocument>();

        /// <summary>
        /// Total number of documents, which match a query.
        /// </summary>
        public uint Total { get; set; }

        #region Dto serialization

        /// <summary>
        /// Each document is given the shared HTTP wrapper. Total is the server's count of all
        /// matches, so with paging it can exceed Documents.Count.
        /// </summary>
        internal static DocumentQueryResponse FromDto(QueryResponseDto dto, ISimpleHttpClient httpClient)
        {
            if (dto == null) throw new ArgumentNullException(nameof(dto));
            if (httpClient == null) throw new ArgumentNullException(nameof(httpClient));

            DocumentQueryResponse response = new DocumentQueryResponse()
            {
                Total = dto.Total
            };

            foreach (var doc in dto.Documents)
            {
                response.Documents.Add(new SdsDocument(httpClient, doc));
            }

            return response;
        }

        #endregion Dto serialization
    }
}
