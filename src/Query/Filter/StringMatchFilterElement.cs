using System;
using System.Text;
using System.Web;

namespace PRIRONOR.SDS.Client.Query.Filter
{
    /// <summary>
    /// Represents a document attribute with value which equals, starts, ends or contains a string value.
    /// </summary>
    public class StringMatchFilterElement : DocumentFilterElement
    {
        /// <summary>
        /// Create a new instance.
        /// </summary>
        /// <param name="filterAttribute">The attribute to filter by.</param>
        /// <param name="op">Describes how the string attribute value should match with filter value.</param>
        /// <param name="value">The string value to validate the document attribute value.</param>
        public StringMatchFilterElement(DocumentQueryAttribute filterAttribute, StringFilterOperator op, string value) : base(filterAttribute)
        {
            // A null value throws. An empty string is accepted and produces "attr[op]=".
            FilterOperator = op;
            Value = value ?? throw new ArgumentNullException(nameof(value));
        }

        /// <summary>
        /// Describes, how the string attribute value should match with filter value.
        /// </summary>
        public StringFilterOperator FilterOperator { get; }

        /// <summary>
        /// String value to match the document attibutes value.
        /// </summary>
        public string Value { get; }

        #region Protected members

        /// <summary>
        /// Same shape as the simple filters: "attr[op]=encoded value". Example: DeviceModel,
        /// StartsWith, "X 1" gives "devicemodel[sw]=X+1".
        /// </summary>
        internal override string BuildQueryPart()
        {
            const string comparisonOperatorEqual = "eq";
            const string comparisonOperatorNotEqual = "neq";
            const string comparisonOperatorStartsWith = "sw";
            const string comparisonOperatorDoesNotStartWith = "nsw";
            const string comparisonOperatorEndsWith = "ew";
            // "new" is the query token for does-not-end-with.
            const string comparisonOperatorDoesNotEndWith = "new";
            const string comparisonOperatorContains = "con";
            const string comparisonOperatorDoesNotContain = "ncon";

            var builder = new StringBuilder(QueryAttributeName).Append('[');

            switch (FilterOperator)
            {
                case StringFilterOperator.Equal:
                    builder.Append(comparisonOperatorEqual);
                    break;
                case StringFilterOperator.NotEqual:
                    builder.Append(comparisonOperatorNotEqual);
                    break;
                case StringFilterOperator.StartsWith:
                    builder.Append(comparisonOperatorStartsWith);
                    break;
                case StringFilterOperator.DoesNotStartWith:
                    builder.Append(comparisonOperatorDoesNotStartWith);
                    break;
                case StringFilterOperator.EndsWith:
                    builder.Append(comparisonOperatorEndsWith);
                    break;
                case StringFilterOperator.DoesNotEndWith:
                    builder.Append(comparisonOperatorDoesNotEndWith);
                    break;
                case StringFilterOperator.Contains:
                    builder.Append(comparisonOperatorContains);
                    break;
                case StringFilterOperator.DoesNotContain:
                    builder.Append(comparisonOperatorDoesNotContain);
                    break;

                default:
                    // Reached for values outside the eight defined string operators.
                    throw new ArgumentOutOfRangeException();
            }
            // UrlEncode turns spaces into '+' and escapes '&' and '=', so the value cannot split
            // the query into extra parameters.
            builder.Append("]=").Append(HttpUtility.UrlEncode(Value));

            return builder.ToString();
        }

        #endregion Protected members
    }
}
