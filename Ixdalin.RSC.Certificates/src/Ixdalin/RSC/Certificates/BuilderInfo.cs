namespace Ixdalin.RSC.Certificates
{
    /// <summary>
    /// Who made a certificate, where and when.
    /// </summary>
    public class BuilderInfo
    {
        public string BuilderVersion { get; set; }
        public string CreatedAt { get; set; }
        public string HostingSystem { get; set; }
        public string MachineCreatedOn { get; set; }
        public string WindowsLogin { get; set; }
    }
}
