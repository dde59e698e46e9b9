using System;
using System.Collections.Generic;

namespace PRIRONOR.SDS.Client.Models
{
    /// <summary>
    /// Document information that a TAC session sets; the store assigns revision, creation and
    /// files itself.
    /// </summary>
    public class DocumentMeta
    {
        /// <summary>
        /// The document to revise, or the id a new document is to have; a new document without
        /// one gets an id from the store.
        /// </summary>
        public string DocumentId { get; set; }
        public string ParentDocumentId { get; set; }
        /// <summary>
        /// Revision of the parent document that this document belongs to.
        /// </summary>
        public uint? ParentRevision { get; set; }
        public string Type { get; set; }
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string TechnicianId { get; set; }
        public string TechnicianName { get; set; }
        public string ServiceProviderId { get; set; }
        public bool Canceled { get; set; }
        public string ConfigVersion { get; set; }
        public string ServiceTool { get; set; }
        public DateTime ReportDate { get; set; }
        /// <summary>Language code, e.g. "de".</summary>
        public string Language { get; set; }
        /// <summary>Data model version, e.g. "1.2".</summary>
        public string ModelVersion { get; set; }
        public string PrintoutName { get; set; }
        /// <summary>Printout package version, e.g. "3.1".</summary>
        public string PrintoutVersion { get; set; }
        public string DeviceSerialNumber { get; set; }
        public string DeviceModel { get; set; }
        public List<string> Tags { get; set; } = new List<string>();
        public List<Device> Devices { get; set; } = new List<Device>();
    }
}
