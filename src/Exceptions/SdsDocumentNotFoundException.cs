using System;
using System.Runtime.Serialization;

namespace PRIRONOR.SDS.Client.Exceptions
{
    /// <summary>
    /// Signals, that the document we are looking for was not found.
    /// </summary>
    [Serializable]
    public class SdsDocumentNotFoundException : SdsException
    {
        /// <summary>
        /// If available, here we provide the requested document id.
        /// </summary>
        public string ServiceDocumentId { get; set; }



        #region .ctors

        /// <summary>
        /// None of the constructors set ServiceDocumentId. The thrower assigns it through the
        /// property, so it stays null when the id is not known.
        /// </summary>
        public SdsDocumentNotFoundException()
        {
        }

        public SdsDocumentNotFoundException(string message) : base(message)
        {
        }

        public SdsDocumentNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor that goes with the [Serializable] attribute. It restores
        /// only what the base Exception stores.
        /// </summary>
        protected SdsDocumentNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
