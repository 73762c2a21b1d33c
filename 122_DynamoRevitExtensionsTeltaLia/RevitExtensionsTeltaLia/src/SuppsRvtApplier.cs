/*
 * Gives a host element its helpers as an extension call; a null host gets a helper whose geometry
 * list is empty.
 */
using Autodesk.Revit.DB;

namespace RevitExtensionsTeltaLia
{
    public static class SuppsRvtApplier
    {
        public static HostObjectSuppsRvt SuppsRvt(this HostObject hostObject)
        {
            return new HostObjectSuppsRvt(hostObject);
        }
    }
}
