// Stand-in for the CAD host's data-model API: MEPSize, one size of a pipe segment or of the duct size settings (model class "MEPSize"; a duct size has no SegmentId).
namespace Autodesk.Revit.DB
{
    public class MEPSize : Element
    {
        public double NominalDiameter { get; set; }
        public double InnerDiameter { get; set; }
        public double OuterDiameter { get; set; }
        public bool UsedInSizing { get; set; } = true;
        public ConnectorProfileType Shape { get; set; } = ConnectorProfileType.Round;
        public long? SegmentId { get; set; }
    }
}
