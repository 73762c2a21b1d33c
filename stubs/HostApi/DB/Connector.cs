// Stand-in for the CAD host's data-model API: Connector, a connection point of an MEP element with its shape and size.
namespace Autodesk.Revit.DB
{
    public class Connector
    {
        public Element Owner { get; set; }
        public Domain Domain { get; set; }
        public ConnectorProfileType Shape { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Radius { get; set; }
        public double Diameter => Radius * 2;
        public ConnectorSet AllRefs { get; } = new ConnectorSet();
    }
}
