/*
 * Carries a certificate build's parameters, panel name and error state to the summary page.
 */
using Ixdalin.CertMakerComponent.Api;

namespace Ixdalin.CertMakerComponent.CustomControl.Model
{
    public class CertificateSummaryInfo
    {
        public CertificateParameters CertificateParameters { get; set; }
        public string PanelAccountName { get; set; }
        public bool IsBuildError { get; set; }
        public string BuildErrorsMessage { get; set; }
    }
}
