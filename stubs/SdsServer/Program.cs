// Stands in for the SDS server, which cannot be had here: a small ASP.NET Core program that keeps
// documents, files, tags and TAC sessions in memory and answers the requests PRIRONOR.SDS.Client sends.
// Nothing is persisted. Start it with: dotnet run --project stubs/SdsServer -- --urls http://127.0.0.1:5080
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using PRIRONOR.SDS.Client.Models;

namespace PRIRONOR.SDS.Server
{
    /// <summary>
    /// The stand-in's start and its endpoints.
    /// </summary>
    public static class SdsServer
    {
        public static void Main(string[] args) => Build(args).Run();

        /// <summary>
        /// The stand-in with an empty store, ready to start on the addresses the arguments name.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            var store = new DocumentStore();
            MapDocuments(app, store);
            MapTac(app, store);
            return app;
        }

        /// <summary>
        /// An RFC 7807 problem body with the given status.
        /// </summary>
        internal static IResult Problem(int status, string detail, IDictionary<string, object> extensions = null) =>
            Results.Problem(detail: detail, statusCode: status, extensions: extensions);

        #region Documents

        private static void MapDocuments(WebApplication app, DocumentStore store)
        {
            app.MapGet("docs", (HttpRequest request) =>
            {
                lock (store) return DocumentQuery.Run(store, request.Query);
            });

            app.MapMethods("docs/{id}", new[] { "GET", "HEAD" }, (string id, uint? revision, bool? includeRevs) =>
            {
                lock (store)
                {
                    var document = store.Find(id);
                    var found = document?.Find(revision);
                    return found == null ? Results.NotFound() : Results.Ok(document.Present(found, includeRevs == true));
                }
            });

            app.MapMethods("docs/{id}/files/{role}", new[] { "GET", "HEAD" }, (string id, string role, uint? revision) =>
            {
                lock (store)
                {
                    var file = store.Find(id)?.Find(revision)?.Files.GetValueOrDefault(role);
                    return file == null ? Results.NotFound() : Results.File(file.Content, file.Type, file.Name);
                }
            });

            app.MapPut("docs/{id}/files/{role}", async (string id, string role, uint? revision, HttpRequest request) =>
            {
                var file = await ReadFile(request);
                lock (store)
                {
                    var found = store.Find(id)?.Find(revision);
                    if (found == null) return Results.NotFound();
                    return found.Files.TryAdd(role, file)
                        ? Results.NoContent()
                        : Problem(StatusCodes.Status409Conflict, $"Document {id} already has a file for the role {role}.");
                }
            });

            app.MapPost("docs/{id}/tags", async (string id, HttpRequest request) =>
            {
                var tags = await JsonSerializer.DeserializeAsync<string[]>(request.Body);
                lock (store)
                {
                    var document = store.Find(id);
                    if (document == null) return Results.NotFound();
                    document.AddTags(tags);
                    return Results.Ok();
                }
            });

            app.MapDelete("docs/{id}/tags", async (string id, HttpRequest request) =>
            {
                var tags = await JsonSerializer.DeserializeAsync<string[]>(request.Body);
                lock (store)
                {
                    var document = store.Find(id);
                    if (document == null) return Results.NotFound();
                    document.Tags.RemoveAll(tags.Contains);
                    return Results.NoContent();
                }
            });
        }

        #endregion

        #region TAC

