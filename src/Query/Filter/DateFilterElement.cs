using System;
using System.Globalization;

namespace PRIRONOR.SDS.Client.Query.Filter
{
    /// <summary>
    /// Represents a document attribute with value equal (or not) to a date value.
    /// </summary>
    public class DateFilterElement : SimpleValueFilterElement
    {
        /// <summary>
        /// The attributes value.
        /// </summary>
        public DateTime Value { get; }

        /// <summary>
        /// Create new instance.
        /// </summary>
        /// <param name="filterAttribute">The attribute to filter for.</param>
        /// <param name="op">Describes the kind of comparison to apply.</param>
        /// <param name="value">The value to the filter for.</param>
        public DateFilterElement(DocumentQueryAttribute filterAttribute, FilterOperator op, DateTime value) : base(filterAttribute, op)
        {
            // Only the date part reaches the query, so the time of day is dropped.
            Value = value;
        }

        #region Protected members

        /// <summary>
        /// Convert the attributes value to its query representation.
        /// </summary>
        /// <returns>String representation of the value.</returns>
        protected override string ValueToQuery()
        {
            // Example: 5 October 2018 at 14:30 gives "2018-10-05", as in
            // "reportdate[gt]=2018-10-05".
            return Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        #endregion Protected members
    }
}
