namespace PRIRONOR.SDS.Client
{
    /// <summary>
    /// Some interesting SDS Client constants.
    /// </summary>
    public static class SdsConst
    {
        /// <summary>
        /// These values are wire strings stored with documents. Renaming one stops lookups of files
        /// already stored under the old role.
        /// </summary>
        public static class FileRoles
        {
            /// <summary>
            /// PDF report. Always.
            /// </summary>
            public const string Report = "report";

            /// <summary>
            /// IER v4 XML, original variant. May not exist for some documents (e.g. non-transformable v2/v3).
            /// </summary>
            public const string MainData = "maindata";

            /// <summary>
            /// XML, transformed file. May not exist for some documents.
            /// </summary>
            public const string TransformedXml = "txml";

            /// <summary>
            /// Audit XML (xml); May not exist for some documents.
            /// </summary>
            public const string Audit = "audit";

            /// <summary>
            /// Additional data (see sub-formats)
            /// </summary>
            public static class AdditionalData
            {
                /// <summary>
                /// Prefix shared by additional-data roles. For example RevisionHistory is "adata_"
                /// + "revHist", which gives "adata_revHist".
                /// </summary>
                private const string additionalDataPrefix = "adata_";

                /// <summary>
                /// Revision history XML.
                /// </summary>
                public const string RevisionHistory = additionalDataPrefix + "revHist";
            }

            /// <summary>
            /// Customer specific roles.
            /// </summary>
            public static class Customer
            {
                /// <summary>
                /// Prefix shared by customer roles. For example CertificateData gives
                /// "customer_certificatedata".
                /// </summary>
                private const string prefix = "customer_";

                /// <summary>
                /// CDAT-XML (XML).
                /// </summary>
                public const string CertificateData = prefix + "certificatedata";
            }
        }
        /// <summary>
        /// Tag values are stored on documents and compared as strings. Changing one breaks queries
        /// for existing tags.
        /// </summary>
        public static class Tags
        {
            /// <summary>
            /// Means that a document has been processed by SDW.
            /// </summary>
            public const string ProcessedBySdw = "SDW";

            /// <summary>
            /// Every annex reason tag starts with "A_", so all of them can be matched as a group by
            /// that prefix.
            /// </summary>
            public static class AccAnnexes
            {
                /// <summary>
                /// Manufacterer tolerance reason.
                /// </summary>
                public const string ManufacturerTolerance = "A_MANUFACTURERTOLERANCE";
                /// <summary>
                /// GWP/SC/OIML reason
                /// </summary>
                public const string Gwp = "A_GWP";
                /// <summary>
                /// OIML reason
                /// </summary>
                public const string Oiml = "A_OIML";
                /// <summary>
                /// HB44 reason
                /// </summary>
                public const string Hb44 = "A_HB44";
                /// <summary>
                /// Customer tolerance reason
                /// </summary>
                public const string CustomerTolerance = "A_CUSTOMERTOLERANCE";
                /// <summary>
                /// SCC reason
                /// </summary>
                public const string Scc = "A_SCC";
                /// <summary>
                /// Min. weight reason
                /// </summary>
                public const string MinimumWeight = "A_MW";
                /// <summary>
                /// Moisture reason
                /// </summary>
                public const string Moisture = "A_MOISTURE";
                /// <summary>
                /// DCSR reason
                /// </summary>
                public const string Dcsr = "A_DCSR";
            }
        }
    }
}
