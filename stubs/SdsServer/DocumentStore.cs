// Part of the in-memory stand-in for the SDS server: documents, their revisions and files, and TAC
// sessions, kept for as long as the process runs.
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.SDS.Client.Models;

namespace PRIRONOR.SDS.Server
{
    /// <summary>
    /// Everything the stand-in holds; callers lock on it while they read or change it.
    /// </summary>
    internal sealed class DocumentStore
    {
        public Dictionary<string, StoredDocument> Documents { get; } = new Dictionary<string, StoredDocument>();

        public Dictionary<string, TacSession> Sessions { get; } = new Dictionary<string, TacSession>();

        public StoredDocument Find(string id) => id != null && Documents.TryGetValue(id, out var document) ? document : null;
    }

    /// <summary>
    /// A document: its revisions, from 1, and its tags, which all revisions share.
    /// </summary>
    internal sealed class StoredDocument
    {
        public string Id { get; set; }

        public List<StoredRevision> Revisions { get; } = new List<StoredRevision>();

        public List<string> Tags { get; } = new List<string>();

        public StoredRevision Latest => Revisions[^1];

        /// <summary>
        /// The given revision, the latest when none is given, or null.
        /// </summary>
        public StoredRevision Find(uint? revision) =>
            revision == null ? Latest : Revisions.FirstOrDefault(r => r.Revision == revision);

        public void AddTags(IEnumerable<string> tags)
        {
            foreach (var tag in tags ?? Enumerable.Empty<string>())
            {
                if (!Tags.Contains(tag)) Tags.Add(tag);
            }
        }

        /// <summary>
        /// The document as the API returns it; other revisions are listed only when asked for.
        /// </summary>
        public object Present(StoredRevision revision, bool includeRevs)
        {
            var meta = revision.Meta;
            return new
            {
                DocumentId = Id, revision.Revision, meta.ParentDocumentId, meta.Type,
                meta.CustomerId, meta.CustomerName, meta.TechnicianId, meta.TechnicianName,
                meta.ServiceProviderId, meta.Canceled, meta.ConfigVersion, meta.ServiceTool,
                meta.ReportDate, revision.Created, revision.CreatedBy, meta.Language, meta.ModelVersion,
                meta.PrintoutName, meta.PrintoutVersion, meta.DeviceSerialNumber, meta.DeviceModel,
                Tags,
                meta.Devices,
                Files = revision.Files.Select(f => new { Role = f.Key, f.Value.Type, f.Value.Name, Size = f.Value.Content.LongLength }),
                Revisions = Revisions.Where(r => includeRevs && r != revision).Select(r => new { r.Revision, r.Created }),
            };
        }
    }

    /// <summary>
    /// One revision: the metadata a TAC session set, what the store assigned, and its files by role.
    /// </summary>
    internal sealed class StoredRevision
    {
        public uint Revision { get; set; }
        public DateTime Created { get; set; }
        public string CreatedBy { get; set; }
        public DocumentMeta Meta { get; set; }
        public Dictionary<string, StoredFile> Files { get; set; }
    }

    internal sealed class StoredFile
    {
        public string Type { get; set; }
        public string Name { get; set; }
        public byte[] Content { get; set; }
    }

    /// <summary>
    /// An open TAC session: what it has been given so far.
    /// </summary>
    internal sealed class TacSession
    {
        public string CallerId { get; set; }
        public DocumentMeta Meta { get; set; }
        public Dictionary<string, StoredFile> Files { get; } = new Dictionary<string, StoredFile>(StringComparer.OrdinalIgnoreCase);
    }
}
