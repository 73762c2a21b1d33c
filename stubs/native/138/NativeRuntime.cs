// Stand-in for the CAD host's native core compiled into part 138: the C++ runtime's start-up types its module glue names.
using System;

/// <summary>
/// Start-up enums, module-load exceptions (one keeping a nested exception), and a parameter whose
/// text names a null argument.
/// </summary>
internal enum __scrt_native_startup_state
{
    uninitialized,
    initializing,
    initialized
}

internal enum Progress
{
    NotStarted,
    Started,
    Finished
}

internal class ThisModule
{
}

internal class ModuleLoadException : Exception
{
    internal ModuleLoadException(string message) : base(message)
    {
    }

    internal ModuleLoadException(string message, Exception innerException) : base(message, innerException)
    {
    }
}

internal class ModuleLoadExceptionHandlerException : ModuleLoadException
{
    internal ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
    {
        NestedException = nestedException;
    }

    internal Exception NestedException { get; }
}

internal enum ManagedToNativeOption
{
    Default,
    NoThrowNoNullChecking
}

internal class ManagedToNativeParameter
{
    internal ManagedToNativeOption Option { get; set; }

    internal string ArgName { get; set; }

    public override string ToString() => $"The input argument \"{ArgName}\" is null.";
}
