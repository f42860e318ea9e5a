/*
 * Declares a contract that produces a name string for a certificate.
 */
namespace Ixdalin.CertMakerComponent.CustomControl.Model
{
    public interface ICertificateNameGenerator
    {
        string GenerateCertificateName();

    }
}
