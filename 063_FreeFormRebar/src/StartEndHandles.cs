/*
 * Names 0 as the start handle and 1 as the end handle.
 */
namespace FreeFormRebar
{
    internal static class StartEndHandles
    {
        public const int StartHandle = 0;
        public const int EndHandle = 1;
    }
}
