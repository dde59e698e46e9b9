/*
 * Tests that pin the exact text the client writes into request URLs. They cover paging and sort
 * parameters, the query part of each filter type and operator, culture-independent date
 * formatting, tag joining, and the relative document URIs from SdsPathFactory. Each test builds a
 * request or filter element and compares the output of BuildQueryString or BuildQueryPart with a
 * literal. A change to separators, casing, operator codes or value encoding breaks one of these
 * assertions.
 */
using System;
using System.Globalization;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.SDS.Client.Imp;
using PRIRONOR.SDS.Client.Query;
using PRIRONOR.SDS.Client.Query.Filter;
using Xunit;

namespace PRIRONOR.SDS.Client.Tests
{
    public class QueryStringTests
    {
        [Fact]
        public void PagingAndSortingLeaveDefaultsOutAndJoinInOrder()
        {
            // With nothing set, no parameter is written at all, not even an empty limit or offset.
            Assert.Equal(string.Empty, new DocumentQueryRequest().BuildQueryString());

            var request = new DocumentQueryRequest { Limit = 50, Offset = 10 };
            // Descending is written as a leading '-', and the second element has no Direction set,
            // so it gets no prefix. Elements join with commas in the order they were added.
            request.Sort.Add(new DocumentQuerySortElement { SortBy = DocumentSortAttribute.ReportDate, Direction = SortDirection.Descending });
            request.Sort.Add(new DocumentQuerySortElement { SortBy = DocumentSortAttribute.ServiceTool });
            request.Filter.Add(new BoolFilterElement(DocumentQueryAttribute.Canceled, false));

            // Parts join with '&' in a fixed order: limit, offset, orderby, then the filters.
            // Attribute names keep their own spelling, so it is "reportdate" but "serviceTool".
            Assert.Equal("limit=50&offset=10&orderby=-reportdate,serviceTool&canceled[eq]=false", request.BuildQueryString());
        }

        [Fact]
        public void LimitOverMaximumIsRefusedAndKeepsThePreviousLimit()
        {
            var request = new DocumentQueryRequest { Limit = 100 };

            // 100 is accepted and 101 is refused, and the refused assignment must not overwrite
            // the stored value.
            Assert.Throws<ArgumentOutOfRangeException>(() => request.Limit = 101);
            Assert.Equal(100u, request.Limit);
        }

        [Theory]
        [InlineData(FilterOperator.Equal, "eq")]
        [InlineData(FilterOperator.NotEqual, "neq")]
        [InlineData(FilterOperator.GreaterThan, "gt")]
        [InlineData(FilterOperator.GreaterOrEqualTo, "gte")]
        [InlineData(FilterOperator.LessThan, "lt")]
        [InlineData(FilterOperator.LessOrEqualTo, "lte")]
        public void SimpleValueFiltersWriteTheirOperator(FilterOperator op, string expected)
        {
            // The version is expected to be written back exactly as the text "1.2".
            SignificantVersion.TryParse("1.2", out var version);

            Assert.Equal($"modelversion[{expected}]=1.2", new VersionFilterElement(DocumentQueryAttribute.ModelVersion, op, version).BuildQueryPart());
        }

        [Theory]
        [InlineData(StringFilterOperator.Equal, "eq")]
        [InlineData(StringFilterOperator.NotEqual, "neq")]
        [InlineData(StringFilterOperator.StartsWith, "sw")]
        [InlineData(StringFilterOperator.DoesNotStartWith, "nsw")]
        [InlineData(StringFilterOperator.EndsWith, "ew")]
        [InlineData(StringFilterOperator.DoesNotEndWith, "new")]
        [InlineData(StringFilterOperator.Contains, "con")]
        [InlineData(StringFilterOperator.DoesNotContain, "ncon")]
        public void StringMatchFiltersWriteTheirOperatorAndEncodeTheValue(StringFilterOperator op, string expected)
        {
            // The value "X 1&a=b" is form-encoded: the space becomes '+', '&' becomes %26 and '='
            // becomes %3d, with lower-case hex, so the value cannot split the query.
            Assert.Equal($"devicemodel[{expected}]=X+1%26a%3db", new StringMatchFilterElement(DocumentQueryAttribute.DeviceModel, op, "X 1&a=b").BuildQueryPart());
        }

