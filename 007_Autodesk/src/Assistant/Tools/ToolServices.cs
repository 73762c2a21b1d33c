/*
 * Holds one static, settable ApiContextAccessor shared across the process.
 */
using UserInterfaceUtility.Framework;

namespace Autodesk.Assistant.Tools
{
    static class ToolServices
    {
        internal static ApiContextAccessor ApiContextAccessor { get; set; }
    }
}
