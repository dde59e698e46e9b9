// Stand-in for the maker's PRIRONOR.Certificates library: only the members the SDS client calls.
namespace PRIRONOR.Certificates
{
    /// <summary>
    /// Language of a certificate, by its two-letter code.
    /// </summary>
    public enum CertificateLanguage
    {
        En,
        De,
        Fr,
        It,
        Es,
        Nl,
        Pl,
        Pt,
        Cs,
        Ru,
        Zh,
        Ja
    }
}
