using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.SDS.Client.Exceptions;
using PRIRONOR.SDS.Client.Query.Filter;

namespace PRIRONOR.SDS.Client.Query
{
    /// <summary>
    /// A document query request.
    /// </summary>
    public class DocumentQueryRequest
    {
        /// <summary>
        /// Default limit for a query.
        /// </summary>
        public const uint DefaultLimit = 20;

        /// <summary>
        /// Maximum responses to be returned in one query.
        /// </summary>
        public const uint MaxLimit = 100;

        /// <summary>
        /// List of sorting elements for the query response.
        /// </summary>
        public IList<DocumentQuerySortElement> Sort { get; } = new List<DocumentQuerySortElement>();

        /// <summary>
        /// List of filter elements so remove unwanted documents from the query response.
        /// </summary>
        public IList<DocumentFilterElement> Filter { get; } = new List<DocumentFilterElement>();
        
        /// <summary>
        /// Maximum number of responses.
        /// </summary>
        public uint Limit
        {
            get { return _limit; }
            set
            {
                // The allowed range is 0 to 100. A larger value throws and leaves the previous
                // limit in place.
                if (value > MaxLimit) throw new ArgumentOutOfRangeException(nameof(value),
                    string.Format(CultureInfo.CurrentCulture, Errors.LimitTooBig, MaxLimit));
                _limit = value;
            }
        }

        /// <summary>
        /// Offset for the listed documents.
        /// </summary>
        public uint Offset { get; set; }

        /// <summary>
        /// Parts are joined with '&amp;' in this order: paging, sorting, filters. Example: Limit
        /// 50, Offset 10 and one descending sort on Created give
        /// "limit=50&amp;offset=10&amp;orderby=-created".
        /// </summary>
        internal string BuildQueryString()
        {
            var parts = BuildPagingPart().Concat(BuildSortingPart()).Concat(Filter.Select(x => x.BuildQueryPart()));

            return string.Join("&", parts);
        }

        #region Helper

        private IEnumerable<string> BuildPagingPart()
        {
            if (Limit != DefaultLimit) // Only mention the limit, if it is not the default value. Server will assume default value, when not given.
                yield return $"limit={Limit}";

            // An offset of 0 is the start, so it is left out.
            if (Offset != 0)
                yield return $"offset={Offset}";
        }

        private IEnumerable<string> BuildSortingPart()
        {
            if (Sort.Count == 0) yield break; // nothing to do here.
            // Sort keys are comma-joined in list order, and descending keys get a '-' prefix.
            // Example: "orderby=-reportdate,type".
            string filterPart = string.Join(",", Sort.Select(x =>
                x.Direction == SortDirection.Descending ? "-" + DocumentAttributeSortMapper.Map(x.SortBy) : DocumentAttributeSortMapper.Map(x.SortBy)));

            yield return "orderby=" + filterPart;
        }

        #endregion Helper

        private uint _limit = DefaultLimit;
    }
}
