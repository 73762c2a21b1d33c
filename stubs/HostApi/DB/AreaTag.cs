// Stand-in for the CAD host's data-model API: AreaTag.
namespace Autodesk.Revit.DB
{
    public class AreaTag : SpatialElementTag
    {
        public Area Area => Tagged<Area>();

        /// <summary>Moves the tag to the area's location point.</summary>
        public void MoveToReferenceLocation()
        {
            if (Area?.Location is LocationPoint point && Location is LocationPoint own)
                own.Point = point.Point;
        }
    }
}
