namespace PRIRONOR.SDS.Client.Models
{
    /// <summary>
    /// Identifies one revision of a document.
    /// </summary>
    public class DocumentId
    {
        public DocumentId(string id, uint revision)
        {
            Id = id;
            Revision = revision;
        }

        /// <summary>Document identifier.</summary>
        public string Id { get; }

        /// <summary>Document revision.</summary>
        public uint Revision { get; }
    }
}
