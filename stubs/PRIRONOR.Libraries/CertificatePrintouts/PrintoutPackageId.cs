// Stand-in for the maker's PRIRONOR.CertificatePrintouts library: only the members the SDS client calls.
namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    /// Names one version of a printout package.
    /// </summary>
    public struct PrintoutPackageId
    {
        public PrintoutPackageId(string name, SignificantVersion version)
        {
            Name = name;
            Version = version;
        }

        /// <summary>Package name.</summary>
        public string Name { get; }

        /// <summary>Package version.</summary>
        public SignificantVersion Version { get; }
    }
}
