using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace PRIRONOR.SDS.Client.Query.Filter
{
    /// <summary>
    /// Represents a document attribute with value which equals one of the given strings.
    /// </summary>
    public class MultiStringQueryFilterElement : DocumentFilterElement
    {
        /// <summary>
        /// Create a new instance.
        /// </summary>
        /// <param name="filterAttribute">The attribute to filter by.</param>
        /// <param name="values">List of possible attribute values. List must not be null or empty.</param>
        public MultiStringQueryFilterElement(DocumentQueryAttribute filterAttribute, params string[] values) : this(filterAttribute, (IEnumerable<string>)values)
        {
        }

        /// <summary>
        /// Create a new instance.
        /// </summary>
        /// <param name="filterAttribute">The attribute to filter by.</param>
        /// <param name="values">List of possible attribute values. List must not be null or empty.</param>
        public MultiStringQueryFilterElement(DocumentQueryAttribute filterAttribute, IEnumerable<string> values) : base(filterAttribute)
        {
            // The values are copied into an array once, so later changes to the source sequence do
            // not affect the filter. A null or empty entry throws.
            if (values == null) throw new ArgumentNullException(nameof(values));
            var valuesArray = values.ToArray();
            if (valuesArray.Any(string.IsNullOrEmpty)) throw new ArgumentException("Values must not contain empty or null values.", nameof(values));
            Values = valuesArray;
        }

        /// <summary>
        /// The list of filter values.
        /// </summary>
        public IEnumerable<string> Values { get; }

        #region Protected members

        internal override string BuildQueryPart()
        {
            // This form has no operator brackets. It produces "attr=v1,v2" in input order, for
            // example "customerid=12,34". Each value is URL-encoded, so it cannot add query parameters.
            return QueryAttributeName + "=" + string.Join(",", Values.Select(HttpUtility.UrlEncode));
        }
        #endregion Protected members
    }
}
