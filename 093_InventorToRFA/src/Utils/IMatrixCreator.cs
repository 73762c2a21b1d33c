/*
 * Converts a Matrix into the host's Transform and returns it.
 */
using Autodesk.Revit.DB;

namespace InventorToRFA.Utils
{
    internal interface IMatrixCreator
    {
        Transform Create(Matrix matrix);
    }
}
