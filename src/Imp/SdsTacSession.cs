/*
 * Drives one server-side TAC session identified by a token. Files are uploaded or imported into
 * it, its document metadata is set, and it is finally accepted into a document or cancelled. Each
 * step is an HTTP request to a relative URI under tac/{token}, sent through the injected client. A
 * shared alive flag gates the mutating calls through CheckSession, which throws
 * TacSessionEndedException once the flag is cleared. The flag is cleared when the server accepts
 * or deletes the session or reports it missing, and CheckExists, which skips the check, can set it
 * again. Non-success status codes are turned into exceptions by ClientExceptionBuilder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.SDS.Client.Comm;
using PRIRONOR.SDS.Client.Exceptions;
using PRIRONOR.SDS.Client.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PRIRONOR.MimeTypes;

namespace PRIRONOR.SDS.Client.Imp
{
  /// <summary>
  /// <see cref="ISdsTacSession"/> simple impl.
  /// </summary>
  internal class SdsTacSession : ISdsTacSession
  {
    /// <summary>
    /// Rejects a null or empty token because every request path embeds it; a new instance starts
    /// alive without contacting the server.
    /// </summary>
    internal SdsTacSession(string token, ISimpleHttpClient httpClient)
    {
      if (string.IsNullOrEmpty(token)) throw new ArgumentNullException(nameof(token));

      _client = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
      TacToken = token;
      SetSessionAlive();
    }

    #region ISdsTacSession members

    /// <summary>
    /// Fixed for the lifetime of the instance and embedded in every request path and in the
    /// not-found and session-ended messages.
    /// </summary>
    public string TacToken { get; }

    /// <summary>
    /// Reads the volatile flag, so a change made on one thread is seen by others. It reflects only
    /// the last server answer this instance received, not the current server state.
    /// </summary>
    public bool IsAlive => _isAlive > 0;

    #region Upload file

    /// <summary>
    /// PUTs the stream to tac/{token}/files/{role} with the given content type. Only 201 Created
    /// counts as success; 400 becomes a ProblemException built from the body, 404 a
    /// TacSessionNotFoundException, and any other code an UnexpectedResponseException. No outcome
    /// here changes the alive flag.
    /// </summary>
    public async Task UploadFile(
      string role, Stream fileContent, string fileName, string mimeType,
      string requestId = null, string correlationId = null,
      CancellationToken cancellationToken = default)
    {
      // Checked before argument validation, so an ended session throws TacSessionEndedException
      // even when the arguments are also invalid.
      CheckSession();

      if (string.IsNullOrEmpty(role)) throw new ArgumentNullException(nameof(role));
      if (fileContent == null) throw new ArgumentNullException(nameof(fileContent));
      if (string.IsNullOrEmpty(mimeType)) throw new ArgumentNullException(nameof(mimeType));
      // The role becomes a path segment, so it must match SdsApiConstants.RoleRegex; a mismatch is
      // reported with the role in the message.
      if (!SdsApiConstants.RoleRegex.IsMatch(role))
        throw new ArgumentException(
          string.Format(CultureInfo.CurrentCulture, Errors.InvalidRoleName, role));

      using (var request = new HttpRequestMessage(
        HttpMethod.Put, new Uri($"tac/{TacToken}/files/{role}", UriKind.Relative))
      {
        Content = new StreamContent(fileContent)
        {
          Headers =
            {
              ContentType = new MediaTypeHeaderValue(mimeType),
            }
        }
      })
      {
        // Optional headers are added only when non-empty, and the file name travels in X-Name
        // rather than in the content headers.
        if (!string.IsNullOrEmpty(fileName)) request.Headers.Add("X-Name", fileName);
        if (!string.IsNullOrEmpty(requestId)) request.Headers.Add("X-Request-ID", requestId);
        if (!string.IsNullOrEmpty(correlationId)) request.Headers.Add("X-Correlation-Id", correlationId);

        using var response = await _client.SendAsync(request, cancellationToken).ConfigureAwait(false);
        switch (response.StatusCode)
        {
          case HttpStatusCode.Created:
            return;
          case HttpStatusCode.BadRequest:
            // BuildProblemException returns the exception instead of throwing it, so it is awaited
            // and then thrown here.
            throw await ClientExceptionBuilder.BuildProblemException(response).ConfigureAwait(false);
          case HttpStatusCode.NotFound:
            throw ClientExceptionBuilder.BuildTacNotFoundException(TacToken);
          default:
            throw ClientExceptionBuilder.BuildUnexpectedResponseException(response.StatusCode);
        }
      }
    }

    /// <summary>
    /// Resolves a file name and content type from the path when they are not given, then opens the
    /// file and delegates to the stream overload, which applies the role check and sends the
    /// request.
    /// </summary>
    public async Task UploadFile(
      string role, string filePath, string mimeType = null, string fileName = null,
      string requestId = null, string correlationId = null, CancellationToken cancellationToken = default)
    {
      CheckSession();

      if (string.IsNullOrEmpty(role)) throw new ArgumentNullException(nameof(role));
      if (string.IsNullOrEmpty(filePath)) throw new ArgumentNullException(nameof(filePath));

      // Only null is replaced from the path; an explicitly passed empty name is kept and fails the
      // next check. A path ending in a directory separator also yields an empty name and is
      // rejected.
      if (fileName == null) fileName = Path.GetFileName(filePath);
      if (string.IsNullOrEmpty(fileName))
        throw new ArgumentException(
          string.Format(CultureInfo.CurrentCulture, Errors.InvalidFilePathMissingFile, filePath), nameof(filePath));

      // Example: with no mimeType and path "in/report.pdf", the extension ".pdf" is looked up in
      // FileExtToMimeTypeMapper. A path without an extension, or an extension the mapper returns
      // nothing for, throws ArgumentException naming filePath.
      if (string.IsNullOrEmpty(mimeType))
      {
        var ext = Path.GetExtension(filePath);
        if (string.IsNullOrEmpty(ext))
          throw new ArgumentException(
            string.Format(CultureInfo.CurrentCulture, Errors.InvalidFilePathMissingExtension, filePath), nameof(filePath));
        mimeType = FileExtToMimeTypeMapper.TryFindMimeTypeByExtension(ext);
        if (string.IsNullOrEmpty(mimeType))
          throw new ArgumentException(
            string.Format(CultureInfo.CurrentCulture, Errors.InvalidFilePathUnknownExtension, ext), nameof(filePath));
      }

      // Opened only after all validation has passed. FileShare.ReadWrite lets other handles keep
      // reading or writing the file during the upload, and the stream is disposed only after the
      // awaited upload completes.
      using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        await UploadFile(role, fileStream, fileName, mimeType, requestId, correlationId, cancellationToken)
          .ConfigureAwait(false);
    }

    /// <summary>
    /// Fixed role and PDF content type; no correlation id is sent.
    /// </summary>
    public Task UploadPdfReport(
      string filePath, string fileName = null, string requestId = null, CancellationToken cancellationToken = default) =>
      UploadFile(SdsConst.FileRoles.Report, filePath, "application/pdf", fileName,
        requestId, null, cancellationToken);

    /// <summary>
    /// The only fixed-role helper that forwards a correlation id.
    /// </summary>
    public Task UploadMainXml(string filePath, string fileName = null, string requestId = null, string correlationId = null,
      CancellationToken cancellationToken = default) =>
      UploadFile(SdsConst.FileRoles.MainData, filePath, "application/xml", fileName,
        requestId, correlationId, cancellationToken);

    /// <summary>
    /// Fixed role with XML content type; no correlation id is sent.
    /// </summary>
    public Task UploadTransformedXml(string filePath, string fileName = null, string requestId = null,
      CancellationToken cancellationToken = default) =>
      UploadFile(SdsConst.FileRoles.TransformedXml, filePath, "application/xml", fileName,
        requestId, null, cancellationToken);

    #endregion

    /// <summary>
    /// POSTs the import request as JSON to tac/{token}/imports/files/{role}. The role is checked
    /// only for null here, not against the role pattern, and the status handling matches the stream
    /// upload.
    /// </summary>
    public async Task ImportFileFromAnotherDocument(
      string role, DocumentFileImportRequest documentFileImportRequest, string requestId = null,
      CancellationToken cancellationToken = default)
    {
      CheckSession();

      if (role == null) throw new ArgumentNullException(nameof(role));
      if (documentFileImportRequest == null) throw new ArgumentNullException(nameof(documentFileImportRequest));

      using (var request = new HttpRequestMessage(
        HttpMethod.Post, new Uri($"tac/{TacToken}/imports/files/{role}", UriKind.Relative)))
      {
        var documentJson = JsonConvert.SerializeObject(documentFileImportRequest);
        request.Content = new StringContent(documentJson, Encoding.UTF8, "application/json");

        if (!string.IsNullOrEmpty(requestId)) request.Headers.Add("X-Request-ID", requestId);

        using var response = await _client.SendAsync(request, cancellationToken).ConfigureAwait(false);
        switch (response.StatusCode)
        {
          case HttpStatusCode.Created:
            return;
          case HttpStatusCode.BadRequest:
            throw await ClientExceptionBuilder.BuildProblemException(response).ConfigureAwait(false);
          case HttpStatusCode.NotFound:
            throw ClientExceptionBuilder.BuildTacNotFoundException(TacToken);
          default:
            throw ClientExceptionBuilder.BuildUnexpectedResponseException(response.StatusCode);
        }
      }
    }

    /// <summary>
    /// Replaces the session's document metadata with a JSON PUT. Unlike uploads, success here is
    /// 200 OK, so a 201 is reported as unexpected.
    /// </summary>
    public async Task SetDocument(
      DocumentMeta documentMetadata, string requestId = null, string correlationId = null,
      CancellationToken cancellationToken = default)
    {
      CheckSession();

      if (documentMetadata == null) throw new ArgumentNullException(nameof(documentMetadata));

      using (var request = new HttpRequestMessage(
        HttpMethod.Put, new Uri($"tac/{TacToken}/document", UriKind.Relative)))
      {
        var documentJson = JsonConvert.SerializeObject(documentMetadata);
        request.Content = new StringContent(documentJson, Encoding.UTF8, "application/json");

        if (!string.IsNullOrEmpty(requestId)) request.Headers.Add("X-Request-ID", requestId);
        if (!string.IsNullOrEmpty(correlationId)) request.Headers.Add("X-Correlation-Id", correlationId);

        using var response = await _client.SendAsync(request, cancellationToken).ConfigureAwait(false);
        switch (response.StatusCode)
        {
          case HttpStatusCode.OK:
            return;
          case HttpStatusCode.BadRequest:
            throw await ClientExceptionBuilder.BuildProblemException(response).ConfigureAwait(false);
          case HttpStatusCode.NotFound:
            throw ClientExceptionBuilder.BuildTacNotFoundException(TacToken);
          default:
            throw ClientExceptionBuilder.BuildUnexpectedResponseException(response.StatusCode);
        }
      }
    }

    /// <summary>
    /// Probes the session with HEAD and updates the alive flag from the answer: 200 marks it alive
    /// and returns true, and 404 marks it dead and returns false. It skips CheckSession, so it can
    /// be called on an instance marked dead and sets the flag again if the server still answers
    /// 200. Other codes throw without touching the flag.
    /// </summary>
    public async Task<bool> CheckExists(string requestId = null, CancellationToken cancellationToken = default)
    {
      using (var request = new HttpRequestMessage(HttpMethod.Head, new Uri($"tac/{TacToken}", UriKind.Relative)))
      {
        if (!string.IsNullOrEmpty(requestId)) request.Headers.Add("X-Request-ID", requestId);
        using var response = await _client.SendAsync(request, cancellationToken).ConfigureAwait(false);
        switch (response.StatusCode)
        {
          case HttpStatusCode.OK:
            SetSessionAlive();
            return true;
          case HttpStatusCode.NotFound:
            SetSessionDead();
            return false;
          default:
            throw ClientExceptionBuilder.BuildUnexpectedResponseException(response.StatusCode);
        }
      }
    }

    /// <summary>
    /// Shortcut that accepts the session as a new document.
    /// </summary>
    public Task<DocumentId> AcceptChanges(
      string requestId = null, string correlationId = null, CancellationToken cancellationToken = default) =>
      AcceptChanges(AcceptTacAction.NewDocument, requestId, correlationId, cancellationToken);

    /// <summary>
    /// Commits the session with PUT tac/{token}?action=new or ?action=revision and returns the
    /// resulting document id and revision.
    /// </summary>
    public async Task<DocumentId> AcceptChanges(
      AcceptTacAction action,  string requestId = null, string correlationId = null,
      CancellationToken cancellationToken = default)
    {
      CheckSession();

      string actionStr;
      switch (action)
      {
        case AcceptTacAction.NewDocument:
          actionStr = "new";
          break;
        case AcceptTacAction.NewRevision:
          actionStr = "revision";
          break;
        default:
          // Enum values other than the two handled ones are rejected before any request is sent.
          throw new ArgumentOutOfRangeException(nameof(action), action, null);
      }

      using (var request = new HttpRequestMessage(
        HttpMethod.Put, new Uri($"tac/{TacToken}?action={actionStr}", UriKind.Relative)))
      {
        if (!string.IsNullOrEmpty(requestId)) request.Headers.Add("X-Request-ID", requestId);
        if (!string.IsNullOrEmpty(correlationId)) request.Headers.Add("X-Correlation-Id", correlationId);

        using var response = await _client.SendAsync(request, cancellationToken).ConfigureAwait(false);
        switch (response.StatusCode)
        {
          case HttpStatusCode.Created:
            // The session is marked dead before the body is read, so it stays ended even if
            // parsing fails or the body is empty.
            SetSessionDead();
            dynamic resp = await JsonDeserializationHelper.DeserializeDynamic(response).ConfigureAwait(false);
            if (resp == null) throw ClientExceptionBuilder.BuildEmptyResponseJsonExpectedException();
            // Reads documentId and revision from the JSON body, taking revision as an int and then
            // converting it to uint. For example, a body of {"documentId":"d1","revision":2}
            // yields DocumentId("d1", 2).
            return new DocumentId((string)resp.documentId, (uint)(int)resp.revision);
          // A 400 leaves the alive flag set, so further calls on this instance are still allowed.
          case HttpStatusCode.BadRequest:
            throw await ClientExceptionBuilder.BuildProblemException(response).ConfigureAwait(false);
          case HttpStatusCode.NotFound:
            SetSessionDead();
            throw ClientExceptionBuilder.BuildTacNotFoundException(TacToken);
          // A 409 becomes a DocumentAlreadyExistsException carrying the id and revision read from
          // the problem body, and the alive flag is left set.
          case HttpStatusCode.Conflict:
            var (docId, rev) = await JsonDeserializationHelper.GetDocumentIdAndRevisionFromProblemResponse(response)
              .ConfigureAwait(false);
            throw ClientExceptionBuilder.BuildDocumentAlreadyExistsException(docId, rev);
          default:
            throw ClientExceptionBuilder.BuildUnexpectedResponseException(response.StatusCode);
        }
      }
    }

    /// <summary>
    /// DELETEs the session on the server. Both 204 and 404 mark this instance dead, but only 204
    /// returns normally.
    /// </summary>
    public async Task CancelChanges(string requestId = null, CancellationToken cancellationToken = default)
    {
      CheckSession();

      using (var request = new HttpRequestMessage(HttpMethod.Delete, new Uri($"tac/{TacToken}", UriKind.Relative)))
      {
        if (!string.IsNullOrEmpty(requestId)) request.Headers.Add("X-Request-ID", requestId);

        using var response = await _client.SendAsync(request, cancellationToken).ConfigureAwait(false);
        switch (response.StatusCode)
        {
          case HttpStatusCode.NoContent:
            SetSessionDead();
            return;
          case HttpStatusCode.NotFound:
            SetSessionDead();
            throw ClientExceptionBuilder.BuildTacNotFoundException(TacToken);
          default:
            throw ClientExceptionBuilder.BuildUnexpectedResponseException(response.StatusCode);
        }
      }
    }

    #endregion

    #region impl

    /// <summary>
    /// Just sets <see cref="_isAlive"/> flag to 0 in a thread-safe way.
    /// </summary>
    private void SetSessionDead() => Interlocked.Exchange(ref _isAlive, 0);

    /// <summary>
    /// Just sets <see cref="_isAlive"/> flag to 1 in a thread-safe way.
    /// </summary>
    private void SetSessionAlive() => Interlocked.Exchange(ref _isAlive, 1);

    /// <summary>
    /// Checks <see cref="_isAlive"/> and throws if needed.
    /// </summary>
    /// <exception cref="TacSessionEndedException">Session is dead.</exception>
    private void CheckSession()
    {
      // Any value other than 0 counts as alive; the setters here only ever store 0 or 1.
      if (_isAlive == 0) throw ClientExceptionBuilder.BuildTacSessionEndedException(TacToken);
    }

    /// <summary>
    /// Thread-safe 2 state (alive/dead) indicator. 1 is alive, 0 is dead.
    /// </summary>
    private volatile int _isAlive;

    /// <summary>
    /// Shared by all requests of this session. Every request uses a relative URI, so resolving it
    /// against a base address is left to this client.
    /// </summary>
    private readonly ISimpleHttpClient _client;

    #endregion
  }
}
