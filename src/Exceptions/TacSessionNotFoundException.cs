using System;
using System.Runtime.Serialization;

namespace PRIRONOR.SDS.Client.Exceptions
{
    /// <summary>
    /// Signals, that TAC (and hence, associated TAC session) does not exist.
    /// </summary>
    [Serializable]
    public class TacSessionNotFoundException : SdsException
    {
        /// <summary>
        /// Token identifying TAC session that was not found.
        /// </summary>
        public string TacToken { get; set; }



        #region .ctors

        /// <summary>
        /// TacToken is never filled by a constructor. It is set through the property when the token
        /// is known, otherwise it stays null.
        /// </summary>
        public TacSessionNotFoundException()
        {
        }

        public TacSessionNotFoundException(string message) : base(message)
        {
        }

        public TacSessionNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor that goes with the [Serializable] attribute. It chains to
        /// SdsException.
        /// </summary>
        protected TacSessionNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
