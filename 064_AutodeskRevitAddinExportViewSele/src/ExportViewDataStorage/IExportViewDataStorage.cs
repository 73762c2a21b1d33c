using System.Collections.Generic;

namespace Autodesk.Revit.Addin.ExportViewSelector.ExportViewDataStorage
{
    /// <summary>
    /// A store of per-view export options in a host document.
    /// </summary>
    internal interface IExportViewDataStorage
    {
        bool SetExportOption(Autodesk.Revit.DB.View view, bool isExport);

        bool GetExportOption(Autodesk.Revit.DB.View view);

        bool CanRetrieveOptions(Autodesk.Revit.DB.Document doc);

        List<Autodesk.Revit.DB.View> GetExportViews(Autodesk.Revit.DB.Document doc);
    }
}
