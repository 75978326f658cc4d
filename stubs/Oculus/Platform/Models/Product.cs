// Stand-in for the Oculus Platform SDK's Models.Product (outside package): the stand-in store has no catalogue, so the name is the SKU and nothing is priced.
namespace Oculus.Platform.Models
{
    public class Product
    {
        public readonly string Sku;
        public readonly string Name;
        public readonly string FormattedPrice;

        public Product(string sku)
        {
            Sku = sku;
            Name = sku;
            FormattedPrice = "0.00";
        }
    }
}
