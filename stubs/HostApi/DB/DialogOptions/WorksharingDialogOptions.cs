// Stand-in for the CAD host's data-model API: WorksharingDialogOptions.
namespace Autodesk.Revit.DB.DialogOptions
{
    public class WorksharingDialogOptions : DialogOptionsBase
    {
        public WorksharingDialogOptions() : base(null)
        {
        }

        public WorksharingDialogOptions(object proxy) : base(proxy)
        {
        }
    }
}
