// Stand-in for the IFC exporter library: IFCAnyHandleUtil, creating instances and reading and writing their attributes.
using Autodesk.Revit.DB.IFC;
using Revit.IFC.Common.Enums;

namespace Revit.IFC.Common.Utility
{
    public static class IFCAnyHandleUtil
    {
        public static IFCAnyHandle CreateInstance(IFCFile file, IFCEntityType type) => file.CreateInstance(type.ToString());

        public static bool IsNullOrHasNoValue(IFCAnyHandle handle) => handle == null || !handle.HasValue;

        /// <summary>Sets a text, number, enumeration text, handle or list of them; null unsets the attribute.</summary>
        public static void SetAttribute(IFCAnyHandle handle, string name, object value) => handle.SetAttribute(name, value);

        public static string GetStringAttribute(IFCAnyHandle handle, string name) => handle?.GetAttribute(name) as string;
    }
}
