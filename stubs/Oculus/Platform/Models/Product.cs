// Stand-in for the Oculus Platform SDK's Models.Product (outside package): the stand-in store has no catalogue, only SKUs.
namespace Oculus.Platform.Models
{
    public class Product
    {
        public readonly string Sku;

        public Product(string sku)
        {
            Sku = sku;
        }
    }
}
