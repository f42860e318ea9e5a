/*
 * Panel families; PanelType's table uses only GV4Step3 through US1A.
 */
namespace ServiceModel.Enumerations
{
    public enum PanelFamily
    {
        GV,
        GV2,
        GV3,
        GV4Step3,
        GV4Step4,
        US1B,
        US1A
    }
}
