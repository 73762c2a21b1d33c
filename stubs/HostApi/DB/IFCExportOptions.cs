// Stand-in for the CAD host's data-model API: IFCExportOptions, how a model is exported to IFC.
namespace Autodesk.Revit.DB
{
    public class IFCExportOptions : APIObject
    {
        public IFCVersion FileVersion { get; set; } = IFCVersion.Default;
    }
}
