// Stand-in for the maker's PRIRONOR.ValueMap library: only the members the SDS client calls.
namespace PRIRONOR.ValueMap
{
    /// <summary>
    /// The case in which enum member names are written as strings.
    /// </summary>
    public enum StringCase
    {
        /// <summary>
        /// All lower case, e.g. "de".
        /// </summary>
        Lower
    }
}
