/*
 * Gets PanelSummary records, either a list for remote security control or one panel by its id.
 */
using System.Collections.Generic;
using CalveDor.DriverInterfaces.Model;

namespace CalveDor.DriverInterfaces.Interfaces
{
    public interface IPanelSummaries
    {
        List<PanelSummary> GetPanelSummariesForRemoteSecurityControl();
        PanelSummary GetPanelSummary(object panelId);
    }
}
