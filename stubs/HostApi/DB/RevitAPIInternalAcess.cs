// Stand-in for the CAD host's data-model API: RevitAPIInternalAcess, the host's internal accessors (the stand-in's assets have no property blobs).
using System;

namespace Autodesk.Revit.DB
{
    public static class RevitAPIInternalAcess
    {
        /// <summary>A copy of the asset's property blob in unmanaged memory (free with FreeHGlobal), or zero.</summary>
        public static IntPtr GetPropertyBlobBuffer(Visual.Asset asset, ref int byteSize)
        {
            byteSize = 0;
            return IntPtr.Zero;
        }
    }
}
