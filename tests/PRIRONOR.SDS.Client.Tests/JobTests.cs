using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.Certificates;
using PRIRONOR.SDS.Client.Comm;
using PRIRONOR.SDS.Client.Exceptions;
using PRIRONOR.SDS.Client.Imp;
using PRIRONOR.SDS.Client.Models;
using PRIRONOR.SDS.Client.Query;
using PRIRONOR.SDS.Client.Query.Filter;
using Xunit;
using static PRIRONOR.SDS.Client.Tests.SdsServerFixture;

namespace PRIRONOR.SDS.Client.Tests
{
    /// <summary>
    /// One test for each job in the jobs list, against the SDS stand-in.
    /// </summary>
    public class JobTests : IClassFixture<SdsServerFixture>
    {
        private readonly SdsServerFixture _sds;
        private readonly SdsClient _client;

        public JobTests(SdsServerFixture sds)
        {
            _sds = sds;
            _client = sds.Client;
        }

        [Fact]
        public async Task ReadDocument()
        {
            // Every field gets a value other than its default, Canceled included, so a field lost
            // or swapped on the way would fail an assertion.
            var meta = new DocumentMeta
            {
                Type = "Certificate", CustomerId = "C1", CustomerName = "Acme", TechnicianId = "T1", TechnicianName = "Tom",
                ServiceProviderId = "SP1", Canceled = true, ConfigVersion = "7", ServiceTool = "Tool 1",
                ReportDate = new DateTime(2020, 1, 2, 3, 4, 5), Language = "de", ModelVersion = "1.2",
                PrintoutName = "Calibration", PrintoutVersion = "3.1", DeviceSerialNumber = "SN1", DeviceModel = "M1",
                Tags = { "A_GWP" }, Devices = { new Device { Manufacturer = "Maker", Model = "M1", SerialNumber = "SN1" } },
            };
            var id = await _sds.Store(meta);
            meta.DocumentId = id.Id;
            meta.ModelVersion = "1.3";
            await _sds.Store(meta, action: AcceptTacAction.NewRevision);

            // Asking for no revision gives the latest, 2. Revision 1 with includeRevs lists the
            // other revisions, here only 2, while the latest fetched without includeRevs lists
            // none.
            var latest = await _client.GetDocument(id.Id);
            var first = await _client.TryGetDocument(id.Id, 1, includeRevs: true);

            Assert.Equal((id.Id, 2u, 1u), (latest.DocumentId, latest.Revision, first.Revision));
            Assert.Equal(("Certificate", "C1", "Acme", "T1", "Tom", "SP1", true, "7", "Tool 1"),
                (first.Type, first.CustomerId, first.CustomerName, first.TechnicianId, first.TechnicianName,
                 first.ServiceProviderId, first.Canceled, first.ConfigVersion, first.ServiceTool));
            Assert.Equal((meta.ReportDate, "tests", "SN1", "M1"), (first.ReportDate, first.CreatedBy, first.DeviceSerialNumber, first.DeviceModel));
            // The stored "de" comes back as a CertificateLanguage value, and PrintoutName with
            // PrintoutVersion comes back as one PrintoutId.
            Assert.Equal(CertificateLanguage.De, first.Language);
            Assert.Equal(("1.2", "1.3"), (first.ModelVersion.ToString(), latest.ModelVersion.ToString()));
            Assert.Equal(("Calibration", "3.1"), (first.PrintoutId.Value.Name, first.PrintoutId.Value.Version.ToString()));
            Assert.Equal(new[] { "A_GWP" }, first.Tags);
            Assert.Equal("Maker", Assert.Single(first.Devices).Manufacturer);
            // The stored revision holds exactly one file role, the report.
            Assert.Equal(new[] { SdsConst.FileRoles.Report }, first.Files.Keys);
            Assert.Equal(2u, Assert.Single(first.Revisions).Revision);
            Assert.Empty(latest.Revisions);
            Assert.True(await _client.CheckDocumentExists(id.Id, 2));
        }

