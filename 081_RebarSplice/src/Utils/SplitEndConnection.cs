/*
 * Which ends of two bars meet, start or end, or InvalidConnection.
 */
namespace RebarSplice.Utils
{
    internal enum SplitEndConnection
    {
        InvalidConnection,
        StartStart,
        StartEnd,
        EndStart,
        EndEnd
    }
}
