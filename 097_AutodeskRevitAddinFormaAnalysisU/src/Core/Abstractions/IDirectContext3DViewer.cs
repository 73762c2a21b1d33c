using Autodesk.FCC.Abstractions;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions
{
    internal interface IDirectContext3DViewer
    {
        /// <summary>
        /// Clears all data held for the document.
        /// </summary>
        void ClearData(IDocument document);

        /// <summary>Clears only the buffer with the given ID.</summary>
        void ClearData(IDocument document, int bufferId);
    }
}
