/*
 * Pairs a command attribute with the argument strings queued for it.
 */
namespace CUDLR
{
    internal struct QueuedCommand
    {
        public CommandAttribute command;
        public string[] args;
    }
}
