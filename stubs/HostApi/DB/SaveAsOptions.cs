// Stand-in for the CAD host's data-model API: SaveAsOptions, how a model is saved under a new name.
namespace Autodesk.Revit.DB
{
    public class SaveAsOptions : APIObject
    {
        private WorksharingSaveAsOptions m_worksharing;

        public bool OverwriteExistingFile { get; set; }

        public ElementId PreviewViewId { get; set; } = ElementId.InvalidElementId;

        public void SetWorksharingOptions(WorksharingSaveAsOptions options) => m_worksharing = options;

        public WorksharingSaveAsOptions GetWorksharingOptions() => m_worksharing;
    }
}
