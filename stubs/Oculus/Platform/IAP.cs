// Stand-in for the Oculus Platform SDK's IAP (outside package): a billing stand-in; products for the SKUs asked, nothing is ever paid.
using Oculus.Platform.Models;

namespace Oculus.Platform
{
    public static class IAP
    {
        public static Request<ProductList> GetProductsBySKU(string[] skus)
        {
            ProductList list = new ProductList();
            foreach (string sku in skus)
                list.Add(new Product(sku));
            return new Request<ProductList>(new Message<ProductList>(list, null));
        }

        public static Request<Purchase> LaunchCheckoutFlow(string sku)
        {
            return new Request<Purchase>(new Message<Purchase>(null, new Error()));
        }

        public static Request ConsumePurchase(string sku)
        {
            return new Request(new Message(new Error()));
        }
    }
}
