/*
 * Uploads the file named on the command line as a new document's PDF report and reads that
 * document back, then counts the documents of its customer. The session steps run in order: begin,
 * upload, set metadata, accept. Accepting yields the id and revision that the read-back needs.
 * Exit code 0 means success, 1 a failure and 2 wrong usage.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.SDS.Client;
using PRIRONOR.SDS.Client.Models;
using PRIRONOR.SDS.Client.Query;
using PRIRONOR.SDS.Client.Query.Filter;

namespace PRIRONOR.SDS.Example
{
    /// <summary>
    /// Stores a file as a new document's PDF report, reads the document back and queries by its
    /// customer.
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            // Any argument count other than two prints usage and returns 2, so wrong usage stays
            // apart from a run that failed, which returns 1.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: Example <server base address ending in '/'> <file path>");
                return 2;
            }

            try
            {
                // A malformed or relative address makes the Uri constructor throw, and the catch
                // below turns that into exit code 1; the using declaration disposes the client
                // when the try block is left, including by an exception.
                using var client = new SdsClient(new Uri(args[0]));

                var session = await client.BeginTacSession("example", CancellationToken.None);
                await session.UploadPdfReport(args[1]);
                await session.SetDocument(new DocumentMeta
                {
                    Type = "Certificate",
                    CustomerId = "C-1001",
                    CustomerName = "Example Customer",
                    Language = "en",
                    ModelVersion = "1.0",
                    ReportDate = DateTime.Today,
                });
                // Reading back with both id and revision fetches exactly the revision just
                // accepted.
                DocumentId id = await session.AcceptChanges();

                ISdsDocument document = await client.GetDocument(id.Id, id.Revision);
                Console.WriteLine($"Document {document.DocumentId}, revision {document.Revision}");
                foreach (var file in document.Files.Values)
                    Console.WriteLine($"  {file.Role}: {file.Name} ({file.Type}, {file.Size} bytes)");

                var query = new DocumentQueryRequest();
                query.Filter.Add(new StringFilterElement(DocumentQueryAttribute.CustomerId, document.CustomerId));
                var found = await client.QueryDocuments(query, CancellationToken.None);
                Console.WriteLine($"Documents of customer {document.CustomerId}: {found.Total}");
                return 0;
            }
            catch (Exception ex)
            {
                // Only the message is printed, not the stack trace.
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
