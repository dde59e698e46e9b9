// Stand-in for the maker's PRIRONOR.MimeTypes library: hands the lookup on to the MimeTypes package.
namespace PRIRONOR.MimeTypes
{
    /// <summary>
    /// Finds the MIME type of a file extension.
    /// </summary>
    public static class FileExtToMimeTypeMapper
    {
        /// <summary>
        /// The MIME type of an extension such as ".pdf", or null when it is unknown.
        /// </summary>
        public static string TryFindMimeTypeByExtension(string extension) =>
            Libraries.MimeTypes.TryGetMimeType(extension, out var mimeType) ? mimeType : null;
    }
}
