using System;
using System.Collections.Generic;
using Ixdalin.CertMakerComponent.Api.Validators;
using Ixdalin.Core.Enumerations;

namespace Ixdalin.CertMakerComponent.Api
{
    /// <summary>
    /// Input for one certificate request, checked by CertificateParametersValidator before use.
    /// </summary>
    public class CertificateParameters
    {
        public CertificateParameters()
        {
            // Starts as an empty list so callers can add users without a null check.
            AuthorizedPanelUsers = new List<User>();
        }

        public string CertificateType { get; set; }

        /// <summary>
        /// Nullable, so an unset value can be told apart from any real connection user.
        /// </summary>
        public Mode2ConnectionUsers? Mode2ConnectionUser { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [ethernet connection supported].
        /// Optional - only applicable for modes 1 and 2, but not compressions
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable network connection]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableNetworkConnection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [cellular connection supported].
        /// Optional - only applicable for modes 1 and 2, but not compressions
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable wyless connection]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableWylessConnection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [cloud support supported].
        /// Optional - only applicable for modes 1 and 2, but not compressions
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable cloud connection]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableCloudConnection { get; set; }

        /// <summary>
        /// Gets or sets the authorized panel users.
        /// Optional - only applicable for remote control - mode 2
        /// </summary>
        /// <value>
        /// The authorized panel users.
        /// </value>
        public List<User> AuthorizedPanelUsers { get; set; }

        /// <summary>
        /// Must not be later than ExpirationDate; the validator rejects the request otherwise.
        /// </summary>
        public DateTime EffectiveDate { get; set; }

        /// <summary>
        /// Must be today or later, compared against the local date with the time stripped.
        /// </summary>
        public DateTime ExpirationDate { get; set; }
    }
}
