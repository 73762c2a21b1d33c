// Stand-in for the CAD host's data-model API: ExporterIFC, the host's side of an IFC export (the file and its representation contexts).
using System.Collections.Generic;

namespace Autodesk.Revit.DB.IFC
{
    public class ExporterIFC
    {
        private readonly IFCFile m_file;
        private readonly Dictionary<string, IFCAnyHandle> m_contexts = new Dictionary<string, IFCAnyHandle>();

        public ExporterIFC(IFCFile file) => m_file = file;

        public IFCFile GetFile() => m_file;

        /// <summary>The model's 3D representation (sub)context with the identifier, made on first use.</summary>
        public IFCAnyHandle Get3DContextHandle(string identifier)
        {
            if (!m_contexts.TryGetValue(identifier ?? "", out IFCAnyHandle context))
            {
                context = m_file.CreateInstance(string.IsNullOrEmpty(identifier) ? "IfcGeometricRepresentationContext" : "IfcGeometricRepresentationSubContext");
                context.SetAttribute("ContextIdentifier", string.IsNullOrEmpty(identifier) ? null : identifier);
                context.SetAttribute("ContextType", "Model");
                m_contexts[identifier ?? ""] = context;
            }
            return context;
        }
    }
}
