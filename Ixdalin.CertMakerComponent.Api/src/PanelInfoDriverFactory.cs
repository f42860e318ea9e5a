/*
 * Builds the panel info driver for the chosen panel system. Each driver gets its own repository,
 * created from the given connection string.
 */
using Ixdalin.CertMakerComponent.Api.Enumerations;
using CalveDor.DriverInterfaces.Interfaces;
using AlinkPanelInfoDriver;
using System;
using Rps.PanelInfoDriver;

namespace Ixdalin.CertMakerComponent.Api
{
    public class PanelInfoDriverFactory : IPanelInfoDriverFactory
    {
        #region Public Functions

        public IPanelInfoDriver Make(PanelSystems panelSystem, string connectionString)
        {
            switch (panelSystem)
            {
                case PanelSystems.RPS:
                    return new Rps.PanelInfoDriver.PanelInfoDriver(new RpsRepository(connectionString));

                case PanelSystems.ALink:
                    return new AlinkPanelInfoDriver.PanelInfoDriver(new AlinkRepository(connectionString));

                // Any value other than the two named members, for example an int cast to
                // PanelSystems, throws InvalidOperationException.
                default:
                    throw new InvalidOperationException("Panel system not supported");
            }
        }

        #endregion
    }
}
