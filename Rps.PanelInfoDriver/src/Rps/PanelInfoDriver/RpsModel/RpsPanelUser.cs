using System.Collections.Generic;

namespace Rps.PanelInfoDriver.RpsModel
{
    /// <summary>
    /// One user record of a panel configuration image.
    /// </summary>
    public class RpsPanelUser
    {
        public int UserIndex { get; set; }
        public string Passcode { get; set; }
        public List<byte> Authorities { get; set; }
        public bool RemoteAccessEnabled { get; set; }
    }
}
