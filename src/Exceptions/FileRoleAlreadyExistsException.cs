/*
 * Exception for a document that already has a file in a given role. DocumentId and FileRole are
 * plain settable properties that ClientExceptionBuilder fills after construction. The
 * serialization constructor does not read them back.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.SDS.Client.Exceptions
{
  /// <summary>
  /// Thrown if file with provided <see cref="DocumentId"/> and <see cref="FileRole"/> already exists.
  /// </summary>
  [Serializable]
  public class FileRoleAlreadyExistsException : SdsException
  {
    public string DocumentId { get; set; }
    public string FileRole { get; set; }

    public FileRoleAlreadyExistsException()
    {
    }

    public FileRoleAlreadyExistsException(string message)
      : base(message)
    {
    }

    public FileRoleAlreadyExistsException(string message, Exception inner)
      : base(message, inner)
    {
    }

    protected FileRoleAlreadyExistsException(
      SerializationInfo info,
      StreamingContext context)
      : base(info, context)
    {
    }
  }
}
