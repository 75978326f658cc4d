/*
 * Log levels as an enum, none being 0 and trace 5.
 */
namespace DigitalOpus.MB.Core
{
    public enum MB2_LogLevel
    {
        none,
        error,
        warn,
        info,
        debug,
        trace
    }
}
