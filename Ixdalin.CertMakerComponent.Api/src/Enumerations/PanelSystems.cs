/*
 * Chooses which driver and repository pair PanelInfoDriverFactory.Make builds.
 */
namespace Ixdalin.CertMakerComponent.Api.Enumerations
{
    public enum PanelSystems
    {
        RPS,
        ALink
    }
}
