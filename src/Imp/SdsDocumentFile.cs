using JetBrains.Annotations;
using PRIRONOR.SDS.Client.Comm;
using PRIRONOR.SDS.Client.Exceptions;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.SDS.Client.Imp
{
    /// <summary>
    /// A file entry of one specific document revision. It holds metadata copied from the DTO plus
    /// the client it needs to fetch the content.
    /// </summary>
    internal class SdsDocumentFile : ISdsDocumentFile
    {
        private readonly ISimpleHttpClient _client;

        /// <summary>
        /// The revision is always passed, so every URI built here carries ?revision= and pins the
        /// file to that revision.
        /// </summary>
        internal SdsDocumentFile(DocumentFileDto dto, ISimpleHttpClient httpClient, string documentId, uint revision)
        {
            if (dto == null) throw new ArgumentNullException(nameof(dto));
            _client = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            if (string.IsNullOrEmpty(dto.Role)) throw new ArgumentNullException(nameof(dto), "Role");

            DocumentId = documentId ?? throw new ArgumentNullException(nameof(documentId));
            DocumentRevision = revision;
            
            Role = dto.Role;
            Type = dto.Type;
            Name = dto.Name;
            Size = dto.Size;
        }

        /// <summary>Document ID of the certificate.</summary>
        public string DocumentId { get; }

        /// <summary>Revision identifier of the document</summary>
        public uint DocumentRevision { get; }

        /// <summary>Form factor role of the file</summary>
        public string Role { get; }

        /// <summary>Media type (aka. MIME type) of the file</summary>
        public string Type { get; }

        /// <summary>Original name of the file.</summary>
        public string Name { get; }

        /// <summary>Size of the file in bytes.</summary>
        public long Size { get; }

        /// <summary>Resource API Uri of the file.</summary>
        public Uri ResourceUri =>
            new Uri(_client.BaseUri, SdsPathFactory.GetDocumentFileUri(DocumentId, Role, DocumentRevision));

        /// <summary>Retrieve file content (as readable stream)</summary>
        /// <param name="requestId">Optional request ID</param>
        /// <param name="correlationId">Opaque identifier that will be stored with the file and can be retrieved later with this file.</param>
        /// <param name="cancellationToken">Cancellation</param>
        /// <returns>Readable content stream</returns>
        public async Task<Stream> DownloadContent(string requestId = null, string correlationId = null, CancellationToken cancellationToken = default)
        {
            // The request URI is relative; the client resolves it against BaseUri, which
            // ResourceUri does explicitly.
            var request = new HttpRequestMessage(HttpMethod.Get, SdsPathFactory.GetDocumentFileUri(DocumentId, Role, DocumentRevision));

            HttpResponseMessage response;

            try
            {
                //request ID is used to correlate requests between PRIRONOR systems.
                if (!string.IsNullOrEmpty(requestId)) request.Headers.Add("X-Request-ID", requestId);

                //a user-private file identifier that is preserved with the file for future reference.
                if(!string.IsNullOrEmpty(correlationId)) request.Headers.Add("X-Correlation-Id", correlationId);

                response = await _client.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                // The request is disposed right after sending; the response and its content stay
                // alive for the caller to read.
                request.Dispose();
            }
            // A 200 hands its content stream to the caller, so only other responses are released here.
            if (response.StatusCode != HttpStatusCode.OK) response.Dispose();
            switch (response.StatusCode)
            {
                case HttpStatusCode.OK:
                    // The caller owns the returned stream and must dispose it. The response object
                    // is not disposed here.
                    return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                case HttpStatusCode.NotFound:
                    throw ClientExceptionBuilder.BuildDocumentFileNotFoundException(DocumentId, Role);
                case HttpStatusCode.InternalServerError:
                    throw ClientExceptionBuilder.BuildInternalServerErrorException();
                default:
                    throw ClientExceptionBuilder.BuildUnexpectedResponseException(response.StatusCode);
            }
        }

        /// <summary>Download the file to a local file path</summary>
        /// <param name="filePath">File path to write in</param>
        /// <param name="requestId">Optional request ID</param>
        /// <param name="correlationId">Opaque identifier that will be stored with the file and can be retrieved later with this file.</param>
        /// <param name="cancellationToken">Cancellation</param>
        public async Task DownloadToFile([NotNull] string filePath, string requestId = null, string correlationId = null, CancellationToken cancellationToken = default)
        {
            if(string.IsNullOrEmpty(filePath)) throw new ArgumentNullException(nameof(filePath));

            // The target file is opened only once the download has answered, so if the request
            // fails, an existing file is left as it was. FileShare.Read lets others read it while
            // it is being written.
            using (var documentFileStream = await DownloadContent(requestId, correlationId, cancellationToken).ConfigureAwait(false))
            using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                // Copies in 81920-byte chunks, the usual Stream copy buffer size, and checks
                // cancellation between chunks.
                await documentFileStream.CopyToAsync(fileStream, 81920, cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
