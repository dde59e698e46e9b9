// Part of the in-memory stand-in for the SDS server: answers "GET docs?..." over the latest revision
// of each stored document.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;

namespace PRIRONOR.SDS.Server
{
    /// <summary>
    /// Filters, sorts and pages the stored documents as a query string asks.
    /// </summary>
    internal static class DocumentQuery
    {
        private const uint DefaultLimit = 20;
        private const uint MaxLimit = 100;
        private const string DayFormat = "yyyy-MM-dd";
        private const string TimeFormat = "yyyy-MM-ddTHHmmss";

        private static readonly Regex OperatorKey = new Regex(@"^(\w+)\[(\w+)\]$");

        private static IEnumerable<string> One(string value) => value == null ? Enumerable.Empty<string>() : new[] { value };

        /// <summary>
        /// The values a filter name compares with, as text.
        /// </summary>
        private static readonly Dictionary<string, Func<StoredDocument, IEnumerable<string>>> Fields = new Dictionary<string, Func<StoredDocument, IEnumerable<string>>>
        {
            ["documentId"] = d => One(d.Id),
            ["parentid"] = d => One(d.Latest.Meta.ParentDocumentId),
            ["parentRev"] = d => One(d.Latest.Meta.ParentRevision?.ToString(CultureInfo.InvariantCulture)),
            ["customerid"] = d => One(d.Latest.Meta.CustomerId),
            ["serviceproviderid"] = d => One(d.Latest.Meta.ServiceProviderId),
            ["language"] = d => One(d.Latest.Meta.Language),
            ["canceled"] = d => One(d.Latest.Meta.Canceled ? "true" : "false"),
            ["technicianid"] = d => One(d.Latest.Meta.TechnicianId),
            ["configversion"] = d => One(d.Latest.Meta.ConfigVersion),
            ["servicetool"] = d => One(d.Latest.Meta.ServiceTool),
            ["reportdate"] = d => One(d.Latest.Meta.ReportDate.ToString(TimeFormat, CultureInfo.InvariantCulture)),
            ["created"] = d => One(d.Latest.Created.ToString(TimeFormat, CultureInfo.InvariantCulture)),
            ["type"] = d => One(d.Latest.Meta.Type),
            ["modelversion"] = d => One(d.Latest.Meta.ModelVersion),
            ["printoutversion"] = d => One(d.Latest.Meta.PrintoutVersion),
            ["printoutname"] = d => One(d.Latest.Meta.PrintoutName),
            ["customername"] = d => One(d.Latest.Meta.CustomerName),
            ["devicemanufacturer"] = d => d.Latest.Meta.Devices.Select(x => x.Manufacturer),
            ["deviceserialno"] = d => One(d.Latest.Meta.DeviceSerialNumber).Concat(d.Latest.Meta.Devices.Select(x => x.SerialNumber)),
            ["devicemodel"] = d => One(d.Latest.Meta.DeviceModel).Concat(d.Latest.Meta.Devices.Select(x => x.Model)),
        };

        private static readonly Dictionary<string, Func<StoredDocument, object>> SortKeys = new Dictionary<string, Func<StoredDocument, object>>
        {
            ["documentId"] = d => d.Id,
            ["language"] = d => d.Latest.Meta.Language,
            ["configversion"] = d => d.Latest.Meta.ConfigVersion,
            ["reportdate"] = d => d.Latest.Meta.ReportDate,
            ["created"] = d => d.Latest.Created,
            ["type"] = d => d.Latest.Meta.Type,
            ["customername"] = d => d.Latest.Meta.CustomerName,
            ["serviceTool"] = d => d.Latest.Meta.ServiceTool,
            ["serviceProviderId"] = d => d.Latest.Meta.ServiceProviderId,
            ["technicianId"] = d => d.Latest.Meta.TechnicianId,
            ["canceled"] = d => d.Latest.Meta.Canceled,
            ["primaryDeviceSerialNo"] = d => d.Latest.Meta.DeviceSerialNumber,
            ["primaryDeviceModel"] = d => d.Latest.Meta.DeviceModel,
        };

        /// <summary>
        /// 200 with the total and the page, or a 400 problem for a query it cannot read.
        /// </summary>
        public static IResult Run(DocumentStore store, IQueryCollection query)
        {
            try
            {
                uint limit = Number(query, "limit", DefaultLimit);
                if (limit > MaxLimit) throw new FormatException($"The limit may be at most {MaxLimit}.");
                uint offset = Number(query, "offset", 0);

                var conditions = query.Keys.Where(k => k != "limit" && k != "offset" && k != "orderby")
                    .Select(k => Condition(k, query[k].ToString())).ToList();
                var matches = store.Documents.Values.Where(d => conditions.All(c => c(d))).ToList();
                var ordered = Sort(matches, query["orderby"].ToString());

                return Results.Ok(new
                {
                    Total = matches.Count,
                    Documents = ordered.Skip((int)offset).Take((int)limit).Select(d => d.Present(d.Latest, false)).ToList(),
                });
            }
            catch (FormatException ex)
            {
                return SdsServer.Problem(StatusCodes.Status400BadRequest, ex.Message);
            }
        }

