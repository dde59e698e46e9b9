namespace PRIRONOR.SDS.Client.Models
{
    /// <summary>
    /// Names the document file that a TAC session copies.
    /// </summary>
    public class DocumentFileImportRequest
    {
        /// <summary>Document to copy from.</summary>
        public string DocumentId { get; set; }

        /// <summary>Revision to copy from.</summary>
        public uint Revision { get; set; }

        /// <summary>Role of the file to copy.</summary>
        public string Role { get; set; }
    }
}
