// Stand-in for the steel host's command runner: runs a command line through the host's registered command handler.
namespace Autodesk.AdvanceSteel.Application
{
    public static class CastorCommand
    {
        /// <summary>The host's handler of command lines (the host stand-in sets it); none means the command is not known.</summary>
        public static System.Func<string, bool> Handler { get; set; }

        public static bool RunCommand(string commandLine) => Handler != null && Handler(commandLine);
    }
}
