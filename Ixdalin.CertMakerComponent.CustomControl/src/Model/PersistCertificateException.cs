/*
 * Exception raised when saving a certificate to disk fails. CertificateFilePersister wraps the
 * underlying error as the inner exception, and ProfileWizardViewModel shows that inner message to
 * the user. The class offers the usual exception constructors, including the protected
 * serialization one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Ixdalin.CertMakerComponent.CustomControl.Model
{
    [Serializable]
    public class PersistCertificateException : Exception
    {
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1400:AccessModifierMustBeDeclared", Justification = "Reviewed. Suppression is OK here.")]
        public PersistCertificateException()
        {
        }

        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1400:AccessModifierMustBeDeclared", Justification = "Reviewed. Suppression is OK here.")]
        public PersistCertificateException(string message)
            : base(message)
        {
        }

        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1400:AccessModifierMustBeDeclared", Justification = "Reviewed. Suppression is OK here.")]
        public PersistCertificateException(string message, Exception inner) 
            : base(message, inner)
        {
        }

        /// <summary>
        /// Lets a serialized instance be rebuilt from SerializationInfo, which the Serializable
        /// attribute on this type relies on.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1400:AccessModifierMustBeDeclared", Justification = "Reviewed. Suppression is OK here.")]
        protected PersistCertificateException(
            SerializationInfo info, 
            StreamingContext context)
                : base(info, context)
        {
        }
    }
}
