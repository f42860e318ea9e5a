/*
 * Gets a panel's entities as PanelEntity records, limited to the EntityTypes asked for.
 */
using System.Collections.Generic;
using CalveDor.DriverInterfaces.Enumerations;
using CalveDor.DriverInterfaces.Model;

namespace CalveDor.DriverInterfaces.Interfaces
{
    public interface IPanelEntities
    {
        List<PanelEntity> GetPanelEntities(object panelId, List<EntityTypes> entityTypes);

    }
}
