/*
 * Declares a contract for saving certificate bytes under a given name.
 */
namespace Ixdalin.CertMakerComponent.CustomControl.Model
{
    public interface ICertificatePersister
    {
        void SaveCertificate(byte[] certBytes, string name);
    }
}
