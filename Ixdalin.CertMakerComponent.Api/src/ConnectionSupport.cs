using System.Collections.Generic;
using Ixdalin.CertMakerComponent.Api.Enumerations;

namespace Ixdalin.CertMakerComponent.Api
{
    /// <summary>
    /// Whether one connection kind can be used, and which data is missing if not.
    /// </summary>
    public class ConnectionSupport
    {
        public ConnectionSupport()
        {
            // Starts empty so codes can be added without a null check.
            MissingInformation = new List<ErrorCodes>();
        }

        /// <summary>
        /// Gets or sets a value indicating whether this panel explicity supports this connection (checked via panel revision, etc...)
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is supported by panel]; otherwise, <c>false</c>.
        /// </value>
        public bool IsSupportedByPanel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [has required infomation].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [has required infomation]; otherwise, <c>false</c>.
        /// </value>
        public bool HasRequiredInfomation { get; set; }

        /// <summary>
        /// Each code names one missing item or reason; an empty list goes with complete
        /// information.
        /// </summary>
        public List<ErrorCodes> MissingInformation { get; set; }
    }
}
