using Autodesk.Revit.DB;

namespace InventorToRFA.Utils
{
    /// <summary>
    /// Brings the part's geometry (a CAD file) into the family.
    /// </summary>
    internal interface IDerivedSubstituteGeometriesCreator
    {
        bool Create(string cadFileName, Document document, Transform transform, bool isRFA);
    }
}
