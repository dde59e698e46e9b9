namespace PRIRONOR.SDS.Client.Query.Filter
{
    /// <summary>
    /// String matching operator.
    /// </summary>
    public enum StringFilterOperator
    {
        /// <summary>
        /// value = chars
        /// </summary>
        Equal = 0,
        /// <summary>
        /// value != chars
        /// </summary>
        NotEqual = 1,
        /// <summary>
        /// value ^= chars
        /// </summary>
        StartsWith = 2,
        /// <summary>
        /// value !^ chars
        /// </summary>
        DoesNotStartWith = 3,
        /// <summary>
        /// value $= chars
        /// </summary>
        EndsWith = 4,
        /// <summary>
        /// value !$ chars
        /// </summary>
        DoesNotEndWith = 5,
        /// <summary>
        /// value *= chars
        /// </summary>
        Contains = 6,
        /// <summary>
        /// value !* chars
        /// </summary>
        DoesNotContain = 7
    }
}
