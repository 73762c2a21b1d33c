// Stand-in for the CAD host's data-model API: ZoneEquipment, the analytical equipment that serves a zone.
namespace Autodesk.Revit.DB.Mechanical
{
    public class ZoneEquipment : Element
    {
        public ZoneEquipmentData Data { get; set; } = new ZoneEquipmentData();

        public ZoneEquipmentData GetZoneEquipmentData() => Data;
    }
}
