using System;
using System.Runtime.Serialization;

namespace PRIRONOR.SDS.Client.Exceptions
{
    /// <summary>
    /// Signals, that TAC session, and the TAC it represents, have ended.
    /// </summary>
    [Serializable]
    public class TacSessionEndedException : SdsException
    {
        /// <summary>
        /// If available, here we provide the TAC token, belonging to the TAC session.
        /// </summary>
        public string TacToken { get; set; }



        #region .ctors

        /// <summary>
        /// TacToken is never filled by a constructor. It is set through the property, so it may be
        /// null.
        /// </summary>
        public TacSessionEndedException()
        {
        }

        public TacSessionEndedException(string message) : base(message)
        {
        }

        public TacSessionEndedException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor that goes with the [Serializable] attribute. It chains to
        /// SdsException.
        /// </summary>
        protected TacSessionEndedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
