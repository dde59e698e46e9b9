namespace PRIRONOR.SDS.Client.Query.Filter
{
    /// <summary>
    /// Used in query.
    /// </summary>
    public enum FilterOperator
    {
        /// <summary>
        /// Eq
        /// </summary>
        Equal = 0,
        /// <summary>
        /// Neq
        /// </summary>
        NotEqual = 1,
        /// <summary>
        /// Gt
        /// </summary>
        GreaterThan,
        /// <summary>
        /// Get
        /// </summary>
        GreaterOrEqualTo,
        /// <summary>
        /// Lt
        /// </summary>
        LessThan,
        /// <summary>
        /// Let
        /// </summary>
        LessOrEqualTo
    }
}
