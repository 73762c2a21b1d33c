// Stand-in for the C runtime's managed start-up glue compiled into part 013: module load errors, the unload list and the start-up markers.
using System;

namespace CrtImplementationDetails
{
    /// <summary>Marker type whose module is this assembly's module.</summary>
    internal class ThisModule { }

    /// <summary>The module start-up record; its first 8 bytes hold the phase message handle.</summary>
    internal struct LanguageSupport { private long storage; }

    internal enum Progress
    {
        NotStarted,
        Started,
        Finished
    }

    internal class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message) { }

        public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }

        public Exception NestedException { get; }
    }

    /// <summary>Runs the module's unload handlers when the process exits.</summary>
    internal class ModuleUninitializer
    {
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        internal void AddHandler(EventHandler handler) => AppDomain.CurrentDomain.ProcessExit += handler;
    }
}
