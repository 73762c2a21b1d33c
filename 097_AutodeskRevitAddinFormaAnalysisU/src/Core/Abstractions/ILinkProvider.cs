/*
 * Lists a document's linked model instances, optionally limited to scenario links.
 */
using Autodesk.FCC.Abstractions;
using System.Collections.Generic;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions
{
    internal interface ILinkProvider
    {
        IList<ILinkInstance> GetLinks(IDocument document, bool onlyScenarioLinks);
    }
}
