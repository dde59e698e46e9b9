/*
 * Maps API outcomes to the client's exception types. Each builder formats a message from the
 * Errors resource strings and copies the identifying values into settable properties on the new
 * exception. The response-based overload first reads problem details from an HTTP response body
 * and then reuses the DTO overload. The builders return exceptions rather than throwing them, so
 * call sites write throw Build...(...) themselves.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using PRIRONOR.SDS.Client.Imp;

namespace PRIRONOR.SDS.Client.Exceptions
{
  /// <summary>
  /// Exception builders using errors from API.
  /// </summary>
  internal static class ClientExceptionBuilder
  {
    /// <summary>
    /// The status code fills the single placeholder, so HttpStatusCode.Conflict formats as
    /// "Unexpected response code: Conflict."; the code is also kept in ReceivedCode.
    /// </summary>
    public static Exception BuildUnexpectedResponseException(HttpStatusCode responseCode) =>
      new UnexpectedResponseException(
        string.Format(Errors.UnexpectedResponse, responseCode)) {ReceivedCode = responseCode};

    public static Exception BuildInternalServerErrorException() =>
      new InternalServerErrorException(Errors.InternalServerError);

    public static Exception BuildProblemException(ProblemDetails dto)
    {
      ProblemException ex;
      if (dto != null)
      {
        // A null Detail becomes an empty message; Title, Type and Status are copied as they are.
        ex = new ProblemException(dto.Detail ?? string.Empty) {Title = dto.Title, ProblemType = dto.Type, Status = dto.Status};
      }
      else
      {
        // With no problem body, the exception carries only default values.
        ex = new ProblemException();
      }
      return ex;
    }

    public static async Task<Exception> BuildProblemException(HttpResponseMessage response)
    {
      // A null response produces an ArgumentNullException as the return value, which the awaiting
      // caller then throws in place of a problem exception.
      if (response == null) return new ArgumentNullException(nameof(response));
      var problem = await JsonDeserializationHelper.GetProblemDetailsFromResponse(response).ConfigureAwait(false);
      return BuildProblemException(problem);
    }

    public static Exception BuildTacNotFoundException(string tacToken) =>
      new TacSessionNotFoundException(string.Format(Errors.TacNotFound, tacToken)) {TacToken = tacToken};

    public static Exception BuildDocumentNotFoundException(string documentId) =>
      new SdsDocumentNotFoundException(string.Format(Errors.DocumentNotFound, documentId))
        {ServiceDocumentId = documentId};

    /// <summary>
    /// The resource string puts the role in {0} and the document id in {1}, which is why role is
    /// passed first.
    /// </summary>
    public static Exception BuildDocumentFileNotFoundException(string documentId, string role) =>
      new DocumentFileNotFoundException(string.Format(Errors.DocumentFileNotFound, role, documentId))
        {DocumentId = documentId, Role = role};

    public static Exception BuildTacSessionEndedException(string tacToken) =>
      new TacSessionEndedException(string.Format(Errors.TacSessionEnded, tacToken)) {TacToken = tacToken};

    /// <summary>
    /// Role goes to {0} and the document id to {1}, so document "d1" with role "report" gives "The
    /// file for the role already exists: d1:report."
    /// </summary>
    public static Exception BuildFileRoleAlreadyExistsException(string documentId, string role) =>
      new FileRoleAlreadyExistsException(
        string.Format(Errors.FileRoleAlreadyExists, role, documentId))
        {DocumentId = documentId, FileRole = role};

    /// <summary>
    /// A null revision formats as empty text, so "d1" with no revision gives "The document already
    /// exists: d1:."
    /// </summary>
    public static Exception BuildDocumentAlreadyExistsException(string documentId, uint? revision) =>
      new DocumentAlreadyExistsException(string.Format(Errors.DocumentAlreadyExists, documentId, revision))
      {
        DocumentId = documentId,
        Revision = revision
      };

    public static Exception BuildEmptyResponseJsonExpectedException() =>
      new InvalidResponseException(Errors.EmptyResponseJsonExpected);
  }
}
