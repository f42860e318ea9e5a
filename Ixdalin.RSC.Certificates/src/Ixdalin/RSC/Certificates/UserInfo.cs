namespace Ixdalin.RSC.Certificates
{
    /// <summary>
    /// A panel user the certificate authorizes.
    /// </summary>
    public class UserInfo
    {
        public string UserName { get; set; }
        public int UserIndex { get; set; }
        public bool RemoteAccessEnabled { get; set; }
    }
}
