// Stand-in for the Oculus Platform SDK's Models.ProductList (outside package).
using System.Collections.Generic;

namespace Oculus.Platform.Models
{
    public class ProductList : List<Product>
    {
    }
}
