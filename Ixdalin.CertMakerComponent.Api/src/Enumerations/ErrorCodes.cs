/*
 * Reasons a connection can't be offered, as collected in ConnectionSupport.MissingInformation.
 * Most of them name one missing network, Wyless or cloud field.
 */
namespace Ixdalin.CertMakerComponent.Api.Enumerations
{
    public enum ErrorCodes
    {
        UnsupportedPanelType,
        NetworkIpMissing,
        NetworkPortMissing,
        NetworkDataLockMissing,
        NetworkConnectionPasscodeMissing,
        WylessIpMissing,
        WylessPortMissing,
        WylessConnectionPasscodeMissing,
        CloudPanelIdentifierMissing,
        CloudTokenMissing,
        CloudConnectionPasscodeMissing,
        RemoteConnectionDisabled
    }
}
