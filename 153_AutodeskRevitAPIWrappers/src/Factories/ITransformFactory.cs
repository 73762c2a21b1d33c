/*
 * Supplies an identity transform; the interface has no access modifier, so it is internal to its
 * assembly.
 */
using Autodesk.Revit.API.Wrappers.DB;

namespace Autodesk.Revit.API.Wrappers.Factories
{
    interface ITransformFactory
    {
        ITransform Identity();
    }
}
