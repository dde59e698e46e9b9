namespace PRIRONOR.SDS.Client.Query.Filter
{
    /// <summary>
    /// Base class for a document query filter.
    /// A filter allows the comparison of a document attribute with a string value. In the query the filter
    /// gets translated to a query_attr[operator]=value pair, e.g. "customerid[eq]=36682".
    /// Which filter combinations are allowed can be taken from the SDS API documentation.
    /// </summary>
    /// 
    public abstract class DocumentFilterElement
    {
        /// <summary>
        /// The document attribute to filter by.
        /// </summary>
        public DocumentQueryAttribute FilterAttribute { get; }

        #region Protected members

        /// <summary>
        /// Describes how this document element is represented as part of a query string.
        /// </summary>
        /// <returns>The queries filter part, e.g. "reportdate[gt]=2018-10-05".</returns>
        /// 
        internal abstract string BuildQueryPart();

        /// <summary>
        /// Create a new instance.
        /// </summary>
        /// <param name="filterAttribute">The attribute to filter by.</param>
        protected DocumentFilterElement(DocumentQueryAttribute filterAttribute)
        {
            // The attribute is fixed here, but its name is looked up on every QueryAttributeName
            // call. A missing mapping therefore fails only when the query string is built.
            FilterAttribute = filterAttribute;
        }

        /// <summary>
        /// Query attribute as string.
        /// </summary>
        protected string QueryAttributeName => DocumentAttributeFilterMapper.Map(FilterAttribute);

        #endregion Protected members
    }
}
