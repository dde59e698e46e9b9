namespace PRIRONOR.SDS.Client.Query
{
    /// <summary>
    /// Used in tag query.
    /// </summary>
    public enum TagJoinOperator
    {
        /// <summary>
        /// Tag1 and Tag2.
        /// </summary>
        And = 0,
        /// <summary>
        /// Tag1 or Tag2
        /// </summary>
        Or, 
        /// <summary>
        /// Tag1 and not Tag2
        /// </summary>
        AndNot
    }
}
