/*
 * Starts the SDS server in-process on port 0, so the OS picks a free loopback port, then reads the
 * bound URL back and points an SdsClient at it. xUnit calls InitializeAsync before the tests and
 * DisposeAsync after them. Store runs a full TAC session to create documents, and the two static
 * helpers turn strings into UTF-8 streams and back.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using PRIRONOR.SDS.Client.Models;
using PRIRONOR.SDS.Server;
using Xunit;

namespace PRIRONOR.SDS.Client.Tests
{
    /// <summary>
    /// The SDS stand-in started in-process on a free loopback port, and a client for it.
    /// </summary>
    public sealed class SdsServerFixture : IAsyncLifetime
    {
        private WebApplication _server;

        public Uri BaseUri { get; private set; }

        public SdsClient Client { get; private set; }

        public async Task InitializeAsync()
        {
            _server = SdsServer.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            await _server.StartAsync();
            // Only one URL is bound. The trailing '/' makes relative paths such as "docs/d1"
            // resolve beneath the base instead of replacing its last segment.
            BaseUri = new Uri(_server.Urls.Single() + "/");
            Client = new SdsClient(BaseUri);
        }

        public async Task DisposeAsync()
        {
            // The client is disposed before the server it talks to.
            Client.Dispose();
            await _server.DisposeAsync();
        }

        /// <summary>
        /// Stores a document through a TAC session, with a PDF report holding <paramref name="report"/>.
        /// </summary>
        public async Task<DocumentId> Store(DocumentMeta meta, string report = "%PDF report",
            AcceptTacAction action = AcceptTacAction.NewDocument)
        {
            // One session is driven in order: upload the report, set the metadata, then accept
            // with the given action, which returns the document's id.
            var session = await Client.BeginTacSession("tests", CancellationToken.None);
            await session.UploadFile(SdsConst.FileRoles.Report, Stream(report), "report.pdf", "application/pdf");
            await session.SetDocument(meta);
            return await session.AcceptChanges(action);
        }

        public static Stream Stream(string text) => new MemoryStream(Encoding.UTF8.GetBytes(text));

        public static async Task<string> Read(Stream stream)
        {
            // Disposing the reader also disposes the stream passed in.
            using var reader = new StreamReader(stream);
            return await reader.ReadToEndAsync();
        }
    }
}
