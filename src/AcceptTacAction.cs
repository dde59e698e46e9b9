namespace PRIRONOR.SDS.Client
{
    /// <summary>
    /// Accept TAC action.
    /// </summary>
    public enum AcceptTacAction
    {
        /// <summary>
        /// Create new document.
        /// </summary>
        NewDocument,
        /// <summary>
        /// Go for a new version of the same old document.
        /// </summary>
        NewRevision
    }
}
