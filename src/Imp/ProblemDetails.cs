namespace PRIRONOR.SDS.Client.Imp
{
    /// <summary>
    /// Problem body of an error response (RFC 7807).
    /// </summary>
    internal class ProblemDetails
    {
        /// <summary>URI reference that identifies the problem type.</summary>
        public string Type { get; set; }

        /// <summary>Short summary of the problem.</summary>
        public string Title { get; set; }

        /// <summary>HTTP status code.</summary>
        public int? Status { get; set; }

        /// <summary>Explanation of this occurrence of the problem.</summary>
        public string Detail { get; set; }
    }
}
