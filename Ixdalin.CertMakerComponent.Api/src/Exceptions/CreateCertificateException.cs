/*
 * Exception for failed certificate creation. The protected constructor lets this serializable type
 * be rebuilt from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Ixdalin.CertMakerComponent.Api.Exceptions
{
    [Serializable]
    public class CreateCertificateException : Exception
    {
        public CreateCertificateException()
        {
        }

        public CreateCertificateException(string message) : base(message)
        {
        }

        public CreateCertificateException(string message, Exception inner) : base(message, inner)
        {
        }

        protected CreateCertificateException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
