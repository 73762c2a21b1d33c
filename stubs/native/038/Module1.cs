// Stand-in for the steel host's native core compiled into part 038: the module's native start-up hook.
internal static class Module1
{
    /// <summary>Readies the native detailing reporter; the managed side needs nothing more here.</summary>
    internal static void cm()
    {
    }
}
