namespace PRIRONOR.SDS.Client.Query
{
    /// <summary>
    /// Collection of attributes that can be sorted by during query.
    /// </summary>
    public enum DocumentSortAttribute
    {
        /// <summary>
        /// Only DocumentId is fixed at 0. The rest are numbered by position, so new members belong
        /// at the end to keep existing values.
        /// </summary>
        DocumentId = 0,
        Language,
        ConfigVersion,
        ReportDate,
        Created,
        Type,
        CustomerName,
        ServiceTool,
        ServiceProviderId,
        TechnicianId,
        Canceled,
        PrimaryDeviceModel,
        PrimaryDeviceSerialNo
    }
}