        [Fact]
        public async Task ReadDocumentFile()
        {
            var session = await _client.BeginTacSession("tests", CancellationToken.None);
            await session.UploadFile(SdsConst.FileRoles.Report, Stream("%PDF bytes"), "my report.pdf", "application/pdf");
            await session.SetDocument(new DocumentMeta { Type = "Certificate" });
            var id = await session.AcceptChanges();

            var content = await _client.GetDocumentFileContent(id.Id, SdsConst.FileRoles.Report);
            // Looking up REPORT finds the file uploaded under the report role only if the client's
            // file map ignores case.
            var file = (await _client.GetDocument(id.Id)).Files["REPORT"];
            string target = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            await file.DownloadToFile(target);

            // 10 is the byte length of "%PDF bytes" in ASCII. Both the content and the file's Size
            // from the document listing report it.
            Assert.Equal(("%PDF bytes", "application/pdf", "my report.pdf", 10L), (await Read(content.Content), content.MimeType, content.FileName, content.Length));
            Assert.Equal(("application/pdf", "my report.pdf", 10L), (file.Type, file.Name, file.Size));
            Assert.Equal("%PDF bytes", await Read(await file.DownloadContent()));
            Assert.Equal("%PDF bytes", File.ReadAllText(target));
            // The file's address names revision 1 explicitly, so downloading it reads that
            // revision even after later revisions exist.
            Assert.Equal(new Uri(_sds.BaseUri, $"docs/{id.Id}/files/report?revision=1"), file.ResourceUri);
            Assert.True(await _client.CheckDocumentFileExists(id.Id, SdsConst.FileRoles.Report, 1));
            File.Delete(target);
        }

        [Fact]
        public async Task AddFileToStoredDocument()
        {
            var id = await _sds.Store(new DocumentMeta { Type = "Certificate" });

            // Audit is added by id through the client and main data through the document object
            // read afterwards. Both land in the stored revision because it has no file for either
            // role yet.
            await _client.AddFileToDocument(id.Id, SdsConst.FileRoles.Audit, Stream("<audit/>"), "application/xml", "audit.xml");
            var document = await _client.GetDocument(id.Id);
            await document.AddFile(SdsConst.FileRoles.MainData, Stream("<main/>"), "application/xml", "main.xml");

            var audit = await _client.GetDocumentFileContent(id.Id, SdsConst.FileRoles.Audit);
            var main = await _client.GetDocumentFileContent(id.Id, SdsConst.FileRoles.MainData);
            Assert.Equal(("<audit/>", "audit.xml"), (await Read(audit.Content), audit.FileName));
            Assert.Equal(("<main/>", "application/xml", "main.xml"), (await Read(main.Content), main.MimeType, main.FileName));
        }

        [Fact]
        public async Task TagDocument()
        {
            var id = await _sds.Store(new DocumentMeta { Type = "Certificate", Tags = { "A" } });
            var document = await _client.GetDocument(id.Id);

            await document.AddTag("B");
            await document.AddTags(new[] { "C", "D" });
            var tagged = await _client.GetDocument(id.Id);
            await document.RemoveTag("A");
            await document.RemoveTags(new[] { "C" });
            var untagged = await _client.GetDocument(id.Id);

            Assert.Equal(new[] { "A", "B", "C", "D" }, tagged.Tags);
            Assert.Equal(new[] { "B", "D" }, untagged.Tags);
        }

