// Stand-in for the Oculus Platform SDK's Models.Error (outside package).
namespace Oculus.Platform.Models
{
    public class Error
    {
    }
}
