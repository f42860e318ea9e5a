/*
 * Kinds of panel entity that IPanelEntities lookups filter on and return.
 */
namespace CalveDor.DriverInterfaces.Enumerations
{
    public enum EntityTypes
    {
        ValidArea,
        ValidDoor,
        ValidOutput
    }
}
