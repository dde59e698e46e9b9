/*
 * Sends document, file, query and TAC session requests to the server through one
 * ISimpleHttpClient. Each method checks its arguments, builds a request URI with SdsPathFactory,
 * adds the optional tracing headers and sends the request. It then maps the status code to a
 * result, a null, a false or an exception from ClientExceptionBuilder. The Get methods call their
 * Try counterparts and turn a null into a not-found exception. The same client instance is handed
 * to every document, query response and TAC session created here, and Dispose releases it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.SDS.Client.Comm;
using PRIRONOR.SDS.Client.Exceptions;
using PRIRONOR.SDS.Client.Imp;
using PRIRONOR.SDS.Client.Models;
using PRIRONOR.SDS.Client.Query;
using Newtonsoft.Json;

namespace PRIRONOR.SDS.Client
{
    /// <summary>
    /// SDS client to perform all request related to SDS.
    /// </summary>
    public class SdsClient : ISdsClient, IDisposable
    {
        /// <summary>
        /// Creates its own SimpleHttpClient for serverUri, which Dispose later releases.
        /// </summary>
        public SdsClient(Uri serverUri)
        {
            _client = new SimpleHttpClient(serverUri);
        }

        /// <summary>
        /// Takes an injected client and rejects null. Dispose still disposes this client, so
        /// passing it in hands over ownership.
        /// </summary>
        internal SdsClient(ISimpleHttpClient client)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
        }

        #region Document API

        /// <summary>
        /// Delegates to TryGetDocument and only adds the 404 case: the null that TryGetDocument
        /// returns becomes a document-not-found exception. All other errors propagate unchanged.
        /// </summary>
        public async Task<ISdsDocument> GetDocument(string documentId, uint? revision = null,
            string requestId = null, string correlationId = null, bool? includeRevs = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            ISdsDocument document = await TryGetDocument(documentId, revision, requestId, correlationId, includeRevs, cancellationToken).ConfigureAwait(false);

            if (document == null) throw ClientExceptionBuilder.BuildDocumentNotFoundException(documentId);
            return document;
        }

        public async Task<ISdsDocument> TryGetDocument(string documentId, uint? revision = null,
            string requestId = null, string correlationId = null, bool? includeRevs = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // An empty id is rejected like null, and both cases throw ArgumentNullException.
            if (string.IsNullOrEmpty(documentId)) throw new ArgumentNullException(nameof(documentId));

            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, SdsPathFactory.GetDocumentUri(documentId, revision, includeRevs)))
            {
                // Tracing headers are added only when non-empty, so both null and "" leave them
                // out of the request.
                if (!string.IsNullOrEmpty(requestId)) request.Headers.Add(RequestIdHeaderKey, requestId);
                if (!string.IsNullOrEmpty(correlationId)) request.Headers.Add(CorrelationIdHeaderKey, correlationId);
                
                // The response is disposed when the method leaves the using scope, which is after
                // the body has been read as a string below.
                using var response = await _client.SendAsync(request, cancellationToken).ConfigureAwait(false);
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        string msgJson = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        var msg = JsonConvert.DeserializeObject<DocumentDto>(msgJson);
                        // The document receives the shared client, not a copy of the response.
                        return new SdsDocument(_client, msg);
                    case HttpStatusCode.NotFound:
                        // A 404 gives null, which is what separates this method from GetDocument.
                        return null;
                    case HttpStatusCode.InternalServerError:
                        throw ClientExceptionBuilder.BuildInternalServerErrorException();
                    default:
                        // Any other status, including 4xx codes other than 404, becomes an
                        // unexpected-response exception carrying the code.
                        throw ClientExceptionBuilder.BuildUnexpectedResponseException(response.StatusCode);
                }
            }
        }

        /// <summary>
        /// Sends a HEAD request, so no body is transferred and only the status code matters.
        /// </summary>
        public async Task<bool> CheckDocumentExists(string documentId, uint? revision = null, string requestId = null, string correlationId = null,
                CancellationToken cancellationToken = default(CancellationToken))
        {
            if (string.IsNullOrEmpty(documentId)) throw new ArgumentNullException(nameof(documentId));

            // Passes false for includeRevs because a revision list is never read here.
            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Head, SdsPathFactory.GetDocumentUri(documentId, revision, false)))
            {
                if (!string.IsNullOrEmpty(requestId)) request.Headers.Add(RequestIdHeaderKey, requestId);
                if (!string.IsNullOrEmpty(correlationId)) request.Headers.Add(CorrelationIdHeaderKey, correlationId);
                using var response = await _client.SendAsync(request, cancellationToken).ConfigureAwait(false);
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        return true;
                    case HttpStatusCode.NotFound:
                        return false;
                    case HttpStatusCode.InternalServerError:
                        throw ClientExceptionBuilder.BuildInternalServerErrorException();
                    default:
                        throw ClientExceptionBuilder.BuildUnexpectedResponseException(response.StatusCode);
                }
            }
        }

        #endregion

        #region DocumentFile API

        public async Task<DocumentFileContent> GetDocumentFileContent(string documentId, string role,
                uint? revision = null, string requestId = null, string correlationId = null,
                CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only a 404 turns into the file-not-found exception here; other failures come
            // straight from TryGetDocumentFileContent.
            DocumentFileContent fileContent = await TryGetDocumentFileContent(documentId, role, revision, requestId, correlationId, cancellationToken).ConfigureAwait(false);

            if (fileContent == null) throw ClientExceptionBuilder.BuildDocumentFileNotFoundException(documentId, role);
            return fileContent;
        }

        /// <summary>
        /// Uploads a file under a role with PUT. Disposing the request also disposes its
        /// StreamContent and with it fileContent, so the caller cannot reuse the stream afterwards.
        /// </summary>
        public async Task AddFileToDocument(string documentId, string role, Stream fileContent, string mimeType, string name,
            uint? revision = null, string requestId = null, string correlationId = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            if (string.IsNullOrEmpty(documentId)) throw new ArgumentNullException(nameof(documentId));
            if (string.IsNullOrEmpty(role)) throw new ArgumentNullException(nameof(role));
            if (string.IsNullOrEmpty(mimeType)) throw new ArgumentNullException(nameof(mimeType));
            // The name argument is not checked; a null or empty name just leaves out the X-Name
            // header.
            if (fileContent == null) throw new ArgumentNullException(nameof(fileContent));

            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Put, SdsPathFactory.GetDocumentFileUri(documentId, role, revision))
                { Content = new StreamContent(fileContent) })
            {
                // An unparsable mimeType makes MediaTypeHeaderValue throw before anything is sent.
                request.Content.Headers.ContentType = new MediaTypeHeaderValue(mimeType);
                // X-Name goes on the content headers, unlike the tracing headers, which go on the
                // request.
                if (!string.IsNullOrEmpty(name)) request.Content.Headers.Add(DocumentFileNameHeaderKey, name);
                if (!string.IsNullOrEmpty(requestId)) request.Headers.Add(RequestIdHeaderKey, requestId);
                if (!string.IsNullOrEmpty(correlationId)) request.Headers.Add(CorrelationIdHeaderKey, correlationId);

                using var response = await _client.SendAsync(request, cancellationToken).ConfigureAwait(false);
                switch (response.StatusCode)
                {
                    // Only 204 counts as success; a 200 would fall through to the
                    // unexpected-response exception.
                    case HttpStatusCode.NoContent:
                        return;
                    case HttpStatusCode.NotFound:
                        // For an upload, a 404 means the target document is missing, so it throws
                        // instead of returning null.
                        throw ClientExceptionBuilder.BuildDocumentNotFoundException(documentId);
                    case HttpStatusCode.Conflict:
                        // A 409 means the role already holds a file; this call never overwrites
                        // one.
                        throw ClientExceptionBuilder.BuildFileRoleAlreadyExistsException(documentId, role);
                    case HttpStatusCode.InternalServerError:
                        throw ClientExceptionBuilder.BuildInternalServerErrorException();
                    default:
                        throw ClientExceptionBuilder.BuildUnexpectedResponseException(response.StatusCode);
                }
            }
        }


        public async Task<DocumentFileContent> TryGetDocumentFileContent(string documentId, string role,
                uint? revision = null, string requestId = null, string correlationId = null,
                CancellationToken cancellationToken = default(CancellationToken))
        {
            if (string.IsNullOrEmpty(documentId)) throw new ArgumentNullException(nameof(documentId));
            if (string.IsNullOrEmpty(role)) throw new ArgumentNullException(nameof(role));

            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, SdsPathFactory.GetDocumentFileUri(documentId, role, revision)))
            {
                if (!string.IsNullOrEmpty(requestId)) request.Headers.Add(RequestIdHeaderKey, requestId);
                if (!string.IsNullOrEmpty(correlationId)) request.Headers.Add(CorrelationIdHeaderKey, correlationId);

                // This response is not in a using block because on 200 its body stream is returned
                // to the caller.
                var response = await _client.SendAsync(request, cancellationToken).ConfigureAwait(false);
                // A 200 hands its content stream to the caller, so only other responses are released here.
                if (response.StatusCode != HttpStatusCode.OK) response.Dispose();
                // StatusCode can still be read after Dispose, so the switch also works for the
                // responses released above.
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        // Falls back to an empty name when the server sends no
                        // Content-Disposition.
                        string fileName = response.Content.Headers.ContentDisposition?.FileName ?? string.Empty;

                        // Clean potentially returned quotes, if for example the file name contains whitespaces.
                        fileName = fileName.Trim('"');

                        // The length is -1 when no Content-Length header is present, for example
                        // with a chunked response.
                        long length = response.Content.Headers.ContentLength ?? -1;
                        // Only the media type is kept, so a header such as "text/plain;
                        // charset=utf-8" gives "text/plain".
                        string mimeType = response.Content.Headers.ContentType?.MediaType ?? string.Empty;
                        // The response is not disposed on this path; the body stream passed to
                        // DocumentFileContent is the only remaining handle to it.
                        return new DocumentFileContent(await response.Content.ReadAsStreamAsync().ConfigureAwait(false),
                            mimeType, fileName, length);
                    case HttpStatusCode.NotFound:
                        return null;
                    case HttpStatusCode.InternalServerError:
                        throw ClientExceptionBuilder.BuildInternalServerErrorException();
                    default:
                        throw ClientExceptionBuilder.BuildUnexpectedResponseException(response.StatusCode);
                }
            }
        }

        /// <summary>
        /// Unlike the other existence check, this method takes no correlation id and sends only
        /// X-Request-ID.
        /// </summary>
        public async Task<bool> CheckDocumentFileExists(string documentId, string role, uint? revision = null,
            string requestId = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (string.IsNullOrEmpty(documentId)) throw new ArgumentNullException(nameof(documentId));
            if (string.IsNullOrEmpty(role)) throw new ArgumentNullException(nameof(role));

            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Head, SdsPathFactory.GetDocumentFileUri(documentId, role, revision)))
            {
                if (!string.IsNullOrEmpty(requestId)) request.Headers.Add(RequestIdHeaderKey, requestId);

                using var response = await _client.SendAsync(request, cancellationToken).ConfigureAwait(false);
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        return true;
                    case HttpStatusCode.NotFound:
                        return false;
                    case HttpStatusCode.InternalServerError:
                        throw ClientExceptionBuilder.BuildInternalServerErrorException();
                    default:
                        throw ClientExceptionBuilder.BuildUnexpectedResponseException(response.StatusCode);
                }
            }
        }
        #endregion

        #region Query API

        /// <summary>
        /// The cancellation token is required here and comes before the optional request id.
        /// </summary>
        public async Task<DocumentQueryResponse> QueryDocuments(DocumentQueryRequest request,
            CancellationToken cancellationToken, string requestId = null)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            // Example: Limit 50, Offset 0, one descending sort on Created and a
            // StringFilterElement on CustomerId with "42". These give
            // "limit=50&orderby=-created&customerid[eq]=42". The default limit of 20 and an offset
            // of 0 are left out, so a request with all defaults gives an empty string.
            string queryString = request.BuildQueryString();
            Uri requestUri = SdsPathFactory.GetDocumentsQueryUri(queryString);

            using (var httpRequest = new HttpRequestMessage(HttpMethod.Get, requestUri))
            {
                if (!string.IsNullOrEmpty(requestId)) httpRequest.Headers.Add(RequestIdHeaderKey, requestId);

                using var response = await _client.SendAsync(httpRequest, cancellationToken).ConfigureAwait(false);
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        string msgJson = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        var queryResponseDto = JsonConvert.DeserializeObject<QueryResponseDto>(msgJson);
                        // Total comes from the server count, not from Documents.Count, and each
                        // returned document wraps the shared client.
                        return DocumentQueryResponse.FromDto(queryResponseDto, _client);
                    case HttpStatusCode.InternalServerError:
                        throw ClientExceptionBuilder.BuildInternalServerErrorException();
                    case HttpStatusCode.BadRequest:
                        // This is awaited because building the problem exception reads the
                        // response body, which is still undisposed inside the using scope.
                        throw await ClientExceptionBuilder.BuildProblemException(response).ConfigureAwait(false);
                    default:
                        // There is no 404 case, so a 404 also ends here.
                        throw ClientExceptionBuilder.BuildUnexpectedResponseException(response.StatusCode);
                }
            }
        }

        #endregion

        #region TAC API

        /// <summary>
        /// Opens a session with a POST that always carries X-Caller-ID, which is why an empty
        /// callerId is rejected first.
        /// </summary>
        public async Task<ISdsTacSession> BeginTacSession(string callerId, CancellationToken cancellationToken,
            string requestId = null, string correlationId = null)
        {
            if (string.IsNullOrEmpty(callerId)) throw new ArgumentNullException(nameof(callerId));

            using (var request = new HttpRequestMessage(HttpMethod.Post, SdsPathFactory.Tac))
            {
                request.Headers.Add(CallerIdHeaderKey, callerId);
                if (!string.IsNullOrEmpty(requestId)) request.Headers.Add(RequestIdHeaderKey, requestId);
                if (!string.IsNullOrEmpty(correlationId)) request.Headers.Add(CorrelationIdHeaderKey, correlationId);

                using var response = await _client.SendAsync(request, cancellationToken).ConfigureAwait(false);
                switch (response.StatusCode)
                {
                    case HttpStatusCode.Created:
                        // On 201 the whole body is taken as the token string, without JSON
                        // parsing.
                        string token = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        return new SdsTacSession(token, _client);
                    case HttpStatusCode.InternalServerError:
                        throw ClientExceptionBuilder.BuildInternalServerErrorException();
                    default:
                        throw ClientExceptionBuilder.BuildUnexpectedResponseException(response.StatusCode);
                }
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases only the managed client, and only when called with disposing set to true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _client.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Header names sent with the requests; the tracing ids are optional per call, while
        /// X-Caller-ID is sent on every TAC request.
        /// </summary>
        private const string RequestIdHeaderKey = "X-Request-ID";
        private const string CorrelationIdHeaderKey = "X-Correlation-Id";
        private const string DocumentFileNameHeaderKey = "X-Name";
        private const string CallerIdHeaderKey = "X-Caller-ID";

        /// <summary>
        /// Shared by reference with every SdsDocument, DocumentQueryResponse and SdsTacSession this
        /// class creates, so those objects hold the same instance that Dispose releases.
        /// </summary>
        private readonly ISimpleHttpClient _client;
    }
}
