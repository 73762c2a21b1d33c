// Stand-in for the CAD host's data-model API: ZoneEquipmentData, the systems a zone's equipment is served by.
namespace Autodesk.Revit.DB.Mechanical
{
    public class ZoneEquipmentData : APIObject
    {
        public ElementId AirSystemId { get; set; } = ElementId.InvalidElementId;

        public ElementId ChilledWaterLoopId { get; set; } = ElementId.InvalidElementId;

        public ElementId CondenserWaterLoopId { get; set; } = ElementId.InvalidElementId;

        public ElementId HotWaterLoopId { get; set; } = ElementId.InvalidElementId;
    }
}
