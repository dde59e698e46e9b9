/*
 * Translates each DocumentQueryAttribute into the parameter name used in the filter parts of a
 * document query string. DocumentFilterElement.QueryAttributeName calls Map, and each filter
 * element puts the result before its operator and value, as in "customerid[eq]=42".
 */
using System.Collections.Generic;

namespace PRIRONOR.SDS.Client.Query
{
    internal static class DocumentAttributeFilterMapper
    {
        /// <summary>
        /// Uses the dictionary indexer, so an enum value without an entry throws
        /// KeyNotFoundException when the query string is built, not when the filter element is
        /// created.
        /// </summary>
        public static string Map(DocumentQueryAttribute documentQueryAttribute) => AttributeMappings[documentQueryAttribute];

        /// <summary>
        /// The strings go into the URL exactly as written, so editing one changes the parameter the
        /// server receives. A new DocumentQueryAttribute member needs an entry here before it can
        /// be used in a filter.
        /// </summary>
        private static readonly IDictionary<DocumentQueryAttribute, string> AttributeMappings = new Dictionary<DocumentQueryAttribute, string>()
        {
            [DocumentQueryAttribute.DocumentId] = "documentId",
            [DocumentQueryAttribute.ParentId] = "parentid",
            [DocumentQueryAttribute.ParentRev] = "parentRev",
            [DocumentQueryAttribute.CustomerId] = "customerid",
            [DocumentQueryAttribute.ServiceProviderId] = "serviceproviderid",
            [DocumentQueryAttribute.Language] = "language",
            [DocumentQueryAttribute.Canceled] = "canceled",
            [DocumentQueryAttribute.TechnicianId] = "technicianid",
            [DocumentQueryAttribute.ConfigVersion] = "configversion",
            [DocumentQueryAttribute.ServiceTool] = "servicetool",
            [DocumentQueryAttribute.ReportDate] = "reportdate",
            [DocumentQueryAttribute.Created] = "created",
            [DocumentQueryAttribute.Type] = "type",
            [DocumentQueryAttribute.ModelVersion] = "modelversion",
            [DocumentQueryAttribute.PrintoutVersion] = "printoutversion",
            [DocumentQueryAttribute.PrintoutName] = "printoutname",
            [DocumentQueryAttribute.CustomerName] = "customername",
            [DocumentQueryAttribute.DeviceManufacturer] = "devicemanufacturer",
            [DocumentQueryAttribute.DeviceSerialNo] = "deviceserialno",
            [DocumentQueryAttribute.DeviceModel] = "devicemodel",
            [DocumentQueryAttribute.Tags] = "tags"
        };
    }
}
