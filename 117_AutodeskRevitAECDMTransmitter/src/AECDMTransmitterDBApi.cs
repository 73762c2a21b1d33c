/*
 * Publicly exposes AECDMDebugModes' keep-local-payload check through a static method.
 */
namespace Autodesk.Revit.AECDMTransmitter
{
    public static class AECDMTransmitterDBApi
    {
        public static bool IsKeepAECDMTransmitterLocalPayloadEnabled()
        {
            return AECDMDebugModes.IsKeepAECDMTransmitterLocalPayloadEnabled();
        }
    }
}
