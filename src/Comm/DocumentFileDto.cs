namespace PRIRONOR.SDS.Client.Comm
{
    /// <summary>
    /// A file entry of a document as the API returns it.
    /// </summary>
    internal class DocumentFileDto
    {
        public string Role { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public long Size { get; set; }
    }
}
