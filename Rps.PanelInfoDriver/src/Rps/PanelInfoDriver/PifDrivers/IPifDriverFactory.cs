/*
 * Chooses an IPifDriver from a product id and a structure version.
 */
using Rps.PanelInfoDriver.Interfaces;

namespace Rps.PanelInfoDriver.PifDrivers
{
    public interface IPifDriverFactory
    {
        IPifDriver Resolve(int productId, byte pifStructureVersion);
    }
}
