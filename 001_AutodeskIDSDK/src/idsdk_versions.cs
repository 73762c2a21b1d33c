using System.Runtime.InteropServices;

namespace Autodesk.IDSDK
{
    /// <summary>
    /// Filled in place by idsdk_get_versions: two caller-owned buffers, as in idsdk_user_info.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct idsdk_versions
    {
        public idsdk_string admin_version;
        public idsdk_string local_version;
    }
}