        private static uint Number(IQueryCollection query, string name, uint fallback)
        {
            string text = query[name].ToString();
            if (text.Length == 0) return fallback;
            return uint.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out var value)
                ? value
                : throw new FormatException($"\"{name}\" is not a number: {text}");
        }

        /// <summary>
        /// One query parameter as a test of a document: "name[op]=value", "name=v1,v2" or "tags=...".
        /// </summary>
        private static Func<StoredDocument, bool> Condition(string key, string value)
        {
            if (key == "tags") return d => MatchesTags(d.Tags, value);

            var match = OperatorKey.Match(key);
            string name = match.Success ? match.Groups[1].Value : key;
            if (!Fields.TryGetValue(name, out var field)) throw new FormatException($"Unknown query attribute: {name}");
            if (!match.Success)
            {
                var anyOf = value.Split(',');
                return d => field(d).Any(anyOf.Contains);
            }

            Func<IEnumerable<string>, bool> test = match.Groups[2].Value switch
            {
                "eq" => vs => vs.Any(v => Compare(name, v, value) == 0),
                "neq" => vs => !vs.Any(v => Compare(name, v, value) == 0),
                "gt" => vs => vs.Any(v => Compare(name, v, value) > 0),
                "gte" => vs => vs.Any(v => Compare(name, v, value) >= 0),
                "lt" => vs => vs.Any(v => Compare(name, v, value) < 0),
                "lte" => vs => vs.Any(v => Compare(name, v, value) <= 0),
                "sw" => vs => vs.Any(v => v.StartsWith(value, StringComparison.Ordinal)),
                "nsw" => vs => !vs.Any(v => v.StartsWith(value, StringComparison.Ordinal)),
                "ew" => vs => vs.Any(v => v.EndsWith(value, StringComparison.Ordinal)),
                "new" => vs => !vs.Any(v => v.EndsWith(value, StringComparison.Ordinal)),
                "con" => vs => vs.Any(v => v.Contains(value, StringComparison.Ordinal)),
                "ncon" => vs => !vs.Any(v => v.Contains(value, StringComparison.Ordinal)),
                var op => throw new FormatException($"Unknown operator: {op}"),
            };
            return d => test(field(d));
        }

        /// <summary>
        /// Dates compare as days or as seconds, as precise as the query value; versions by their
        /// numbers; whole numbers as numbers; everything else as ordinal text.
        /// </summary>
        private static int Compare(string name, string stored, string queried)
        {
            if (name == "reportdate" || name == "created")
            {
                var when = DateTime.ParseExact(stored, TimeFormat, CultureInfo.InvariantCulture);
                return queried.Length == DayFormat.Length
                    ? when.Date.CompareTo(DateTime.ParseExact(queried, DayFormat, CultureInfo.InvariantCulture))
                    : when.CompareTo(DateTime.ParseExact(queried, TimeFormat, CultureInfo.InvariantCulture));
            }
            if (Version.TryParse(stored, out var storedVersion) && Version.TryParse(queried, out var queriedVersion))
                return storedVersion.CompareTo(queriedVersion);
            if (long.TryParse(stored, out var storedNumber) && long.TryParse(queried, out var queriedNumber))
                return storedNumber.CompareTo(queriedNumber);
            return string.CompareOrdinal(stored, queried);
        }

        /// <summary>
        /// Tags joined left to right: '+' (a space once decoded) And, '|' Or, '-' And not.
        /// </summary>
        private static bool MatchesTags(List<string> tags, string expression)
        {
            bool result = true;
            char join = '+';
            foreach (var part in Regex.Split(expression, "([ +|-])"))
            {
                if (part.Length == 0) continue;
                if (" +|-".Contains(part[0]))
                {
                    join = part[0];
                    continue;
                }
                bool has = tags.Contains(part);
                result = join switch { '|' => result || has, '-' => result && !has, _ => result && has };
            }
            return result;
        }

        private static IEnumerable<StoredDocument> Sort(List<StoredDocument> documents, string orderBy)
        {
            IOrderedEnumerable<StoredDocument> ordered = null;
            foreach (var item in orderBy.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                bool descending = item.StartsWith('-');
                string name = descending ? item.Substring(1) : item;
                if (!SortKeys.TryGetValue(name, out var key)) throw new FormatException($"Unknown sort attribute: {name}");
                ordered = ordered == null
                    ? descending ? documents.OrderByDescending(key) : documents.OrderBy(key)
                    : descending ? ordered.ThenByDescending(key) : ordered.ThenBy(key);
            }
            return ordered ?? (IEnumerable<StoredDocument>)documents;
        }
    }
}
