/*
 * Maps a configuration structure version to a new reader for that layout; productId plays no part
 * in the choice and appears only in the error message. Versions outside 2 to 7 throw
 * NotSupportedException.
 */
using System;
using Rps.PanelInfoDriver.Interfaces;

namespace Rps.PanelInfoDriver.PifDrivers
{
    /// <summary>
    /// Gives the reader of configuration structure version N, PifFormatNDriver, for N = 2 to 7.
    /// </summary>
    public class PifDriverFactory : IPifDriverFactory
    {
        public IPifDriver Resolve(int productId, byte pifStructureVersion)
        {
            // A new driver is created on each call, so each lookup gets its own instance.
            switch (pifStructureVersion)
            {
                case 2:
                    return new PifFormat2Driver();
                case 3:
                    return new PifFormat3Driver();
                case 4:
                    return new PifFormat4Driver();
                case 5:
                    return new PifFormat5Driver();
                case 6:
                    return new PifFormat6Driver();
                case 7:
                    return new PifFormat7Driver();
                default:
                    throw new NotSupportedException(string.Format(
                        "Panel configuration structure version {0} of product {1} is not supported", pifStructureVersion, productId));
            }
        }
    }
}
