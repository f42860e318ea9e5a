namespace Rps.PanelInfoDriver.RpsModel
{
    /// <summary>
    /// A numbered text of a panel configuration image: an area, door, output or point.
    /// </summary>
    public class RpsEntity
    {
        public int EntityId { get; set; }
        public string EntityName { get; set; }
    }
}
