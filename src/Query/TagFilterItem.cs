using System;
using PRIRONOR.SDS.Client.Exceptions;
using System.Text.RegularExpressions;

namespace PRIRONOR.SDS.Client.Query
{
    /// <summary>
    /// Describes a single element within tags filter.
    /// An element consists of tag and a join operator with the previous tag.
    /// </summary>
    public class TagFilterItem
    {
        /// <summary>
        /// \w allows letters, digits and underscore only. This rejects '+', '|', '-' and spaces,
        /// which are the separators in the tags query part.
        /// </summary>
        private static readonly Regex TagCheckRegex = new Regex(@"^\w+$");
        
        /// <summary>
        /// Create a new instance.
        /// </summary>
        /// <param name="joinOperator">Describes how this tag element is combined with the previous tag element in the filter list.</param>
        /// <param name="tag">The actual tag name.</param>
        public TagFilterItem(TagJoinOperator joinOperator, string tag)
        {
            // Null and empty both throw ArgumentNullException. A tag that fails the pattern throws
            // ArgumentOutOfRangeException.
            if (string.IsNullOrEmpty(tag)) throw new ArgumentNullException(nameof(tag));
            if (!TagCheckRegex.IsMatch(tag)) throw new ArgumentOutOfRangeException(nameof(tag), Errors.InvalidTagValue);
            JoinOperator = joinOperator;
            Tag = tag;
        }

        /// <summary>
        /// Describes how this tag element is combined with the previous tag element in the filter list.
        /// </summary>
        public TagJoinOperator JoinOperator { get; }

        /// <summary>
        /// The actual tag name.
        /// </summary>
        public string Tag { get; }

    }
}
