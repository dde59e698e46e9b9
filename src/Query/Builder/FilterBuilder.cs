using System.Collections.Generic;
using System.Globalization;
using PRIRONOR.SDS.Client.Query.Filter;

namespace PRIRONOR.SDS.Client.Query.Builder
{
    /// <summary>
    /// Adds filter elements to a query request.
    /// </summary>
    internal class FilterBuilder
    {
        private readonly IList<DocumentFilterElement> _filter;

        internal FilterBuilder(IList<DocumentFilterElement> filter)
        {
            _filter = filter;
        }

        /// <summary>
        /// Only documents whose parent is the given document revision.
        /// </summary>
        public FilterBuilder Parent(string documentId, uint revision)
        {
            _filter.Add(new StringFilterElement(DocumentQueryAttribute.ParentId, documentId));
            _filter.Add(new StringFilterElement(DocumentQueryAttribute.ParentRev, revision.ToString(CultureInfo.InvariantCulture)));
            return this;
        }
    }
}
