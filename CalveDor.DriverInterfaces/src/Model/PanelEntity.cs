/*
 * Names one panel entity by its type, its numeric id and its name.
 */
using CalveDor.DriverInterfaces.Enumerations;

namespace CalveDor.DriverInterfaces.Model
{
    public class PanelEntity
    {
        public EntityTypes EntityType { get; set; }
        public int EntityId { get; set; }
        public string EntityName { get; set; }
    }
}
