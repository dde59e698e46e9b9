using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.Certificates;
using PRIRONOR.SDS.Client.Exceptions;
using PRIRONOR.SDS.Client.Models;
using PRIRONOR.SDS.Client.Query;

namespace PRIRONOR.SDS.Client
{
    /// <summary>
    /// SDS Client that deals in service documents.
    /// </summary>
    public interface ISdsClient : IDisposable
    {
        /// <summary>
        /// Retrieves information on a specific document with id/revision.
        /// </summary>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="revision">Specific document revision. Default is the latest revision.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="correlationId">Optional correlation identifier.</param>
        /// <param name="includeRevs">Should we include previous revisions? Default is false.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        /// <exception cref="SdsDocumentNotFoundException">If it does not exist.</exception>
        Task<ISdsDocument> GetDocument(string documentId,
            uint? revision = null,
            string requestId = null,
            string correlationId = null,
            bool? includeRevs = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Tries to find a specific document, by id/revision.
        /// </summary>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="revision">Specific document revision. Default is the latest revision.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="correlationId">Optional correlation identifier.</param>
        /// <param name="includeRevs">Should we include previous revisions? Default is false.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        /// <returns>Document information. Or null.</returns>
        Task<ISdsDocument> TryGetDocument(string documentId,
            uint? revision = null,
            string requestId = null,
            string correlationId = null,
            bool? includeRevs = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Checks document, by id/revision.
        /// </summary>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="revision">Specific document revision. Default is the latest revision.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="correlationId">Optional correlation identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        Task<bool> CheckDocumentExists(
            string documentId,
            uint? revision = null,
            string requestId = null,
            string correlationId = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Downloads document's file, identified by document id/revision and the file role.
        /// </summary>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="role">See <see cref="SdsConst.FileRoles" />. Or use custom strings.</param>
        /// <param name="revision">Specific document revision. Default is the latest revision.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="correlationId">Optional correlation identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        /// <exception cref="SdsDocumentNotFoundException">When specific document id/revision is not found.</exception>
        Task<DocumentFileContent> GetDocumentFileContent(
            string documentId,
            string role,
            uint? revision = null,
            string requestId = null,
            string correlationId = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Adds a file to the document, identified by document id/revision, under the given file role.
        /// </summary>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="role">See <see cref="SdsConst.FileRoles" />. Or use custom strings.</param>
        /// <param name="fileContent">File contents.</param>
        /// <param name="mimeType">MIME type.</param>
        /// <param name="name">File name to be saved.</param>
        /// <param name="revision">Specific document revision. Default is the latest revision.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="correlationId">Optional correlation identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        Task AddFileToDocument(
            string documentId,
            string role,
            Stream fileContent,
            string mimeType,
            string name,
            uint? revision = null,
            string requestId = null,
            string correlationId = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Try-Downloads document's file, identified by document id/revision and the file role.
        /// </summary>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="role">See <see cref="SdsConst.FileRoles" />. Or use custom strings.</param>
        /// <param name="revision">Specific document revision. Default is the latest revision.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="correlationId">Optional correlation identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        /// <exception cref="SdsDocumentNotFoundException">When specific document id/revision is not found.</exception>
        Task<DocumentFileContent> TryGetDocumentFileContent(
            string documentId,
            string role,
            uint? revision = null,
            string requestId = null,
            string correlationId = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Checks if the specific document file (id/revision/role) exists.
        /// </summary>
        /// <param name="documentId">Document identifier.</param>
        /// <param name="role">See <see cref="SdsConst.FileRoles" />. Or use custom strings.</param>
        /// <param name="revision">Specific document revision. Default is the latest revision.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        Task<bool> CheckDocumentFileExists(string documentId, string role,
            uint? revision = null,
            string requestId = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Performs a query on service documents.
        /// </summary>
        /// <param name="request">Query data.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <returns>Query results.</returns>
        Task<DocumentQueryResponse> QueryDocuments(DocumentQueryRequest request,
            CancellationToken cancellationToken, string requestId = null);

        /// <summary>
        /// Starts a new TAC session, by specific caller id (InspectionEvidenceServiceWeb/PCS plugin).
        /// </summary>
        /// <param name="cancellationToken">Can be cancelled.</param>
        /// <param name="callerId">Caller id.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="correlationId">Optional correlation identifier.</param>
        Task<ISdsTacSession> BeginTacSession(string callerId,
            CancellationToken cancellationToken,
            string requestId = null,
            string correlationId = null);

    }

    /// <summary>
    /// Represents a service document.
    /// </summary>
    public interface ISdsDocument
    {
        /// <summary>
        /// DocumentId and Revision together name one revision. Other revisions of the same document
        /// share the same DocumentId.
        /// </summary>
        string DocumentId { get; }
        /// <summary>
        /// Revision is unsigned, so it is never negative. Methods taking a nullable revision treat
        /// null as "latest revision".
        /// </summary>
        uint Revision { get; }
        /// <summary>
        /// May be null or empty when the document has no parent. FetchChildren walks the relation
        /// the other way.
        /// </summary>
        string ParentDocumentId { get; }
        string Type { get; }
        string CustomerId { get; }
        string CustomerName { get; }
        string TechnicianId { get; }
        string TechnicianName { get; }
        string ServiceProviderId { get; }
        /// <summary>
        /// A canceled document is still returned by lookups, so callers must check this flag
        /// themselves.
        /// </summary>
        bool Canceled { get; }
        string ConfigVersion { get; }
        string ServiceTool { get; }
        /// <summary>
        /// ReportDate is the date carried by the report. Created is when the store recorded the
        /// document, so the two can differ.
        /// </summary>
        DateTime ReportDate { get; }
        DateTime Created { get; }
        string CreatedBy { get; }
        /// <summary>
        /// Nullable because a document may carry no language. Callers must handle null.
        /// </summary>
        CertificateLanguage? Language { get; }
        /// <summary>
        /// Nullable because a document may carry no model version.
        /// </summary>
        SignificantVersion? ModelVersion { get; }
        /// <summary>
        /// Nullable because a document may carry no printout package.
        /// </summary>
        PrintoutPackageId? PrintoutId { get; }
        /// <summary>
        /// DeviceSerialNumber and DeviceModel describe a single device, while Devices may list
        /// several.
        /// </summary>
        string DeviceSerialNumber { get; }
        string DeviceModel { get; }
        /// <summary>
        /// Read-only view. Changing tags goes through AddTags/RemoveTags, which use the server.
        /// Whether this collection refreshes afterwards is not promised here.
        /// </summary>
        IReadOnlyCollection<string> Tags { get; }
        /// <summary>
        /// Read-only collection. It may hold more than one device.
        /// </summary>
        IReadOnlyCollection<Device> Devices { get; }

        /// <summary>
        /// Key is file's role. E.g. "report". Value represents the file.
        /// </summary>
        IReadOnlyDictionary<string, ISdsDocumentFile> Files { get; }

        /// <summary>
        /// Previous revision (may be empty)
        /// </summary>
        IReadOnlyCollection<DocumentRevision> Revisions { get; }

        /// <summary>
        /// Adds a new file to this document/revision. Role must be unique.
        /// </summary>
        Task AddFile(string role, Stream content, string mimeType, string fileName, string requestId = null, CancellationToken cancellationToken = default);

        #region Tags

        /// <summary>
        /// Adds tags to tag collection.
        /// </summary>
        /// <param name="tags">Tags.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        Task AddTags(string[] tags, string requestId = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Adds a tag to tag collection.
        /// </summary>
        /// <param name="tag">Tag.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        Task AddTag(string tag, string requestId = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Removes a tag from tag collection.
        /// </summary>
        /// <param name="tags">Tags.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        Task RemoveTags(string[] tags, string requestId = null, CancellationToken cancellationToken = default);
        
        /// <summary>
        /// Removes a tag from tag collection.
        /// </summary>
        /// <param name="tag">Tag.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        Task RemoveTag(string tag, string requestId = null, CancellationToken cancellationToken = default);

        #endregion

        #region Related documents

        /// <summary>
        /// Fetches related sub-documents.
        /// </summary>
        IEnumerable<ISdsDocument> FetchChildren();

        #endregion
    }

    /// <summary>
    /// Represents a file that is attached to a document.
    /// </summary>
    public interface ISdsDocumentFile
    {
        /// <summary>
        /// DocumentId and DocumentRevision point back to the exact revision that owns this file.
        /// </summary>
        string DocumentId { get; }
        uint DocumentRevision { get; }
        /// <summary>
        /// Role is the key this file has in ISdsDocument.Files, e.g. SdsConst.FileRoles.Report,
        /// which is "report".
        /// </summary>
        string Role { get; }
        string Type { get; }
        string Name { get; }
        /// <summary>
        /// Size is a long, so files over 2 GB can be described.
        /// </summary>
        long Size { get; }
        /// <summary>
        /// The returned stream belongs to the caller, who must dispose it.
        /// </summary>
        Task<Stream> DownloadContent(
            string requestId = null,
            string correlationId = null,
            CancellationToken cancellationToken = default);
        /// <summary>
        /// Writes the content to filePath on local disk. The target's directory must already exist
        /// for the write to succeed.
        /// </summary>
        Task DownloadToFile(string filePath,
            string requestId = null,
            string correlationId = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Absolute location of the file's content on the service.
        /// </summary>
        Uri ResourceUri { get; }
    }
}
