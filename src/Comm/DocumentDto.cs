/*
 * Receives one document revision as the API sends it in JSON. It holds scalar metadata together
 * with tags, devices, file entries and the document's revision history, using the shared Device
 * and DocumentRevision models and the DocumentFileDto file entry.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.SDS.Client.Models;

namespace PRIRONOR.SDS.Client.Comm
{
    /// <summary>
    /// A document revision as the API returns it.
    /// </summary>
    internal class DocumentDto
    {
        public string DocumentId { get; set; }
        /// <summary>
        /// Value-type members keep their defaults when a response leaves them out, for example
        /// Revision 0, Canceled false and the dates DateTime.MinValue, so an omitted value looks
        /// the same as a real one.
        /// </summary>
        public int Revision { get; set; }
        public string ParentDocumentId { get; set; }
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
        public DateTime Created { get; set; }
        public string CreatedBy { get; set; }
        public string Language { get; set; }
        public string ModelVersion { get; set; }
        public string PrintoutName { get; set; }
        public string PrintoutVersion { get; set; }
        public string DeviceSerialNumber { get; set; }
        public string DeviceModel { get; set; }

        /// <summary>
        /// The lists are never null, so SdsDocument can wrap them as they are.
        /// </summary>
        public List<string> Tags { get; set; } = new List<string>();
        public List<Device> Devices { get; set; } = new List<Device>();
        public List<DocumentFileDto> Files { get; set; } = new List<DocumentFileDto>();
        public List<DocumentRevision> Revisions { get; set; } = new List<DocumentRevision>();
    }
}