        [Fact]
        public async Task QueryDocuments()
        {
            string marker = Guid.NewGuid().ToString("N");
            DocumentMeta Meta(string name, string customer, bool canceled, int hour, string version, params string[] tags)
            {
                var meta = new DocumentMeta
                {
                    Type = "Certificate", ServiceTool = marker, CustomerName = name, CustomerId = customer, Canceled = canceled,
                    ReportDate = new DateTime(2020, 1, 2).AddHours(hour), ModelVersion = version,
                };
                meta.Tags.AddRange(tags);
                return meta;
            }
            var stored = new Dictionary<string, string>();
            // Only the first three documents match the query below, and each of the others fails
            // exactly one condition. Three carries Z, Four is c3, Five is canceled and Six has
            // version 1.9. Seven falls on the day before, Eight is at 13:00, Other and Smith &
            // Sons do not start with Acme, and Nine has neither X nor Y.
            foreach (var meta in new[]
            {
                Meta("Acme One", "c1", false, 10, "1.10", "X"),
                Meta("Acme Two", "c2", false, 11, "2.0", "Y"),
                Meta("Acme Ten", "c2", false, 8, "1.10", "Y"),
                Meta("Acme Three", "c1", false, 9, "1.10", "X", "Z"),
                Meta("Acme Four", "c3", false, 9, "1.10", "X"),
                Meta("Acme Five", "c1", true, 9, "1.10", "X"),
                Meta("Acme Six", "c1", false, 9, "1.9", "X"),
                Meta("Acme Seven", "c1", false, -1, "1.10", "X"),
                Meta("Acme Eight", "c1", false, 13, "1.10", "X"),
                Meta("Other", "c1", false, 9, "1.10", "X"),
                Meta("Acme Nine", "c1", false, 9, "1.10", "W"),
                Meta("Smith & Sons", "c1", false, 9, "1.10", "X"),
            })
            {
                // Ids are kept by customer name, which is unique among these documents.
                stored[meta.CustomerName] = (await _sds.Store(meta)).Id;
            }
            // Compared as versions, 1.10 is greater than 1.9 although it sorts before it as text.
            // That is why the 1.10 documents pass and Acme Six does not.
            SignificantVersion.TryParse("1.9", out var version);
            // The matches sorted by ReportDate descending are Two at 11:00, One at 10:00 and Ten
            // at 8:00. Offset 1 with limit 1 therefore returns One, while Total still counts all
            // three.
            var request = new DocumentQueryRequest { Limit = 1, Offset = 1 };
            request.Filter.Add(new StringFilterElement(DocumentQueryAttribute.ServiceTool, marker));
            request.Filter.Add(new StringMatchFilterElement(DocumentQueryAttribute.CustomerName, StringFilterOperator.StartsWith, "Acme"));
            request.Filter.Add(new MultiStringQueryFilterElement(DocumentQueryAttribute.CustomerId, "c1", "c2"));
            request.Filter.Add(new BoolFilterElement(DocumentQueryAttribute.Canceled, false));
            // The lower bound includes midnight and the upper bound excludes noon. This keeps 8:00
            // to 11:00 and drops Seven at 23:00 the day before and Eight at 13:00.
            request.Filter.Add(new DateFilterElement(DocumentQueryAttribute.ReportDate, FilterOperator.GreaterOrEqualTo, new DateTime(2020, 1, 2)));
            request.Filter.Add(new DateTimeFilterElement(DocumentQueryAttribute.ReportDate, FilterOperator.LessThan, new DateTime(2020, 1, 2, 12, 0, 0)));
            request.Filter.Add(new VersionFilterElement(DocumentQueryAttribute.ModelVersion, FilterOperator.GreaterThan, version));
            // The tag terms read X, or Y, and not Z. One passes by X, Two and Ten by Y, Three
            // fails by Z, and Nine fails by having only W.
            request.Filter.Add(new TagsFilterElement(DocumentQueryAttribute.Tags, new[]
            {
                new TagFilterItem(TagJoinOperator.And, "X"), new TagFilterItem(TagJoinOperator.Or, "Y"), new TagFilterItem(TagJoinOperator.AndNot, "Z"),
            }));
            request.Sort.Add(new DocumentQuerySortElement { SortBy = DocumentSortAttribute.ReportDate, Direction = SortDirection.Descending });

            var page = await _client.QueryDocuments(request, CancellationToken.None);

            Assert.Equal(3u, page.Total);
            Assert.Equal(stored["Acme One"], Assert.Single(page.Documents).DocumentId);
            request.Limit = 3;
            request.Offset = 0;
            var all = await _client.QueryDocuments(request, CancellationToken.None);
            Assert.Equal(new[] { "Acme Two", "Acme One", "Acme Ten" }, all.Documents.Select(d => d.CustomerName));
            var byName = new DocumentQueryRequest();
            byName.Filter.Add(new StringFilterElement(DocumentQueryAttribute.ServiceTool, marker));
            byName.Filter.Add(new MultiStringQueryFilterElement(DocumentQueryAttribute.CustomerName, "Smith & Sons", "Other"));
            Assert.Equal(2u, (await _client.QueryDocuments(byName, CancellationToken.None)).Total);
        }

        [Fact]
        public async Task FetchChildren()
        {
            var parent = await _sds.Store(new DocumentMeta { Type = "Certificate" });
            // Revision 2 of the parent is stored first. Then one Annex points at each parent
            // revision through ParentDocumentId and ParentRevision.
            await _sds.Store(new DocumentMeta { Type = "Certificate", DocumentId = parent.Id }, action: AcceptTacAction.NewRevision);
            var childOfFirst = await _sds.Store(new DocumentMeta { Type = "Annex", ParentDocumentId = parent.Id, ParentRevision = 1 });
            var childOfSecond = await _sds.Store(new DocumentMeta { Type = "Annex", ParentDocumentId = parent.Id, ParentRevision = 2 });

            var first = await _client.GetDocument(parent.Id, 1);
            var second = await _client.GetDocument(parent.Id, 2);

            // Each revision finds only the child that names it, so children are told apart by
            // revision as well as by parent id.
            Assert.Equal(childOfFirst.Id, Assert.Single(first.FetchChildren()).DocumentId);
            Assert.Equal(childOfSecond.Id, Assert.Single(second.FetchChildren()).DocumentId);
        }

