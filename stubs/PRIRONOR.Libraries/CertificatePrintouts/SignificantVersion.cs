// Stand-in for the maker's PRIRONOR.CertificatePrintouts library: only the members the SDS client calls.
using System;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    /// A version of at least two numeric parts, e.g. "1.2".
    /// </summary>
    public struct SignificantVersion
    {
        private readonly Version _version;

        private SignificantVersion(Version version)
        {
            _version = version;
        }

        /// <summary>
        /// Parses text such as "1.2" or "2.0.1"; false when it is not a version.
        /// </summary>
        public static bool TryParse(string text, out SignificantVersion version)
        {
            bool parsed = Version.TryParse(text, out var value);
            version = new SignificantVersion(value);
            return parsed;
        }

        /// <summary>
        /// The parsed text, e.g. "1.2".
        /// </summary>
        public override string ToString() => _version?.ToString() ?? string.Empty;
    }
}
