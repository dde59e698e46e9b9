using System.Collections.Generic;

namespace PRIRONOR.SDS.Client.Comm
{
    /// <summary>
    /// A page of query results as the API returns it.
    /// </summary>
    internal class QueryResponseDto
    {
        /// <summary>
        /// All matches, not only those on this page.
        /// </summary>
        public uint Total { get; set; }
        public List<DocumentDto> Documents { get; set; } = new List<DocumentDto>();
    }
}
