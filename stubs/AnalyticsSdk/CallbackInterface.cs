// Stand-in for the desktop analytics SDK: CallbackInterface, an add-in's handler of the messages its web panel sends.
namespace Autodesk.ADPDesktopSDK
{
    public abstract class CallbackInterface
    {
        /// <summary>Answers one panel message; returns 0 on success, else an error code.</summary>
        public abstract int HandleMessageFromUI(string panelId, string message, JsonValue args, out JsonValue outResult);
    }
}
