using System;
using System.Runtime.Serialization;

namespace PRIRONOR.SDS.Client.Exceptions
{
  /// <summary>
  /// API refused the request with a problem body (RFC 7807); the message is its detail.
  /// </summary>
  [Serializable]
  public class ProblemException : SdsException
  {
    /// <summary>
    /// Short summary of the problem.
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// URI reference that identifies the problem type.
    /// </summary>
    public string ProblemType { get; set; }

    /// <summary>
    /// HTTP status code the server gave in the body.
    /// </summary>
    public int? Status { get; set; }

    public ProblemException()
    {
    }

    public ProblemException(string message)
      : base(message)
    {
    }

    public ProblemException(string message, Exception inner)
      : base(message, inner)
    {
    }

    protected ProblemException(
      SerializationInfo info,
      StreamingContext context)
      : base(info, context)
    {
    }
  }
}
