/*
 * Fabrication-view weld export: on top of the shared fastener output, it attaches the weld
 * property set returned by AISC_EM11_Psets.Weld.
 */
using System.Collections.Generic;

using IFC2X3;

using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.CADLink.Database;

namespace IFCPlugin
{
    internal class WeldConverterFabricationView : WeldConverter
    {
        public WeldConverterFabricationView(FilerObject obj)
            : base(obj)
        {
        }

        protected override void AddProperties(IfcProduct ifcElem)
        {
            WeldPattern weldPat = ASObject as WeldPattern;
            IfcUnit ifcUnit = new IfcUnit();

            List<IfcObject> ifcObjectToBind = new List<IfcObject>();
            ifcObjectToBind.Add(ifcElem);
            // The set returned by AISC_EM11_Psets.Weld, built from the weld pattern and a default
            // IfcUnit, is bound to this fastener alone through a defines-by-properties relation.
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, ifcObjectToBind, AISC_EM11_Psets.Weld(weldPat, ifcUnit));
        }
    }
}
