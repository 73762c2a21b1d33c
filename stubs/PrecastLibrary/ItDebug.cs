// Stand-in for the precast library: ItDebug, debug checks (a failed check is written to the debug trace).
namespace Jalranix.RPCA
{
    public static class ItDebug
    {
        public static void assert(bool condition, string message) => System.Diagnostics.Debug.Assert(condition, message);
    }
}
