/*
 * String constants naming connection failure kinds, as returned by
 * WebErrorStatusMapper.ToConnectionErrorType.
 */
namespace Autodesk.FCC.Abstractions
{
    public static class ConnectionErrorType
    {
        public const string UserOffline = "UserOffline";
        public const string ServiceDown = "ServiceDown";
        public const string UnknownError = "UnknownError";
    }
}
