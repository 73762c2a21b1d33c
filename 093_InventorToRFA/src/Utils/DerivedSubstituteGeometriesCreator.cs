/*
 * Imports a part's CAD file into a Revit family document through a CADFileImporter built from the
 * injected factory, and returns whether it succeeded.
 */
using Autodesk.Revit.DB;

namespace InventorToRFA.Utils
{
    /// <summary>
    /// Imports the part's CAD file into the family, placed by the part's transform.
    /// </summary>
    internal class DerivedSubstituteGeometriesCreator : IDerivedSubstituteGeometriesCreator
    {
        private readonly IRevitObjectFactory _revitObjectFactory;

        public DerivedSubstituteGeometriesCreator(IRevitObjectFactory revitObjectFactory)
        {
            _revitObjectFactory = revitObjectFactory;
        }

        public bool Create(string cadFileName, Document document, Transform transform, bool isRFA)
        {
            // A null or empty file name returns false before any import is tried.
            if (string.IsNullOrEmpty(cadFileName))
                return false;
            // Each call builds a fresh importer that shares the stored factory.
            return new CADFileImporter(_revitObjectFactory).ImportCADFile(cadFileName, document, transform, isRFA);
        }
    }
}
