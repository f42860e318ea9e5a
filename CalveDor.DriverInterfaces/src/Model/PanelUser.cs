/*
 * One panel user, given by index and name, with its remote access flag.
 */
namespace CalveDor.DriverInterfaces.Model
{
    public class PanelUser
    {
        public int UserIndex { get; set; }
        public string Name { get; set; }
        public bool RemoteAccessEnabled { get; set; }
    }
}
