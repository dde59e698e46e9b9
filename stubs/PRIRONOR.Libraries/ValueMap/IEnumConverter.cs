// Stand-in for the maker's PRIRONOR.ValueMap library: only the members the SDS client calls.
namespace PRIRONOR.ValueMap.EnumConverting
{
    /// <summary>
    /// Converts strings to members of the enum <typeparamref name="T"/>.
    /// </summary>
    public interface IEnumConverter<T> where T : struct
    {
        /// <summary>
        /// False when no member is written as <paramref name="text"/>.
        /// </summary>
        bool TryConvertToEnum(string text, out T value);
    }
}
