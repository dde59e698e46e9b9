using JetBrains.Annotations;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.Certificates;
using PRIRONOR.SDS.Client.Comm;
using PRIRONOR.SDS.Client.Exceptions;
using PRIRONOR.SDS.Client.Models;
using PRIRONOR.SDS.Client.Query;
using PRIRONOR.SDS.Client.Query.Builder;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.SDS.Client.Imp
{
    /// <summary>
    /// Implementation of the ISdsDocument interface
    /// </summary>
    internal class SdsDocument : ISdsDocument
    {
        private readonly ISimpleHttpClient        _httpClient;
        private readonly DocumentDto              _documentDto;
        private static readonly IEnumConverter<CertificateLanguage> LangConverter = CachedEnumConverter.Create<CertificateLanguage>(StringCase.Lower);
        /// <summary>
        /// Validates the DTO up front, so every instance has a non-empty DocumentId and Type; the
        /// properties below read the DTO directly and rely on this.
        /// </summary>
        internal SdsDocument(ISimpleHttpClient httpClient, DocumentDto documentDto)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            _documentDto = documentDto ?? throw new ArgumentNullException(nameof(documentDto));
            if (string.IsNullOrEmpty(documentDto.DocumentId)) throw new ArgumentException(null, nameof(documentDto));
            if (string.IsNullOrEmpty(documentDto.Type)) throw new ArgumentException(null, nameof(documentDto));

            // ModelVersion stays null when the string is empty or does not parse; a bad value is
            // ignored rather than thrown.
            if (!string.IsNullOrEmpty(documentDto.ModelVersion) 
                && SignificantVersion.TryParse(documentDto.ModelVersion, out var modelVer))
            {
                ModelVersion = modelVer;
            }

            // A printout ID needs both a name and a parseable version; if either is missing or
            // invalid, PrintoutId stays null.
            if (!string.IsNullOrEmpty(documentDto.PrintoutName) 
                && !string.IsNullOrEmpty(documentDto.PrintoutVersion)
                && SignificantVersion.TryParse(documentDto.PrintoutVersion, out var printoutVer))
            {
                PrintoutId = new PrintoutPackageId(documentDto.PrintoutName, printoutVer);
            }

            // Language uses the lower-case enum converter; an unknown or empty code leaves
            // Language null instead of failing.
            if (!string.IsNullOrEmpty(documentDto.Language) 
                && LangConverter.TryConvertToEnum(documentDto.Language, out var lang))
            {
                Language = lang;
            }

            // These wrap the DTO lists without copying, so they assume Tags, Devices, Files and
            // Revisions are non-null in the DTO.
            Tags = documentDto.Tags.AsReadOnly();
            Devices = documentDto.Devices.AsReadOnly();
            // Files are keyed by role case-insensitively, so "Pdf" and "pdf" are the same key; two
            // files whose roles differ only by case make ToDictionary throw. Each file is bound to
            // this document's ID and revision, so downloads target this revision.
            Files = new ReadOnlyDictionary<string, ISdsDocumentFile>(documentDto.Files.ToDictionary(x=>x.Role, x=> (ISdsDocumentFile)new SdsDocumentFile(x, _httpClient, DocumentId, Revision), StringComparer.InvariantCultureIgnoreCase));
            Revisions = documentDto.Revisions.AsReadOnly();
        }

        /// <summary>Document unique ID</summary>
        public string               DocumentId          => _documentDto.DocumentId;

        /// <summary>Revision identifier of the document</summary>
        public uint Revision => (uint)_documentDto.Revision;

        /// <summary>Parent document ID, optional</summary>
        public string ParentDocumentId => _documentDto.ParentDocumentId;

        /// <summary>Type of the document, e.g. "Certificate"</summary>
        public string               Type                => _documentDto.Type;

        /// <summary>Identifier of the customer</summary>
        public string               CustomerId          => _documentDto.CustomerId;
        
        /// <summary>Name of the customer</summary>
        public string CustomerName => _documentDto.CustomerName;

        /// <summary>Identifier of the technician</summary>
        public string               TechnicianId        => _documentDto.TechnicianId;

        /// <summary>Name of the technician</summary>
        public string TechnicianName => _documentDto.TechnicianName;

        /// <summary>Identifier of the service provider</summary>
        public string ServiceProviderId => _documentDto.ServiceProviderId;

        /// <summary>Locale of the document or certificate. Null unless defined.</summary>
        [CanBeNull]
        public CertificateLanguage? Language { get; }

        /// <summary>Shows whether the certificate has been canceled/voided</summary>
        public bool                 Canceled            => _documentDto.Canceled;

        /// <summary>Version of the template configuration</summary>
        public string               ConfigVersion       => _documentDto.ConfigVersion;

        /// <summary>Certificate generator tool and version</summary>
        public string               ServiceTool         => _documentDto.ServiceTool;

        /// <summary>Report or save date</summary>
        public DateTime             ReportDate          => _documentDto.ReportDate;

        /// <summary>Created date</summary>
        public DateTime             Created             => _documentDto.Created;

        /// <summary>Username of creator</summary>
        public string               CreatedBy           => _documentDto.CreatedBy;

        /// <summary>Serial number of most important device</summary>
        public string DeviceSerialNumber => _documentDto.DeviceSerialNumber;

        /// <summary>Model of most important device</summary>
        public string DeviceModel => _documentDto.DeviceModel;

        /// <summary>Version of the data model</summary>
        public SignificantVersion? ModelVersion { get; }

        /// <summary>Printout package identifier</summary>
        public PrintoutPackageId?   PrintoutId          { get; }
        
        /// <summary>Document tags</summary>
        public IReadOnlyCollection<string> Tags { get; }

        /// <summary>Devices</summary>
        public IReadOnlyCollection<Device> Devices { get; }

        /// <summary>Files</summary>
        public IReadOnlyDictionary<string, ISdsDocumentFile> Files { get; }

        /// <summary>Document revisions from the same document family, optional</summary>
        public IReadOnlyCollection<DocumentRevision> Revisions { get; }
        
        /// <summary>Fetches the list of children documents (max 100)</summary>
        public IEnumerable<ISdsDocument> FetchChildren()
        {
            // Returns only the first page of children: offset 0, limit 100. Children past the
            // hundredth are not returned. The parent filter includes the revision, so only
            // children of this revision match.
            return new DocumentCollection(
                _httpClient,
                new QueryRequestBuilder()
                    .Limit(DocumentQueryRequest.MaxLimit)
                    .Offset(0)
                    .FilterBy(b => b.Parent(DocumentId, Revision)));
        }

        /// <summary>Adds a new file with the specified Form Factor Role in this Document</summary>
        /// <remarks>It is currently not possible to replace an existing File</remarks>
        /// <param name="role">Form Factor Role</param>
        /// <param name="content">File content as readable stream</param>
        /// <param name="mimeType">File media type (aka MIME type)</param>
        /// <param name="fileName">Optional file name that may include directories</param>
        /// <param name="requestId">Optional request ID</param>
        /// <param name="cancellationToken">Cancellation</param>
        public async Task AddFile([NotNull] string role, [NotNull] Stream content, [NotNull] string mimeType, [CanBeNull] string fileName, [CanBeNull] string requestId = null, CancellationToken cancellationToken = default)
        {
            // Empty strings are rejected just like null, and ArgumentNullException is thrown for
            // both.
            if(string.IsNullOrEmpty(role)) throw new ArgumentNullException(nameof(role));
            if(content == null) throw new ArgumentNullException(nameof(content));
            if(string.IsNullOrEmpty(mimeType)) throw new ArgumentNullException(nameof(mimeType));

            // The role goes straight into the URL path, so it must match the API role pattern
            // before the request is built.
            if (!SdsApiConstants.RoleRegex.IsMatch(role))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Errors.InvalidRoleName, role));
            }

            // PUT to a relative URI; the HTTP client resolves it against its base address.
            var request = new HttpRequestMessage(HttpMethod.Put, new Uri($"docs/{DocumentId}/files/{role}", UriKind.Relative))
            {
                Content = new StreamContent(content)
                {
                    Headers = { ContentType = new MediaTypeHeaderValue(mimeType) }
                }
            };

            HttpResponseMessage response;

            try
            {
                // Headers are added inside the try so the request is still disposed if adding a
                // header throws.
                if(!string.IsNullOrEmpty(fileName)) request.Headers.Add("X-Name", fileName);
                if(!string.IsNullOrEmpty(requestId)) request.Headers.Add("X-Request-ID", requestId);
                response = await _httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                // Disposing the request also disposes the StreamContent, which disposes the
                // caller's content stream once the send completes.
                request.Dispose();
            }

            // 200 and 204 count as success. A 409 means a file already exists under this role;
            // existing files cannot be replaced through this call.
            using (response)
            switch (response.StatusCode)
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.NoContent:
                    break;
                case HttpStatusCode.NotFound:
                    throw ClientExceptionBuilder.BuildDocumentNotFoundException(DocumentId);
                case HttpStatusCode.Conflict:
                    throw ClientExceptionBuilder.BuildFileRoleAlreadyExistsException(DocumentId, role);
                default:
                    throw ClientExceptionBuilder.BuildUnexpectedResponseException(response.StatusCode);
            }
        }
        
        /// <summary>Add new tags to the document</summary>
        /// <param name="tags">tags to add</param>
        /// <param name="requestId">Optional request ID</param>
        /// <param name="cancellationToken">Cancellation</param>
        public async Task AddTags([NotNull] string[] tags, [CanBeNull] string requestId = null, CancellationToken cancellationToken = default)
        {
            // An empty array is rejected as well as null, so the server is never sent an empty tag
            // list.
            if(tags == null || tags.Length == 0) throw new ArgumentNullException(nameof(tags));
            
            // Tags are sent as a JSON array body, e.g. ["a","b"]; the same shape is used for
            // removal.
            var json = JsonConvert.SerializeObject(tags);

            var request = new HttpRequestMessage(HttpMethod.Post, new Uri($"docs/{DocumentId}/tags", UriKind.Relative))
            {
                Content = new StringContent(json)
            };

            HttpResponseMessage response;

            try
            {
                if(!string.IsNullOrEmpty(requestId)) request.Headers.Add("X-Request-ID", requestId);
                response = await _httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                request.Dispose();
            }

            // Adding tags succeeds only with 200, whereas removal expects 204.
            using (response)
            switch (response.StatusCode)
            {
                case HttpStatusCode.OK:
                    break;
                case HttpStatusCode.NotFound:
                    throw ClientExceptionBuilder.BuildDocumentNotFoundException(DocumentId);
                default:
                    throw ClientExceptionBuilder.BuildUnexpectedResponseException(response.StatusCode);
            }
        }

        /// <summary>Add a new tag to the document</summary>
        /// <param name="tag">tag to add</param>
        /// <param name="requestId">Optional request ID</param>
        /// <param name="cancellationToken">Cancellation</param>
        public Task AddTag([NotNull] string tag, [CanBeNull] string requestId = null, CancellationToken cancellationToken = default)
        {
            if(string.IsNullOrEmpty(tag)) throw new ArgumentNullException(nameof(tag));
            // A single tag is sent as a one-element array, so it follows the same validation and
            // status handling as AddTags.
            return AddTags(new[] {tag}, requestId, cancellationToken);
        }

        /// <summary>Remove multiple tags from the document</summary>
        /// <param name="tags">tags to remove</param>
        /// <param name="requestId">Optional request ID</param>
        /// <param name="cancellationToken">Cancellation</param>
        public async Task RemoveTags([NotNull] string[] tags, [CanBeNull] string requestId = null, CancellationToken cancellationToken = default)
        {
            // Removal sends its JSON body with a DELETE request, using the same array format as
            // AddTags.
            if(tags == null || tags.Length == 0) throw new ArgumentNullException(nameof(tags));

            var json = JsonConvert.SerializeObject(tags);

            var request = new HttpRequestMessage(HttpMethod.Delete, new Uri($"docs/{DocumentId}/tags", UriKind.Relative))
            {
                Content = new StringContent(json)
            };

            HttpResponseMessage response;

            try
            {
                if(!string.IsNullOrEmpty(requestId)) request.Headers.Add("X-Request-ID", requestId);
                response = await _httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                request.Dispose();
            }

            using (response)
            switch (response.StatusCode)
            {
                // Removal succeeds only with 204 No Content; a 200 would be treated as unexpected
                // here.
                case HttpStatusCode.NoContent:
                    break;
                case HttpStatusCode.NotFound:
                    throw ClientExceptionBuilder.BuildDocumentNotFoundException(DocumentId);
                default:
                    throw ClientExceptionBuilder.BuildUnexpectedResponseException(response.StatusCode);
            }
        }

        /// <summary>Remove a tag from the document</summary>
        /// <param name="tag">tag to remove</param>
        /// <param name="requestId">Optional request ID</param>
        /// <param name="cancellationToken">Cancellation</param>
        public Task RemoveTag([NotNull] string tag, [CanBeNull] string requestId = null, CancellationToken cancellationToken = default)
        {
            if(string.IsNullOrEmpty(tag)) throw new ArgumentNullException(nameof(tag));
            // A single tag is sent as a one-element array through RemoveTags.
            return RemoveTags(new [] {tag}, requestId, cancellationToken);
        }
    }
}