        [Fact]
        public async Task StoreNewDocumentThroughTacSession()
        {
            // Real files on disk exercise the path overloads, which take the file name and,
            // through its extension, the mime type. The stream upload passes both explicitly.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllText(Path.Combine(folder, "report.pdf"), "%PDF");
            File.WriteAllText(Path.Combine(folder, "main.xml"), "<main/>");
            File.WriteAllText(Path.Combine(folder, "t.xml"), "<t/>");
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "notes");
            var session = await _client.BeginTacSession("tests", CancellationToken.None);

            await session.UploadPdfReport(Path.Combine(folder, "report.pdf"));
            await session.UploadMainXml(Path.Combine(folder, "main.xml"));
            // The second argument replaces t.xml as the stored file name.
            await session.UploadTransformedXml(Path.Combine(folder, "t.xml"), "transformed.xml");
            await session.UploadFile(SdsConst.FileRoles.Audit, Path.Combine(folder, "notes.txt"));
            await session.UploadFile(SdsConst.FileRoles.Customer.CertificateData, Stream("<cdat/>"), "cdat.xml", "application/xml");
            await session.SetDocument(new DocumentMeta { DocumentId = "new-" + Guid.NewGuid(), Type = "Certificate", CustomerId = "C7" });
            var id = await session.AcceptChanges();
            // Deleting the folder right after accepting shows that the stored document needs
            // nothing more from the local files.
            Directory.Delete(folder, true);

            var document = await _client.GetDocument(id.Id);
            Assert.StartsWith("new-", id.Id);
            Assert.Equal((1u, "C7", false), (id.Revision, document.CustomerId, session.IsAlive));
            // Sorted so the check does not depend on the order of the file map. notes.txt got
            // text/plain from its extension.
            Assert.Equal(
                new[] { "audit notes.txt text/plain", "customer_certificatedata cdat.xml application/xml", "maindata main.xml application/xml", "report report.pdf application/pdf", "txml transformed.xml application/xml" },
                document.Files.Values.Select(f => $"{f.Role} {f.Name} {f.Type}").OrderBy(x => x));
            Assert.Equal("notes", await Read((await _client.GetDocumentFileContent(id.Id, SdsConst.FileRoles.Audit)).Content));
        }

        [Fact]
        public async Task StoreNewRevisionThroughTacSession()
        {
            // The second argument is the report content of revision 1, which is read back at the
            // end.
            var id = await _sds.Store(new DocumentMeta { Type = "Certificate" }, "%PDF first");
            var session = await _client.BeginTacSession("tests", CancellationToken.None);
            // The report of revision 1 is copied into the session by naming that document,
            // revision and role, without uploading it again.
            await session.ImportFileFromAnotherDocument(SdsConst.FileRoles.Report,
                new DocumentFileImportRequest { DocumentId = id.Id, Revision = 1, Role = SdsConst.FileRoles.Report });
            await session.SetDocument(new DocumentMeta { DocumentId = id.Id, Type = "Certificate", CustomerId = "C8" });

            var exists = await Assert.ThrowsAsync<DocumentAlreadyExistsException>(() => session.AcceptChanges());
            Assert.Equal((id.Id, (uint?)1u, true), (exists.DocumentId, exists.Revision, session.IsAlive));
            // The retry as a new revision becomes revision 2, with the new metadata and the
            // imported report.
            var revision = await session.AcceptChanges(AcceptTacAction.NewRevision);

            var document = await _client.GetDocument(id.Id);
            Assert.Equal((id.Id, 2u), (revision.Id, revision.Revision));
            Assert.Equal((2u, "C8"), (document.Revision, document.CustomerId));
            Assert.Equal("%PDF first", await Read(await document.Files[SdsConst.FileRoles.Report].DownloadContent()));
        }

        [Fact]
        public async Task CheckAndCancelTacSession()
        {
            var session = await _client.BeginTacSession("tests", CancellationToken.None);
            Assert.True(await session.CheckExists());

            await session.CancelChanges();

            Assert.False(session.IsAlive);
            Assert.False(await session.CheckExists());
            await Assert.ThrowsAsync<TacSessionEndedException>(() => session.SetDocument(new DocumentMeta()));
            using var http = new SimpleHttpClient(_sds.BaseUri);
            var unknown = new SdsTacSession(session.TacToken, http);
            var notFound = await Assert.ThrowsAsync<TacSessionNotFoundException>(() => unknown.CancelChanges());
            Assert.Equal(session.TacToken, notFound.TacToken);
            Assert.False(unknown.IsAlive);
        }
    }
}
