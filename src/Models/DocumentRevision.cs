using System;

namespace PRIRONOR.SDS.Client.Models
{
    /// <summary>
    /// One revision of a document family.
    /// </summary>
    public class DocumentRevision
    {
        public uint Revision { get; set; }
        public DateTime Created { get; set; }
    }
}
