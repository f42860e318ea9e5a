/*
 * Lists a panel's users who are eligible for the remote security application, as PanelUser
 * records.
 */
using System.Collections.Generic;
using CalveDor.DriverInterfaces.Model;

namespace CalveDor.DriverInterfaces.Interfaces
{
    public interface IPanelUsersInfo
    {
        List<PanelUser> GetPanelUsersEligibleForRemoteSecurityApplication(object panelId);
    }
}
