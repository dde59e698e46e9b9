namespace PRIRONOR.SDS.Client.Query.Filter
{
    /// <summary>
    /// Represents a document attribute with value equal (or not) to a bool value.
    /// </summary>
    public class BoolFilterElement : SimpleValueFilterElement
    {
        /// <summary>
        /// The attributes value.
        /// </summary>
        public bool Value { get; }

        /// <summary>
        /// Create new instance.
        /// </summary>
        /// <param name="filterAttribute">The attribute to filter for.</param>
        /// <param name="value">The attributes value to filter for.</param>
        public BoolFilterElement(DocumentQueryAttribute filterAttribute, bool value) : base(filterAttribute, FilterOperator.Equal)
        {
            // The comparison is always eq, and the value is sent in lowercase. Example:
            // "canceled[eq]=false".
            Value = value;
        }

        #region Protected members

        /// <summary>
        /// Convert the attributes value to its query representation.
        /// </summary>
        /// <returns>String representation of the value.</returns>
        protected override string ValueToQuery() => Value ? "true" : "false";

        #endregion Protected members
    }
}
