// Stand-in for the CAD host's data-model API: RelinquishOptions, what a sync with central gives back to the central model.
namespace Autodesk.Revit.DB
{
    public class RelinquishOptions : APIObject
    {
        public RelinquishOptions(bool relinquishEverything)
        {
            StandardWorksets = FamilyWorksets = CheckedOutElements = ViewWorksets = UserWorksets = relinquishEverything;
        }

        public bool StandardWorksets { get; set; }
        public bool FamilyWorksets { get; set; }
        public bool CheckedOutElements { get; set; }
        public bool ViewWorksets { get; set; }
        public bool UserWorksets { get; set; }
    }
}
