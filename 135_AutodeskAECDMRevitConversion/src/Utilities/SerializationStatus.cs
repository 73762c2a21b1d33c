/*
 * Lists four serialization states: pending, invalid, initialized and dispatched.
 */
namespace Autodesk.AECDM.RevitConversion.Utilities
{
    public enum SerializationStatus
    {
        Pending,
        Invalid,
        Initialized,
        Dispatched
    }
}
