using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.SDS.Client.Comm;
using PRIRONOR.SDS.Client.Exceptions;
using PRIRONOR.SDS.Client.Imp;
using PRIRONOR.SDS.Client.Models;
using PRIRONOR.SDS.Client.Query;
using Xunit;
using static PRIRONOR.SDS.Client.Tests.SdsServerFixture;

namespace PRIRONOR.SDS.Client.Tests
{
    /// <summary>
    /// The error answers the jobs rest on, against the SDS stand-in, and against a test double
    /// where the stand-in has no such answer.
    /// </summary>
    public class ErrorPathTests : IClassFixture<SdsServerFixture>
    {
        private readonly SdsServerFixture _sds;
        private readonly SdsClient _client;

        public ErrorPathTests(SdsServerFixture sds)
        {
            _sds = sds;
            _client = sds.Client;
        }

        [Fact]
        public async Task MissingDocumentsAndFilesAnswerPerMethod()
        {
            // A document with only revision 1 and no audit file, so asking for revision 2 or the
            // audit role misses as surely as asking for an unknown id.
            var id = await _sds.Store(new DocumentMeta { Type = "Certificate" });

            var noDocument = await Assert.ThrowsAsync<SdsDocumentNotFoundException>(() => _client.GetDocument("missing"));
            Assert.Equal(("missing", "Document not found: missing."), (noDocument.ServiceDocumentId, noDocument.Message));
            Assert.Null(await _client.TryGetDocument(id.Id, 2));
            Assert.False(await _client.CheckDocumentExists("missing"));
            var noFile = await Assert.ThrowsAsync<DocumentFileNotFoundException>(() => _client.GetDocumentFileContent(id.Id, SdsConst.FileRoles.Audit));
            Assert.Equal((id.Id, SdsConst.FileRoles.Audit), (noFile.DocumentId, noFile.Role));
            Assert.Null(await _client.TryGetDocumentFileContent("missing", SdsConst.FileRoles.Report));
            Assert.False(await _client.CheckDocumentFileExists(id.Id, SdsConst.FileRoles.Report, 2));
            await Assert.ThrowsAsync<SdsDocumentNotFoundException>(() =>
                _client.AddFileToDocument("missing", SdsConst.FileRoles.Audit, Stream("x"), "text/plain", "x.txt"));
        }

        [Fact]
        public async Task TakenFileRoleIsAConflict()
        {
            var id = await _sds.Store(new DocumentMeta { Type = "Certificate" });
            var document = await _client.GetDocument(id.Id);

            var byClient = await Assert.ThrowsAsync<FileRoleAlreadyExistsException>(() =>
                _client.AddFileToDocument(id.Id, SdsConst.FileRoles.Report, Stream("x"), "application/pdf", "x.pdf"));
            var byDocument = await Assert.ThrowsAsync<FileRoleAlreadyExistsException>(() =>
                document.AddFile(SdsConst.FileRoles.Report, Stream("x"), "application/pdf", "x.pdf"));

            Assert.Equal((id.Id, "report"), (byClient.DocumentId, byClient.FileRole));
            Assert.Equal((id.Id, "report"), (byDocument.DocumentId, byDocument.FileRole));
            // Reading the report back shows that the rejected upload of x left the content the
            // document was stored with in place.
            Assert.Equal("%PDF report", await Read((await _client.GetDocumentFileContent(id.Id, "report")).Content));
        }

        [Fact]
        public async Task ProblemAnswersBecomeProblemExceptions()
        {
            var session = await _client.BeginTacSession("tests", CancellationToken.None);

            var noFile = await Assert.ThrowsAsync<ProblemException>(() => session.ImportFileFromAnotherDocument("report",
                new DocumentFileImportRequest { DocumentId = "missing", Revision = 1, Role = "report" }));
            var noMeta = await Assert.ThrowsAsync<ProblemException>(() => session.AcceptChanges());

            Assert.Equal(("Bad Request", 400), (noFile.Title, noFile.Status));
            Assert.Contains("missing", noFile.Message);
            Assert.Equal("No document metadata was set in this session.", noMeta.Message);
            Assert.True(session.IsAlive);
        }

        [Fact]
        public async Task UploadArgumentsAreCheckedBeforeSending()
        {
            var session = await _client.BeginTacSession("tests", CancellationToken.None);
            var document = await _client.GetDocument((await _sds.Store(new DocumentMeta { Type = "Certificate" })).Id);

            // A path ending in the separator has no file name. "report" has no extension to take a
            // mime type from, and ".zzzq" is an extension the client knows no mime type for.
            var noName = await Assert.ThrowsAsync<ArgumentException>(() => session.UploadFile("report", "folder" + Path.DirectorySeparatorChar));
            var noExtension = await Assert.ThrowsAsync<ArgumentException>(() => session.UploadFile("report", "report"));
            var unknown = await Assert.ThrowsAsync<ArgumentException>(() => session.UploadFile("report", "report.zzzq"));
            // A role with a space or a slash is refused both by the session and by the document.
            var badRole = await Assert.ThrowsAsync<ArgumentException>(() => session.UploadFile("bad role", Stream("x"), "x.pdf", "application/pdf"));
            var badDocumentRole = await Assert.ThrowsAsync<ArgumentException>(() => document.AddFile("a/b", Stream("x"), "application/pdf", "x.pdf"));

            Assert.StartsWith("Expected file name is missing: \"folder", noName.Message);
            Assert.StartsWith("Missing file mime-type: \"report\".", noExtension.Message);
            Assert.StartsWith("Uknown file ext: \".zzzq\"", unknown.Message);
            Assert.Equal("Invalid role name: \"bad role\".", badRole.Message);
            Assert.Equal("Invalid role name: \"a/b\".", badDocumentRole.Message);
        }

        [Fact]
        public async Task ServerErrorsAndUnexpectedAnswersAreTold()
        {
            // Each client sits on a fake that gives one fixed status to every call, so the
            // client's handling of that status is seen on its own.
            using var failing = new SdsClient(new StatusOnly(HttpStatusCode.InternalServerError));
            using var accepting = new SdsClient(new StatusOnly(HttpStatusCode.Accepted));
            var emptyAccept = new SdsTacSession("token", new StatusOnly(HttpStatusCode.Created));

            var serverError = await Assert.ThrowsAsync<InternalServerErrorException>(() => failing.QueryDocuments(new DocumentQueryRequest(), CancellationToken.None));
            var unexpected = await Assert.ThrowsAsync<UnexpectedResponseException>(() => accepting.GetDocument("d1"));
            await Assert.ThrowsAsync<InvalidResponseException>(() => emptyAccept.AcceptChanges());

            Assert.StartsWith("API error", serverError.Message);
            Assert.Equal((HttpStatusCode.Accepted, "Unexpected response code: Accepted."), (unexpected.ReceivedCode, unexpected.Message));
        }

        /// <summary>
        /// Answers every request with the same status and an empty body.
        /// </summary>
        private sealed class StatusOnly : ISimpleHttpClient
        {
            private readonly HttpStatusCode _status;

            public StatusOnly(HttpStatusCode status) => _status = status;

            public Uri BaseUri { get; } = new Uri("http://127.0.0.1/");

            /// <summary>
            /// The request and the token are ignored. Each call gets its own message with an empty
            /// text body, so reading the content gives an empty string.
            /// </summary>
            public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
                Task.FromResult(new HttpResponseMessage(_status) { Content = new StringContent(string.Empty) });

            /// <summary>
            /// Nothing to release, because the fake holds no connection or stream.
            /// </summary>
            public void Dispose()
            {
            }
        }
    }
}
