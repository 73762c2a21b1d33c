using System.Collections.Generic;
using Autodesk.FCC.Abstractions;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions
{
    /// <summary>
    /// Finds the elements that form a building's outer boundary in a document.
    /// </summary>
    internal interface IBuildingEnvelopeAnalyzer
    {
        /// <summary>
        /// Returns the elements of <paramref name="document"/> that bound the building.
        /// </summary>
        IList<IElementId> GetBoundingElements(IDocument document);
    }
}
