/*
 * Fabrication-view plate converter that chooses the IFC entity per plate and adds fabrication
 * property sets on top of the common plate properties. CreateIfcProduct returns either an
 * IfcDiscreteAccessory or an IfcPlate, both built through IfcRootElementFactory with the plate's
 * role as name, "-" as description and a GlobalId from ContextIFC. AddProperties first runs the
 * inherited step, then attaches six AISC_EM11_Psets sets, each through its own properties
 * relationship.
 */
using Autodesk.AdvanceSteel.Modelling;
using IFC2X3;
using System.Collections.Generic;

namespace IFCPlugin
{
    class PlateConverterFabricationView : PlateConverter
    {
        public PlateConverterFabricationView(Plate asPlate) : base(asPlate)
        {

        }

        protected override IfcProduct CreateIfcProduct()
        {
            Plate plate = ASObject as Plate;
            IfcElement fabricationView = null;

            // Plates that report IsDiscretAccessory become IfcDiscreteAccessory; all others become
            // IfcPlate, using the same name, description and GlobalId inputs in both branches.
            if (plate != null && plate.IsDiscretAccessory())
            {
                IfcRootElementFactory<IfcDiscreteAccessory> rootFactoryDiscreteAccessory = new IfcRootElementFactory<IfcDiscreteAccessory>();
                fabricationView = rootFactoryDiscreteAccessory.MakeElement(plate.Role, "-", ContextIFC.Instance.GetIfcGloballyUniqueId(plate));
            }
            else
            {
                IfcRootElementFactory<IfcPlate> rootFactoryPlate = new IfcRootElementFactory<IfcPlate>();
                fabricationView = rootFactoryPlate.MakeElement(plate.Role, "-", ContextIFC.Instance.GetIfcGloballyUniqueId(plate));
            }
            
            return fabricationView;
        }

        protected override void AddProperties(IfcProduct ifcElem)
        {
            // The inherited step adds Pset_PlateCommon only when ifcElem is an IfcPlate, so a
            // discrete accessory receives just the six sets below.
            base.AddProperties(ifcElem);
            Plate plate = ASObject as Plate;
            // One empty IfcUnit instance is shared by every set builder below.
            IfcUnit unitDefined = new IfcUnit();

            // Each set gets a fresh one-element object list and its own SetRelDefinesByProperties
            // call, instead of one relationship covering all six sets. The calls run in this
            // order: piece identification, tolerance for layout, material, status, version and
            // surface treatment.
            List<IfcObject> listIfcObject = new List<IfcObject> { ifcElem };
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null,
                                                null,
                                                listIfcObject,
                                                AISC_EM11_Psets.PieceIdentification(plate, unitDefined, false));

            List<IfcObject> listIfcObject1 = new List<IfcObject> { ifcElem };
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null,
                                                null,
                                                listIfcObject1,
                                                AISC_EM11_Psets.ToleranceForLayout(plate, unitDefined));

            List<IfcObject> listIfcObject2 = new List<IfcObject> { ifcElem };
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null,
                                                null,
                                                listIfcObject2,
                                                AISC_EM11_Psets.Material(plate, unitDefined));

            List<IfcObject> listIfcObject3 = new List<IfcObject> { ifcElem };
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null,
                                                null,
                                                listIfcObject3,
                                                AISC_EM11_Psets.StatusInformation(plate, unitDefined));

            List<IfcObject> listIfcObject4 = new List<IfcObject> { ifcElem };
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null,
                                                null,
                                                listIfcObject4,
                                                AISC_EM11_Psets.VersionInformation(plate, unitDefined));

            List<IfcObject> listIfcObject5 = new List<IfcObject> { ifcElem };
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null,
                                                null,
                                                listIfcObject5,
                                                AISC_EM11_Psets.SurfaceTreatment(plate, unitDefined));
        }
    }
}
