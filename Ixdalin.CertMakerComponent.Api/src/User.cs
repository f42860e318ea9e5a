/*
 * A panel user, identified by name and index, with a remote-access flag. The PanelUser conversion
 * fills UserName from the driver's Name.
 */
namespace Ixdalin.CertMakerComponent.Api
{
    public class User
    {
        public string UserName { get; set; }

        public int UserIndex { get; set; }

        public bool RemoteAccessEnabled { get; set; }

        public override string ToString()
        {
            return string.Format("UserName: {0}, UserIndex: {1}, RemoteAccessEnabled: {2}", UserName, UserIndex, RemoteAccessEnabled);
        }
    }
}
