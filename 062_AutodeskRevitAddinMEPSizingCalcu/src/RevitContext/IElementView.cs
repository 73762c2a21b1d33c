using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext;

/// <summary>
/// A view over document data that the context tells about modified elements.
/// </summary>
public interface IElementView
{
    void OnDocumentChanged(ICollection<ElementId> modifiedIds);
}
