// Stand-in for the maker's PRIRONOR.ValueMap library: only the members the SDS client calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PRIRONOR.ValueMap.EnumConverting
{
    /// <summary>
    /// Creates enum converters that look member names up in a table built once.
    /// </summary>
    public static class CachedEnumConverter
    {
        /// <summary>
        /// A converter that takes each member's name written in <paramref name="stringCase"/>,
        /// e.g. "de" for <c>De</c> with <see cref="StringCase.Lower"/>.
        /// </summary>
        public static IEnumConverter<T> Create<T>(StringCase stringCase) where T : struct, Enum
        {
            // Lower is the only case there is to write names in.
            var table = new Dictionary<string, T>(StringComparer.Ordinal);
            foreach (T member in Enum.GetValues<T>())
            {
                table[member.ToString().ToLower(CultureInfo.InvariantCulture)] = member;
            }
            return new Converter<T>(table);
        }

        private sealed class Converter<T> : IEnumConverter<T> where T : struct
        {
            private readonly IReadOnlyDictionary<string, T> _table;

            public Converter(IReadOnlyDictionary<string, T> table)
            {
                _table = table;
            }

            public bool TryConvertToEnum(string text, out T value) => _table.TryGetValue(text ?? string.Empty, out value);
        }
    }
}
