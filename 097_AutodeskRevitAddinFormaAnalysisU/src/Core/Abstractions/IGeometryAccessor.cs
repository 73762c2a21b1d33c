/*
 * Returns the triangulated meshes of an element, with a flag marking steel elements.
 */
using Autodesk.FCC.Abstractions;
using System.Collections.Generic;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions
{
    internal interface IGeometryAccessor
    {
        IList<IMesh> GetMeshes(IElement element, bool isSteelElement);
    }
}
