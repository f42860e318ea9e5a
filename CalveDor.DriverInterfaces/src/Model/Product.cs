/*
 * A supported product: its id, its name, and its Wyless and cloud support flags.
 */
namespace CalveDor.DriverInterfaces.Model
{
    public class Product
    {
        public int ProductId { get; set; }
        public string Name { get; set; }
        public bool SupportsWyless { get; set; }
        public bool SupportsCloud { get; set; }
    }
}
