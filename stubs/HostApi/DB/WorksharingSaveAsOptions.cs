// Stand-in for the CAD host's data-model API: WorksharingSaveAsOptions, how a workshared model is saved under a new name.
namespace Autodesk.Revit.DB
{
    public class WorksharingSaveAsOptions : APIObject
    {
        public bool SaveAsCentral { get; set; }
    }
}
