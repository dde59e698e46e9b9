using PRIRONOR.CertificatePrintouts.MetaInfo;

namespace PRIRONOR.SDS.Client.Query.Filter
{
    /// <summary>
    /// Represents a document attribute with value equal (or not) to a version value.
    /// </summary>
    public class VersionFilterElement : SimpleValueFilterElement
    {
        /// <summary>
        /// The attributes value.
        /// </summary>
        public SignificantVersion Value { get; }

        /// <summary>
        /// Create new instance.
        /// </summary>
        /// <param name="filterAttribute">The attribute to filter for.</param>
        /// <param name="op">Describes the kind of comparison to apply.</param>
        /// <param name="value">The value to the filter for.</param>
        public VersionFilterElement(DocumentQueryAttribute filterAttribute, FilterOperator op, SignificantVersion value) : base(filterAttribute, op)
        {
            // Any of the six comparisons may be used, for example gte for a minimum version.
            Value = value;
        }

        #region Protected members

        /// <summary>
        /// Convert the attributes value to its query representation.
        /// </summary>
        /// <returns>String representation of the value.</returns>
        protected override string ValueToQuery()
        {
            // The query text is whatever SignificantVersion.ToString returns. The base class then
            // URL-encodes it.
            return Value.ToString();
        }

        #endregion Protected members
    }
}
