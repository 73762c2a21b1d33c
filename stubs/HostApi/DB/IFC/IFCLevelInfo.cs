// Stand-in for the CAD host's data-model API: IFCLevelInfo, an exported level (its storey, placement, elevation and height to the next level).
namespace Autodesk.Revit.DB.IFC
{
    public class IFCLevelInfo
    {
        public static IFCLevelInfo Create(IFCAnyHandle buildingStorey, IFCAnyHandle localPlacement, double elevation, double distanceToNextLevel) =>
            new IFCLevelInfo { BuildingStorey = buildingStorey, LocalPlacement = localPlacement, Elevation = elevation, DistanceToNextLevel = distanceToNextLevel };

        public IFCAnyHandle BuildingStorey { get; private set; }

        public IFCAnyHandle LocalPlacement { get; private set; }

        public double Elevation { get; private set; }

        /// <summary>Zero for the topmost level.</summary>
        public double DistanceToNextLevel { get; private set; }
    }
}
