using System.IO;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.SDS.Client.Models;

namespace PRIRONOR.SDS.Client
{
    /// <summary>
    /// SDS TAC session.
    /// </summary>
    public interface ISdsTacSession
    {
        /// <summary>
        /// TAC token for this session.
        /// </summary>
        string TacToken { get; }

        /// <summary>
        /// Is the session (and TAC) still alive?
        /// </summary>
        bool IsAlive { get; }

        /// <summary>
        /// Uploads a file associated with a specific attachment role (e.g. "report") into the TAC.
        /// </summary>
        /// <param name="role">Attachment role.</param>
        /// <param name="fileContent">File contents.</param>
        /// <param name="fileName">File name to be saved.</param>
        /// <param name="mimeType">MIME type.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="correlationId">Optional correlation identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        Task UploadFile(string role,
            Stream fileContent,
            string fileName,
            string mimeType,
            string requestId = null,
            string correlationId = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Uploads a file associated with a specific attachment role (e.g. "report") into the TAC.
        /// </summary>
        /// <param name="role">Attachment role.</param>
        /// <param name="filePath">Path on local disk.</param>
        /// <param name="mimeType">MIME type. May be omitted if can be guessed by SDS Client.</param>
        /// <param name="fileName">File name to be saved. Default is from path.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="correlationId">Optional correlation identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        Task UploadFile(string role, string filePath, string mimeType = null, string fileName = null,
            string requestId = null,
            string correlationId = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Uploads PDF report.
        /// </summary>
        /// <param name="filePath">Path on local disk.</param>
        /// <param name="fileName">File name to be saved. Default is from path.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        Task UploadPdfReport(string filePath, string fileName = null,
            string requestId = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Uploads IER XML file.
        /// </summary>
        /// <param name="filePath">Path on local disk.</param>
        /// <param name="fileName">File name to be saved. Default is from path.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="correlationId">Optional correlation identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        Task UploadMainXml(string filePath, string fileName = null,
            string requestId = null,
            string correlationId = null,
            CancellationToken cancellationToken = default);
        /// <summary>
        /// Uploads IER XML file.
        /// </summary>
        /// <param name="filePath">Path on local disk.</param>
        /// <param name="fileName">File name to be saved. Default is from path.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        Task UploadTransformedXml(string filePath, string fileName = null,
            string requestId = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Sets basic document information.
        /// </summary>
        /// <param name="documentMetadata">Data.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="correlationId">Optional correlation identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        Task SetDocument(DocumentMeta documentMetadata,
            string requestId = null,
            string correlationId = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Imports (copies) a file from another document (e.g. previous revision)
        /// </summary>
        /// <param name="role">Attachment role of imported file.</param>
        /// <param name="documentFileImportRequest">Import meta-data.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        Task ImportFileFromAnotherDocument(string role,
            DocumentFileImportRequest documentFileImportRequest,
            string requestId = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Checks if TAC still exists.
        /// </summary>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        Task<bool> CheckExists(string requestId = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes current TAC and accepts the changes.
        /// </summary>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="correlationId">Optional correlation identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        /// <returns>Identifies the document (may be changed on the server side).</returns>
        Task<DocumentId> AcceptChanges(
            string requestId = null,
            string correlationId = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes current TAC and minds the action.
        /// </summary>
        /// <param name="action">Target action.</param>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="correlationId">Optional correlation identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        /// <returns>Identifies the document (may be changed on the server side).</returns>
        Task<DocumentId> AcceptChanges(
            AcceptTacAction action, 
            string requestId = null,
            string correlationId = null,
            CancellationToken cancellationToken = default
        );

        /// <summary>
        /// Terminates the TAC session/TAC. Terminates ASAP. No changes will be saved.
        /// </summary>
        /// <param name="requestId">Optional request identifier.</param>
        /// <param name="cancellationToken">Can be cancelled.</param>
        Task CancelChanges(
            string requestId = null,
            CancellationToken cancellationToken = default);
    }
}
