using Autodesk.FCC.Abstractions;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions
{
    /// <summary>
    /// Represents a linked model instance within a document.
    /// </summary>
    internal interface ILinkInstance : IElement
    {
        /// <summary>
        /// Transform that places the linked model in the host document.
        /// </summary>
        ITransform GetTransform();

        /// <summary>
        /// The linked model's own document.
        /// </summary>
        IDocument GetLinkDocument();
    }
}
