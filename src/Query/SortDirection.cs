namespace PRIRONOR.SDS.Client.Query
{
    /// <summary>
    /// Used in sort operations.
    /// </summary>
    public enum SortDirection
    {
        /// <summary>
        /// Ascending.
        /// </summary>
        Ascending = 0,
        /// <summary>
        /// Descending.
        /// </summary>
        Descending 
    }
}
