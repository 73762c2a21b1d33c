// Stand-in for the CAD host's data-model API: SketchEditScope, an edit of an element's sketch committed as one change.
using System;

namespace Autodesk.Revit.DB
{
    public class SketchEditScope : IDisposable
    {
        private readonly Document m_document;

        public SketchEditScope(Document document, string name)
        {
            m_document = document;
            Name = name;
        }

        public string Name { get; }

        public ElementId SketchId { get; private set; } = ElementId.InvalidElementId;

        public bool IsActive { get; private set; }

        public void Start(ElementId sketchId)
        {
            if (m_document.GetElement(sketchId) is not Sketch)
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The element is not a sketch.", nameof(sketchId));
            SketchId = sketchId;
            IsActive = true;
        }

        /// <summary>
        /// This stub ignores the preprocessor and commits nothing, unlike the host, which commits
        /// the sketch edit.
        /// </summary>
        public void Commit(IFailuresPreprocessor failuresPreprocessor) => IsActive = false;

        public void Cancel() => IsActive = false;

        public void Dispose() => IsActive = false;
    }
}
