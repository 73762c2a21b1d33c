// Stand-in for the steel host's CAD access API: opening a model object by its id or its handle.
using Autodesk.AdvanceSteel.CADLink.Database;

namespace Autodesk.AdvanceSteel.CADAccess
{
    public static class CADObject
    {
        public static FilerObject GetFilerObject(ObjectId id) => id == null ? null : FilerObject.GetFilerObject(id);

        /// <summary>The object with the hexadecimal handle; null when the handle is not valid or names no object.</summary>
        public static FilerObject GetFilerObjectByHandle(string handle) =>
            long.TryParse(handle, System.Globalization.NumberStyles.HexNumber, null, out long id) ? FilerObject.Find(id) : null;
    }
}
