/*
 * Names the document fields a query may filter on; DocumentId is pinned to 0 and the rest count up
 * in order, so inserting a member shifts every later numeric value.
 */
using System;

namespace PRIRONOR.SDS.Client.Query
{
    /// <summary>
    /// Collection of attributes that can be used during query.
    /// </summary>
    public enum DocumentQueryAttribute
    {
        DocumentId = 0,
        ParentId,
        ParentRev,
        CustomerId,
        ServiceProviderId,
        Language,
        Canceled,
        TechnicianId,
        ConfigVersion,
        ServiceTool,
        ReportDate,
        Created,
        Type,
        ModelVersion,
        PrintoutVersion,
        PrintoutName,
        CustomerName,
        DeviceManufacturer,
        DeviceSerialNo,
        DeviceModel,
        Tags
    }
}
