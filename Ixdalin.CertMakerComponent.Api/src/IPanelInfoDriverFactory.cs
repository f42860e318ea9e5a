using CalveDor.DriverInterfaces.Interfaces;
using Ixdalin.CertMakerComponent.Api.Enumerations;

namespace Ixdalin.CertMakerComponent.Api
{
    /// <summary>
    /// Abstraction over driver creation so callers do not depend on one database.
    /// </summary>
    public interface IPanelInfoDriverFactory
    {
        #region Public Functions

        /// <summary>
        /// Makes the specified panel system.
        /// </summary>
        /// <param name="panelSystem">The panel system.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <returns></returns>
        IPanelInfoDriver Make(PanelSystems panelSystem, string connectionString);

        #endregion
    }
}
