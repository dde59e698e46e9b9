using System;

namespace PRIRONOR.SDS.Client.Query.Builder
{
    /// <summary>
    /// Builds a <see cref="DocumentQueryRequest"/> step by step.
    /// </summary>
    internal class QueryRequestBuilder
    {
        private readonly DocumentQueryRequest _request = new DocumentQueryRequest();

        /// <summary>Sets the maximum number of documents; over 100 throws.</summary>
        public QueryRequestBuilder Limit(uint limit)
        {
            _request.Limit = limit;
            return this;
        }

        /// <summary>Sets how many documents are skipped.</summary>
        public QueryRequestBuilder Offset(uint offset)
        {
            _request.Offset = offset;
            return this;
        }

        /// <summary>Adds the filters that <paramref name="filters"/> sets.</summary>
        public QueryRequestBuilder FilterBy(Action<FilterBuilder> filters)
        {
            filters(new FilterBuilder(_request.Filter));
            return this;
        }

        /// <summary>The request built so far.</summary>
        public DocumentQueryRequest Build() => _request;
    }
}
