using System.IO;

namespace PRIRONOR.SDS.Client.Models
{
    /// <summary>
    /// The content of a document file together with what the server says about it.
    /// </summary>
    public class DocumentFileContent
    {
        public DocumentFileContent(Stream content, string mimeType, string fileName, long length)
        {
            Content = content;
            MimeType = mimeType;
            FileName = fileName;
            Length = length;
        }

        /// <summary>Readable content stream, owned by the caller.</summary>
        public Stream Content { get; }

        /// <summary>Media type (aka MIME type), empty when not sent.</summary>
        public string MimeType { get; }

        /// <summary>File name, empty when not sent.</summary>
        public string FileName { get; }

        /// <summary>Length in bytes, -1 when not sent.</summary>
        public long Length { get; }
    }
}
