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

        /// <summary>The names of the two worksets the model's elements are moved to when worksharing is turned on.</summary>
        public string LevelsGridsViewsName { get; set; } = "Shared Levels and Grids";

        public string OtherName { get; set; } = "Workset1";

        /// <summary>Both workset names are given and differ.</summary>
        public bool IsValid() =>
            !string.IsNullOrWhiteSpace(LevelsGridsViewsName) && !string.IsNullOrWhiteSpace(OtherName) &&
            !string.Equals(LevelsGridsViewsName.Trim(), OtherName.Trim(), System.StringComparison.OrdinalIgnoreCase);
    }
}
