namespace PRIRONOR.SDS.Client.Query.Filter
{
    /// <summary>
    /// Represents a document attribute with value equal (or not) to a string value.
    /// </summary>
    public class StringFilterElement : SimpleValueFilterElement
    {
        /// <summary>
        /// The attributes value.
        /// </summary>
        public string Value { get; }

        /// <summary>
        /// Create new instance.
        /// </summary>
        /// <param name="filterAttribute">The attribute to filter for.</param>
        /// <param name="value">The attributes value to filter for.</param>
        public StringFilterElement(DocumentQueryAttribute filterAttribute, string value) : base(filterAttribute, FilterOperator.Equal)
        {
            // The operator is always Equal. StringMatchFilterElement provides starts, ends,
            // contains and their negations.
            Value = value;
        }

        #region Protected members

        /// <summary>
        /// Convert the attributes value to its query representation.
        /// </summary>
        /// <returns>String representation of the value.</returns>
        protected override string ValueToQuery() => Value;

        #endregion Protected members
    }
}
