using System;
using System.Text;
using System.Web;

namespace PRIRONOR.SDS.Client.Query.Filter
{
    /// <summary>
    /// Base class for a simple value based filter elements.
    /// </summary>
    /// 
    public abstract class SimpleValueFilterElement : DocumentFilterElement
    {
        /// <summary>
        /// Comparison operator.
        /// </summary>
        public FilterOperator Operator { get; }

        /// <summary>
        /// Represent value as url query value string.
        /// </summary>
        /// <returns>Value as string.</returns>
        protected abstract string ValueToQuery();

        /// <summary>
        /// Create a new filter instance.
        /// </summary>
        /// <param name="filterAttribute">The document attribute to filter by.</param>
        /// <param name="op">The operator determines how the document attribute value is compared to the filter value.</param>
        protected SimpleValueFilterElement(DocumentQueryAttribute filterAttribute, FilterOperator op) : base(filterAttribute)
        {
            // The operator is stored unchecked. An undefined enum value fails only when
            // BuildQueryPart runs.
            Operator = op;
        }

        #region DocumentFilter

        /// <summary>
        /// Builds "attr[op]=value", and only the value is URL-encoded. Example: CustomerName equal
        /// to "A B" gives "customername[eq]=A+B".
        /// </summary>
        internal override string BuildQueryPart()
        {
            const string comparisonOperatorEqual = "eq";
            const string comparisonOperatorNotEqual = "neq";
            const string comparisonOperatorGreaterThan = "gt";
            const string comparisonOperatorGreaterOrEqualTo = "gte";
            const string comparisonOperatorLessThan = "lt";
            const string comparisonOperatorLessOrEqualTo = "lte";

            var builder = new StringBuilder(QueryAttributeName).Append('[');

            switch (Operator)
            {
                case FilterOperator.Equal:
                    builder.Append(comparisonOperatorEqual);
                    break;
                case FilterOperator.NotEqual:
                    builder.Append(comparisonOperatorNotEqual);
                    break;
                case FilterOperator.GreaterThan:
                    builder.Append(comparisonOperatorGreaterThan);
                    break;
                case FilterOperator.GreaterOrEqualTo:
                    builder.Append(comparisonOperatorGreaterOrEqualTo);
                    break;
                case FilterOperator.LessThan:
                    builder.Append(comparisonOperatorLessThan);
                    break;
                case FilterOperator.LessOrEqualTo:
                    builder.Append(comparisonOperatorLessOrEqualTo);
                    break;
                default:
                    // Reached for values outside the six defined operators, for example a cast
                    // integer.
                    throw new ArgumentOutOfRangeException();
            }
            builder.Append("]=").Append(HttpUtility.UrlEncode(ValueToQuery()));

            return builder.ToString();
        }

        #endregion DocumentFilter
    }
}
