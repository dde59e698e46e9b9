using System;
using System.Net;
using System.Runtime.Serialization;

namespace PRIRONOR.SDS.Client.Exceptions
{
  /// <summary>
  /// API answered with a status code that the call does not expect.
  /// </summary>
  [Serializable]
  public class UnexpectedResponseException : SdsException
  {
    /// <summary>
    /// The status code that was received.
    /// </summary>
    public HttpStatusCode ReceivedCode { get; set; }

    public UnexpectedResponseException()
    {
    }

    public UnexpectedResponseException(string message)
      : base(message)
    {
    }

    public UnexpectedResponseException(string message, Exception inner)
      : base(message, inner)
    {
    }

    protected UnexpectedResponseException(
      SerializationInfo info,
      StreamingContext context)
      : base(info, context)
    {
    }
  }
}
