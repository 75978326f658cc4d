// Stand-in for the Oculus Platform SDK's Models.Purchase (outside package): never made, since the stand-in store answers every checkout unpaid.
namespace Oculus.Platform.Models
{
    public class Purchase
    {
    }
}
