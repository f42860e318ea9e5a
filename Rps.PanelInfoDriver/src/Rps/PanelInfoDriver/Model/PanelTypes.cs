/*
 * Holds one panel type row: id, product id, name and description.
 */
namespace Rps.PanelInfoDriver.Model
{
	public class PanelTypes
	{
		public virtual int PanelTypeId { get; private set; }

		public virtual int ProductId { get; set; }

		public virtual string Name { get; set; }

		public virtual string Description { get; set; }
	}
}
