// Stand-in for the steel host's managed API: a level of a building structure: its main work plane, the level it stands on and its model view.
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class LevelObject : BuildingStructureItem
    {
        public WorkingPlane MainWorkingPlane { get; internal set; }
        public LevelObject LevelBelow { get; set; }
        public ModelViewObject ModelView { get; internal set; }

        public override eObjectType Type() => eObjectType.kLevelObject;

        /// <summary>The main plane's altitude; 0 (failure) when the level has no main plane.</summary>
        public int CalculateMainPlaneAbsoluteHeight(ref double height)
        {
            if (MainWorkingPlane == null)
                return 0;
            height = MainWorkingPlane.getAltitude();
            return 1;
        }

        /// <summary>The main plane's height above the level below; 0 (failure) when there is no level below.</summary>
        public int CalculateMainPlaneHeight(ref double height)
        {
            double own = 0, below = 0;
            if (LevelBelow == null || CalculateMainPlaneAbsoluteHeight(ref own) == 0 || LevelBelow.CalculateMainPlaneAbsoluteHeight(ref below) == 0)
                return 0;
            height = own - below;
            return 1;
        }

        public void MoveMainPlaneToAbsoluteHeight(double height) => MainWorkingPlane?.setAltitude(height);
    
        /// <summary>The ids of the model objects placed on this level.</summary>
        public System.Collections.Generic.List<CADLink.Database.ObjectId> LinkedObjectsIds { get; } = new System.Collections.Generic.List<CADLink.Database.ObjectId>();
}
}
