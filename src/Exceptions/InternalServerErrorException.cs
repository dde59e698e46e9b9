/*
 * Exception type with no extra data, separating server-side failures from other SdsException
 * kinds. ClientExceptionBuilder creates it with the fixed InternalServerError resource message.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.SDS.Client.Exceptions
{
  /// <summary>
  /// API internal server error.
  /// </summary>
  [Serializable]
  public class InternalServerErrorException : SdsException
  {
    public InternalServerErrorException()
    {
    }

    public InternalServerErrorException(string message)
      : base(message)
    {
    }

    public InternalServerErrorException(string message, Exception inner)
      : base(message, inner)
    {
    }

    protected InternalServerErrorException(
      SerializationInfo info,
      StreamingContext context)
      : base(info, context)
    {
    }
  }
}