        [Fact]
        public void ValueFiltersFormatTheirValues()
        {
            var when = new DateTime(2018, 10, 5, 14, 30, 15);
            var previous = CultureInfo.CurrentCulture;
            // Thai culture uses the Buddhist calendar by default, so culture-sensitive formatting
            // would print 2561 instead of 2018. The expected strings prove the formatting ignores
            // the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                Assert.Equal("reportdate[gt]=2018-10-05", new DateFilterElement(DocumentQueryAttribute.ReportDate, FilterOperator.GreaterThan, when).BuildQueryPart());
                // Date-times are written as yyyy-MM-ddTHHmmss, with no colons in the time part.
                Assert.Equal("created[lte]=2018-10-05T143015", new DateTimeFilterElement(DocumentQueryAttribute.Created, FilterOperator.LessOrEqualTo, when).BuildQueryPart());
            }
            finally
            {
                // Restoring the culture keeps the change from leaking into later tests on the same
                // thread.
                CultureInfo.CurrentCulture = previous;
            }
            Assert.Equal("customername[eq]=A+B", new StringFilterElement(DocumentQueryAttribute.CustomerName, "A B").BuildQueryPart());
            Assert.Equal("canceled[eq]=true", new BoolFilterElement(DocumentQueryAttribute.Canceled, true).BuildQueryPart());
            // Multi-value filters have no operator brackets and list their values separated by
            // commas.
            Assert.Equal("customerid=12,34", new MultiStringQueryFilterElement(DocumentQueryAttribute.CustomerId, "12", "34").BuildQueryPart());
        }

        [Fact]
        public void TagFiltersJoinWithTheirOperators()
        {
            var tags = new TagsFilterElement(DocumentQueryAttribute.Tags, new[]
            {
                new TagFilterItem(TagJoinOperator.Or, "a"),
                new TagFilterItem(TagJoinOperator.And, "b"),
                new TagFilterItem(TagJoinOperator.Or, "c"),
                new TagFilterItem(TagJoinOperator.AndNot, "d"),
            });
            var leadingNot = new TagsFilterElement(DocumentQueryAttribute.Tags, new[] { new TagFilterItem(TagJoinOperator.AndNot, "a") });

            // The first item's Or is dropped, And is written as '+', Or as '|' and AndNot as '-',
            // giving a+b|c-d.
            Assert.Equal("tags=a+b|c-d", tags.BuildQueryPart());
            // Unlike a leading Or, a leading AndNot keeps its '-'.
            Assert.Equal("tags=-a", leadingNot.BuildQueryPart());
            // A tag containing '+' is refused at construction, because '+' is the And separator.
            Assert.Throws<ArgumentOutOfRangeException>(() => new TagFilterItem(TagJoinOperator.And, "a+b"));
        }

        [Fact]
        public void PathFactoryBuildsRelativeUris()
        {
            // A null revision and a null includeRevs add no query string.
            Assert.Equal("docs/d1", SdsPathFactory.GetDocumentUri("d1", null, null).ToString());
            Assert.Equal("docs/d1?revision=2", SdsPathFactory.GetDocumentUri("d1", 2, null).ToString());
            // The flag is written with a capital letter, as True or False.
            Assert.Equal("docs/d1?includeRevs=True", SdsPathFactory.GetDocumentUri("d1", null, true).ToString());
            // When both are given, includeRevs comes before revision.
            Assert.Equal("docs/d1?includeRevs=False&revision=2", SdsPathFactory.GetDocumentUri("d1", 2, false).ToString());
            Assert.Equal("docs/d1/files/report", SdsPathFactory.GetDocumentFileUri("d1", "report", null).ToString());
            Assert.Equal("docs/d1/files/report?revision=3", SdsPathFactory.GetDocumentFileUri("d1", "report", 3).ToString());
            // An empty query string produces no '?'.
            Assert.Equal("docs", SdsPathFactory.GetDocumentsQueryUri(string.Empty).ToString());
            Assert.Equal("docs?limit=5", SdsPathFactory.GetDocumentsQueryUri("limit=5").ToString());
        }
    }
}
