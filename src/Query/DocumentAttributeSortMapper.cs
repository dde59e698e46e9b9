/*
 * Translates each DocumentSortAttribute into the field name used in the orderby parameter of a
 * document query. DocumentQueryRequest joins the mapped names with commas and puts "-" before each
 * descending one, giving for example "orderby=-created,type".
 */
using System.Collections.Generic;

namespace PRIRONOR.SDS.Client.Query
{
    internal static class DocumentAttributeSortMapper
    {
        /// <summary>
        /// Uses the dictionary indexer, so an unmapped enum value throws KeyNotFoundException while
        /// BuildQueryString runs.
        /// </summary>
        public static string Map(DocumentSortAttribute documentSortAttribute) => AttributeMappings[documentSortAttribute];

        /// <summary>
        /// This table is separate from the filter table, and the same attribute can map to a
        /// different string here: ServiceTool gives "serviceTool" for sorting but "servicetool" for
        /// filtering.
        /// </summary>
        private static readonly IDictionary<DocumentSortAttribute, string> AttributeMappings = new Dictionary<DocumentSortAttribute, string>()
        {
            [DocumentSortAttribute.DocumentId] = "documentId",
            [DocumentSortAttribute.Language] = "language",
            [DocumentSortAttribute.ConfigVersion] = "configversion",
            [DocumentSortAttribute.ReportDate] = "reportdate",
            [DocumentSortAttribute.Created] = "created",
            [DocumentSortAttribute.Type] = "type",
            [DocumentSortAttribute.CustomerName] = "customername",
            [DocumentSortAttribute.ServiceTool] = "serviceTool",
            [DocumentSortAttribute.ServiceProviderId] = "serviceProviderId",
            [DocumentSortAttribute.TechnicianId] = "technicianId",
            [DocumentSortAttribute.Canceled] = "canceled",
            [DocumentSortAttribute.PrimaryDeviceSerialNo] = "primaryDeviceSerialNo",
            [DocumentSortAttribute.PrimaryDeviceModel] = "primaryDeviceModel"
        };
    }
}
