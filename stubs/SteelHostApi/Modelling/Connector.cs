// Stand-in for the steel host's modelling API: Connector.
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.AdvanceSteel.Modelling
{
    /// <summary>
    /// Diameter and Length are plain stored values.
    /// </summary>
    public class Connector : AtomicElement
    {
        public double Diameter { get; set; }
        public double Length { get; set; }

        public override bool IsKindOf(eObjectType type) => type == eObjectType.kConnector || type == eObjectType.kConnection || base.IsKindOf(type);
    }
}
