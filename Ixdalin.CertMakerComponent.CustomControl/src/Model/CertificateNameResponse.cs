/*
 * Holds three name parts and joins them with underscores in FullName; null parts become empty, so
 * prefix A, account B and suffix C give "A_B_C".
 */
namespace Ixdalin.CertMakerComponent.CustomControl.Model
{
    public class CertificateNameResponse
    {
        public string Prefix { get; set; }
        public string Suffix { get; set; }
        public string AccountName { get; set; }
        public string FullName
        {
            get
            {
                return string.Format("{0}_{1}_{2}", Prefix, AccountName, Suffix);
            }
        }
    }
}
