using System.Text.RegularExpressions;

namespace PRIRONOR.SDS.Client.Imp
{
    /// <summary>
    /// Rules of the SDS API.
    /// </summary>
    internal static class SdsApiConstants
    {
        /// <summary>
        /// File role names the API takes: letters and digits, with parts joined by underscores,
        /// e.g. "report", "adata_revHist" or "customer_certificatedata".
        /// </summary>
        public static readonly Regex RoleRegex = new Regex("^[A-Za-z0-9]+(_[A-Za-z0-9]+)*$");
    }
}
