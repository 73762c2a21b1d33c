/*
 * Coordination-view weld export: it keeps the shared fastener, geometry and connection output but
 * attaches no property sets.
 */
using IFC2X3;

using Autodesk.AdvanceSteel.CADAccess;

namespace IFCPlugin
{
    internal class WeldConverterCoordinationView : WeldConverter
    {
        public WeldConverterCoordinationView(FilerObject obj)
            : base(obj)
        {
        }

        protected override void AddProperties(IfcProduct ifcElem)
        {
        }
    }
}
