namespace CalveDor.DriverInterfaces.Enumerations
{
    public enum EntityTypes
    {
        Area,
        Door,
        Output
    }
}
