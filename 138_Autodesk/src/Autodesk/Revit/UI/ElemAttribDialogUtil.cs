using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class ElemAttribDialogUtil : IDisposable
    {
        internal ElemAttribDialogUtilProxy m_proxy;

        internal ElemAttribDialogUtil(object proxy)
        {
            m_proxy = proxy as ElemAttribDialogUtilProxy;
        }

        internal ElemAttribDialogUtilProxy getProxy() => m_proxy;

        /// <summary>Opens the host's reports folder dialog; no dialog shows here, so the folder stays.</summary>
        public static string ShowReportsFolderDialog(Autodesk.Revit.DB.Document document, string folder) => folder;

        /// <summary>Opens the host's conceptual types dialog; no dialog shows here, so nothing changes.</summary>
        public static bool ShowConcetualTypesDialog(Autodesk.Revit.DB.Document document) => false;

        /// <summary>Opens the host's schematic types dialog; no dialog shows here, so nothing changes.</summary>
        public static bool ShowShematicTypesDialog(Autodesk.Revit.DB.Document document) => false;

        /// <summary>Opens the host's building types dialog; no dialog shows here, so nothing new is chosen.</summary>
        public static Autodesk.Revit.DB.ElementId ShowBuildingTypesDialog(Autodesk.Revit.DB.Document document, Autodesk.Revit.DB.ElementId current) => Autodesk.Revit.DB.ElementId.InvalidElementId;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
