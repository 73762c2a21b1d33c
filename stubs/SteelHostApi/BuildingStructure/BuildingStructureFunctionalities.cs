// Stand-in for the steel host's managed API: level marks and the model views' clip boxes.
namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public static class BuildingStructureFunctionalities
    {
        /// <summary>1 when the level is the active structure's current level (the marked one), else 0.</summary>
        public static int isLevelMarked(LevelObject level) =>
            level != null && BuildingStructureManager.getBuildingStructureManager().CurrentBSO?.CurrentLevel == level ? 1 : 0;

        /// <summary>Recomputes the clip boxes of the level model views from the level altitudes (no boxes are drawn here).</summary>
        public static void updateClips(int mode)
        {
        }
    }
}
