using System;
using System.Runtime.Serialization;

namespace PRIRONOR.SDS.Client.Exceptions
{
  /// <summary>
  /// Thrown if a document file for provided <see cref="DocumentId"/> and <see cref="Role"/> not found.
  /// </summary>
  [Serializable]
  public class DocumentFileNotFoundException : SdsException
  {
    /// <summary>
    /// The id of the document in which the file was looked for.
    /// </summary>
    public string DocumentId { get; set; }
    /// <summary>
    /// The file role that had no file in that document.
    /// </summary>
    public string Role { get; set; }

    public DocumentFileNotFoundException()
    {
    }

    public DocumentFileNotFoundException(string message)
      : base(message)
    {
    }

    public DocumentFileNotFoundException(string message, Exception inner)
      : base(message, inner)
    {
    }

    protected DocumentFileNotFoundException(
      SerializationInfo info,
      StreamingContext context)
      : base(info, context)
    {
    }
  }
}
