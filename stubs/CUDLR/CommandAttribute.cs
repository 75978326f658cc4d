// Stand-in for CUDLR's CommandAttribute (outside package): only the type is used (by src/CUDLR/QueuedCommand.cs).
namespace CUDLR
{
    public class CommandAttribute : System.Attribute
    {
    }
}
