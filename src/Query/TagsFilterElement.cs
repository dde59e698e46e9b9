using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PRIRONOR.SDS.Client.Query
{
    /// <summary>
    /// A filter for document tags.
    /// </summary>
    public class TagsFilterElement : Filter.DocumentFilterElement
    {
        /// <summary>
        /// List of tags to filter for.
        /// </summary>
        public IReadOnlyCollection<TagFilterItem> FilterItems { get; }

        /// <summary>
        /// Create a new instance.
        /// </summary>
        /// <param name="filterAttribute">The attribute to filter by. Must be DocumentQueryAttribute.Tag</param>
        /// <param name="filterItems">List of tags to filter for.</param>
        public TagsFilterElement(DocumentQueryAttribute filterAttribute, IEnumerable<TagFilterItem> filterItems) : base(filterAttribute)
        {
            // Null items are dropped. An empty list is accepted and produces just "tags=".
            if (filterItems == null) throw new ArgumentNullException(nameof(filterItems));
            FilterItems = filterItems.Where(x => x != null).ToList().AsReadOnly();
        }

        internal override string BuildQueryPart()
        {
            // Example: (And,"a"), (Or,"b"), (AndNot,"c") give "tags=a|b-c".
            var builder = new StringBuilder(QueryAttributeName).Append('=');
            bool atBeginning = true;
            foreach (var filterItem in FilterItems)
            {
                switch (filterItem.JoinOperator)
                {
                    case TagJoinOperator.And:
                        // On the first item And and Or write nothing, so the list never starts
                        // with '+' or '|'.
                        if (!atBeginning) builder.Append('+');
                        break;
                    case TagJoinOperator.Or:
                        if (!atBeginning) builder.Append('|');
                        break;
                    case TagJoinOperator.AndNot:
                        // AndNot always writes '-', even on the first item, for example "tags=-a".
                        builder.Append('-');
                        break;
                    default:
                        // Reached for values outside And, Or and AndNot.
                        throw new NotSupportedException();
                }
                builder.Append(filterItem.Tag);
                atBeginning = false;
            }

            return builder.ToString();
        }
    }
}
