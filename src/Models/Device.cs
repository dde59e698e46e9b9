namespace PRIRONOR.SDS.Client.Models
{
    /// <summary>
    /// A device a document is about.
    /// </summary>
    public class Device
    {
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string SerialNumber { get; set; }
    }
}
