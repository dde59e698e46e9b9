using System;
using System.Text;

namespace PRIRONOR.SDS.Client.Imp
{
    /// <summary>
    /// Creates Uri instances for requesting the SDS API endpoints
    /// </summary>
    internal static class SdsPathFactory
    {
        /// <summary>
        /// Gets the Uri for "~/TAC"
        /// </summary>
        public static Uri Tac => new Uri("tac", UriKind.Relative);
        
        /// <summary>
        /// gets the Uri for "~/docs"
        /// </summary>
        public static Uri Documents => new Uri("docs", UriKind.Relative);
        
        /// <summary>
        /// Gets the Uri for "~/docs?{queryString}"
        /// </summary>
        /// <param name="queryString">Query parameters</param>
        /// <returns></returns>
        internal static Uri GetDocumentsQueryUri(string queryString)
        {
            // An empty query returns the plain "docs" URI.
            if (string.IsNullOrEmpty(queryString)) return Documents;
            return new Uri($"docs?{queryString}", UriKind.Relative);
        }
        
        /// <summary>
        /// Get the Uri for "~/docs/{documentId}/files/{formFactorRole}" or "~/docs/{documentId}/files/{formFactorRole}?revision={revision}"
        /// </summary>
        /// <param name="documentId">Document ID</param>
        /// <param name="role">File role</param>
        /// <param name="revision">optional, revision</param>
        /// <returns></returns>
        internal static Uri GetDocumentFileUri(string documentId, string role, uint? revision)
        {
            // When a revision is given, it is added as a query string, e.g. ("d1","pdf",3) gives
            // "docs/d1/files/pdf?revision=3". The ID and role are inserted without escaping.
            return revision == null 
                ? new Uri($"docs/{documentId}/files/{role}", UriKind.Relative) 
                : new Uri($"docs/{documentId}/files/{role}?revision={revision.Value}", UriKind.Relative);
        }
        
        /// <summary>
        /// Gets the Uri for a document resource at "~/docs/{documentId}" or "~/docs/{documentId}?includeRevs={includeRevs}&amp;revision={revision}"
        /// </summary>
        /// <param name="documentId">Document ID</param>
        /// <param name="revision">optional, revision</param>
        /// <param name="includeRevs">optional, include revisions</param>
        /// <returns>Resource Uri</returns>
        internal static Uri GetDocumentUri(string documentId, uint? revision, bool? includeRevs)
        {
            if (revision==null && includeRevs == null)
            {
                return new Uri($"docs/{documentId}", UriKind.Relative);
            }

            // With both values, the result is e.g. "docs/d1?includeRevs=True&revision=2". A bool
            // formats as "True" or "False" with a capital letter.
            var sb = new StringBuilder($"docs/{documentId}?");
            // The "&" is added only when a revision follows, so the URI never ends with a stray
            // separator.
            if (includeRevs != null) sb.Append($"includeRevs={includeRevs.Value}{(revision!=null?"&":"")}");
            if (revision != null) sb.Append($"revision={revision.Value}");

            return new Uri(sb.ToString(), UriKind.Relative);
        }
    }
}
