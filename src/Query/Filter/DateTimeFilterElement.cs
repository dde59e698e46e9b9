using System;
using System.Globalization;

namespace PRIRONOR.SDS.Client.Query.Filter
{
    /// <summary>
    /// Represents a document attribute with value equal (or not) to a date value.
    /// </summary>
    public class DateTimeFilterElement : SimpleValueFilterElement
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
        public DateTimeFilterElement(DocumentQueryAttribute filterAttribute, FilterOperator op, DateTime value) : base(filterAttribute, op)
        {
            // The value is formatted exactly as given, with no conversion between time zones or
            // kinds.
            Value = value;
        }

        #region Protected members

        /// <summary>
        /// Convert the attributes value to its query representation.
        /// </summary>
        /// <returns>String representation of the value.</returns>
        protected override string ValueToQuery()
        {
            // The time has no colons. Example: 2018-10-05 14:30:15 gives "2018-10-05T143015".
            return Value.ToString("yyyy-MM-ddTHHmmss", CultureInfo.InvariantCulture);
        }

        #endregion Protected members
    }
}
