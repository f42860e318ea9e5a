namespace CalveDor.DriverInterfaces.Interfaces
{
    /// <summary>
    /// Everything a panel-data driver offers to the certificate builder.
    /// </summary>
    public interface IPanelInfoDriver : IPanelSummaries, IPanelUsersInfo, IConnectionInfo, IDealerRepository, IDriverInfo, IPanelEntities
    {
    }
}
