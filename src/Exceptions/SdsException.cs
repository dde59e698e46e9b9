/*
 * Abstract base for the client's exceptions: its protected constructors pass the message, inner
 * exception or serialization data straight to Exception, so catching it catches each derived
 * exception shown here.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.SDS.Client.Exceptions
{
    /// <summary>
    /// Base for any SDS Client related exceptions.
    /// </summary>
    [Serializable]
    public abstract class SdsException : Exception
    {
        #region .ctors

        protected SdsException()
        {
        }

        protected SdsException(string message) : base(message)
        {
        }

        protected SdsException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// The deserialization constructors of the derived serializable exceptions chain to this
        /// one.
        /// </summary>
        protected SdsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
