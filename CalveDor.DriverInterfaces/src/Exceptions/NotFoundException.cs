/*
 * Signals that a requested item was not found; each constructor just passes its message, inner
 * exception or serialization data to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace CalveDor.DriverInterfaces.Exceptions
{
    public class NotFoundException : Exception
    {
        public NotFoundException()
        {
        }

        public NotFoundException(string message)
            : base(message)
        {
        }

        public NotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets the exception be rebuilt from serialized data, as Exception's own constructor does.
        /// </summary>
        public NotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