        private static void MapTac(WebApplication app, DocumentStore store)
        {
            app.MapPost("tac", (HttpRequest request) =>
            {
                string token = Guid.NewGuid().ToString("N");
                lock (store) store.Sessions[token] = new TacSession { CallerId = request.Headers["X-Caller-ID"] };
                return Results.Text(token, "text/plain", statusCode: StatusCodes.Status201Created);
            });

            app.MapPut("tac/{token}/files/{role}", async (string token, string role, HttpRequest request) =>
            {
                var file = await ReadFile(request);
                lock (store)
                {
                    if (!store.Sessions.TryGetValue(token, out var session)) return Results.NotFound();
                    session.Files[role] = file;
                    return Results.StatusCode(StatusCodes.Status201Created);
                }
            });

            app.MapPost("tac/{token}/imports/files/{role}", (string token, string role, DocumentFileImportRequest import) =>
            {
                lock (store)
                {
                    if (!store.Sessions.TryGetValue(token, out var session)) return Results.NotFound();
                    var file = store.Find(import.DocumentId)?.Find(import.Revision)?.Files.GetValueOrDefault(import.Role ?? string.Empty);
                    if (file == null)
                        return Problem(StatusCodes.Status400BadRequest,
                            $"Document {import.DocumentId} revision {import.Revision} has no file for the role {import.Role}.");
                    session.Files[role] = file;
                    return Results.StatusCode(StatusCodes.Status201Created);
                }
            });

            app.MapPut("tac/{token}/document", (string token, DocumentMeta meta) =>
            {
                lock (store)
                {
                    if (!store.Sessions.TryGetValue(token, out var session)) return Results.NotFound();
                    // A document always lists its devices, even when the metadata names none.
                    meta.Devices ??= new List<Device>();
                    session.Meta = meta;
                    return Results.Ok();
                }
            });

            app.MapMethods("tac/{token}", new[] { "HEAD" }, (string token) =>
            {
                lock (store) return store.Sessions.ContainsKey(token) ? Results.Ok() : Results.NotFound();
            });

            app.MapPut("tac/{token}", (string token, string action) =>
            {
                lock (store) return Accept(store, token, action);
            });

            app.MapDelete("tac/{token}", (string token) =>
            {
                lock (store) return store.Sessions.Remove(token) ? Results.NoContent() : Results.NotFound();
            });
        }

        /// <summary>
        /// Stores the session as a new document or as the next revision of one, and ends it. A new
        /// document whose id is taken leaves the session open.
        /// </summary>
        private static IResult Accept(DocumentStore store, string token, string action)
        {
            if (!store.Sessions.TryGetValue(token, out var session)) return Results.NotFound();
            var meta = session.Meta;
            if (meta == null) return Problem(StatusCodes.Status400BadRequest, "No document metadata was set in this session.");

            StoredDocument document;
            switch (action)
            {
                case "new":
                    string id = string.IsNullOrEmpty(meta.DocumentId) ? Guid.NewGuid().ToString("N") : meta.DocumentId;
                    var existing = store.Find(id);
                    if (existing != null)
                        return Problem(StatusCodes.Status409Conflict, $"Document {id} already exists.",
                            new Dictionary<string, object> { ["documentId"] = id, ["revision"] = existing.Latest.Revision });
                    document = new StoredDocument { Id = id };
                    store.Documents[id] = document;
                    break;
                case "revision":
                    document = store.Find(meta.DocumentId);
                    if (document == null)
                        return Problem(StatusCodes.Status400BadRequest, $"Document {meta.DocumentId} does not exist.");
                    break;
                default:
                    return Problem(StatusCodes.Status400BadRequest, $"Unknown action: {action}");
            }

            var revision = new StoredRevision
            {
                Revision = (uint)document.Revisions.Count + 1,
                Created = DateTime.UtcNow,
                CreatedBy = session.CallerId,
                Meta = meta,
                Files = session.Files,
            };
            document.Revisions.Add(revision);
            document.AddTags(meta.Tags);
            store.Sessions.Remove(token);
            return Results.Json(new { documentId = document.Id, revision = revision.Revision }, statusCode: StatusCodes.Status201Created);
        }

        #endregion

        /// <summary>
        /// The request body as a file, with its Content-Type and the X-Name header as its name.
        /// </summary>
        private static async Task<StoredFile> ReadFile(HttpRequest request)
        {
            using var content = new MemoryStream();
            await request.Body.CopyToAsync(content);
            return new StoredFile { Type = request.ContentType, Name = request.Headers["X-Name"], Content = content.ToArray() };
        }
    }
}
