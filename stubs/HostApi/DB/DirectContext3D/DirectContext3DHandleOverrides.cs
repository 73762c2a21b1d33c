// Stand-in for the CAD host's data-model API: DirectContext3DHandleOverrides, a view's overrides of direct-context handle types and instances, by element id.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.DirectContext3D
{
    public class DirectContext3DHandleOverrides : APIObject
    {
        private readonly Dictionary<ElementId, DirectContext3DHandleSettings> m_settings = new Dictionary<ElementId, DirectContext3DHandleSettings>();

        /// <summary>The settings of the handle type or instance; null when the view overrides nothing of it.</summary>
        public DirectContext3DHandleSettings GetDirectContext3DHandleSettings(Document document, ElementId elementId) =>
            elementId != null && m_settings.TryGetValue(elementId, out DirectContext3DHandleSettings settings) ? settings : null;

        public void SetDirectContext3DHandleSettings(Document document, ElementId elementId, DirectContext3DHandleSettings settings) =>
            m_settings[elementId] = settings;
    }
}
