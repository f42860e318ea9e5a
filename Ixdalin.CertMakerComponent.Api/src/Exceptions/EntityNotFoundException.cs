/*
 * Exception that records in EntityType the Type of the entity that wasn't found. The serialization
 * constructor doesn't restore EntityType, so it is null after deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Ixdalin.CertMakerComponent.Api.Exceptions
{
    public class EntityNotFoundException : Exception
    {
        public Type EntityType { get; set; }

        /// <summary>
        /// Leaves EntityType null.
        /// </summary>
        public EntityNotFoundException()
        {
        }

        public EntityNotFoundException(string message, Type entityType) : base(message)
        {
            EntityType = entityType;
        }

        public EntityNotFoundException(string message, Type entityType, Exception innerException) : base(message, innerException)
        {
            EntityType = entityType;
        }

        public EntityNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
