/*
 * Exception for a response that arrived but could not be used. ClientExceptionBuilder creates it
 * when an expected JSON body is missing, as when accepting a TAC session, and it adds nothing
 * beyond the standard constructors.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.SDS.Client.Exceptions
{
  /// <summary>
  /// API response has some error.
  /// </summary>
  [Serializable]
  public class InvalidResponseException : SdsException
  {
    public InvalidResponseException()
    {
    }

    public InvalidResponseException(string message)
      : base(message)
    {
    }

    public InvalidResponseException(string message, Exception inner)
      : base(message, inner)
    {
    }

    protected InvalidResponseException(
      SerializationInfo info,
      StreamingContext context)
      : base(info, context)
    {
    }
  }
}
