using System;
using System.Runtime.Serialization;

namespace PRIRONOR.SDS.Client.Exceptions
{
  /// <summary>
  /// Thrown if a document already exists for provided <see cref="DocumentId"/> and <see cref="Revision"/>.
  /// </summary>
  [Serializable]
  public class DocumentAlreadyExistsException : SdsException
  {
    /// <summary>
    /// The id of the document that already exists, as reported by the server.
    /// </summary>
    public string DocumentId { get; set; }

    /// <summary>
    /// Null when the server did not report a revision.
    /// </summary>
    public uint? Revision { get; set; }

    public DocumentAlreadyExistsException()
    {
    }

    public DocumentAlreadyExistsException(string message)
      : base(message)
    {
    }

    public DocumentAlreadyExistsException(string message, Exception inner)
      : base(message, inner)
    {
    }

    protected DocumentAlreadyExistsException(
      SerializationInfo info,
      StreamingContext context)
      : base(info, context)
    {
    }
  }
}
