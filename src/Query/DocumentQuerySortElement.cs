namespace PRIRONOR.SDS.Client.Query
{
    /// <summary>
    /// An element to sort the result list of a document query.
    /// </summary>
    public class DocumentQuerySortElement
    {
        /// <summary>
        /// The documents attribute to sort by.
        /// </summary>
        public DocumentSortAttribute SortBy { get; set; }

        /// <summary>
        /// The sort direction to apply.
        /// </summary>
        public SortDirection Direction { get; set; }
    }
}
