/*
 * Chooses the IFC element class for a straight Advance Steel beam in the fabrication view and
 * attaches AISC EM11 property sets to it. CreateIfcProduct picks the class from the accessory flag
 * and from the beam's axis direction at its start. AddProperties first lets the base converter add
 * its properties. It then links six property sets to the same element, each through its own
 * relation.
 */
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.Profiles;
using ASRepository;
using ASDataObjects.AstorBase;
using ASDataObjects.ProfileBase;
using ASDataObjects.ModelerBase;
using EbInstanceModel;
using IfcEngine;
using IFC2X3;

namespace IFCPlugin
{
    /// <summary>
    /// Converts an instance of the AnalyticalSteel2009 Beam class into an instance of the IFC2X3 IfcBeam class.  
    /// </summary>
    internal class BeamConverterFabricationView : BeamConverter
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="obj">Pointer to the AnalyticalSteel2009 Beam object.</param> 
        public BeamConverterFabricationView(Beam obj)
            : base(obj)
        {

        }

        protected override IfcProduct CreateIfcProduct()
        {
            IfcElement ifcElement = null;

            Beam b = this.ASObject as Beam;
            Vector3d dirBeam = base.GetBeamAxisDirectionAtStart();

            // The checks run in order, so a discrete accessory becomes IfcDiscreteAccessory
            // whatever its direction. Otherwise an axis perpendicular to global Z gives IfcBeam
            // and an axis parallel to Z gives IfcColumn. Any inclined axis, for example one at 45
            // degrees, falls through to IfcMember. Both direction tests use the shared context
            // tolerance.
            if (b.IsDiscretAccessory())
            {
                ifcElement = new IfcDiscreteAccessory();
            }
            else if (dirBeam.IsPerpendicularTo(Vector3d.kZAxis, ContextIFC.Instance.Tol))
            {
                ifcElement = new IfcBeam();
            }
            else if (dirBeam.IsParallelTo(Vector3d.kZAxis, ContextIFC.Instance.Tol))
            {
                ifcElement = new IfcColumn();
            }
            else
            {
                ifcElement = new IfcMember();
            }

            return ifcElement;
        }

        protected override void AddProperties(IfcProduct ifcElem)
        {
            // Base properties are added first; the calls below only add further relations to the
            // same element.
            base.AddProperties(ifcElem);

            Beam beamAS = this.ASObject as Beam;
            // One unit object is shared by all six property set builders.
            IfcUnit ifcUnit = new IfcUnit();

            // Each call passes null for the two leading arguments and wraps the element in a
            // one-item list, so every property set gets a separate relation to this element.
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, new List<IfcObject> { ifcElem }, AISC_EM11_Psets.PieceIdentification(beamAS, ifcUnit, false));
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, new List<IfcObject> { ifcElem }, AISC_EM11_Psets.ToleranceForLayout(beamAS, ifcUnit));
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, new List<IfcObject> { ifcElem }, AISC_EM11_Psets.Material(beamAS, ifcUnit));
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, new List<IfcObject> { ifcElem }, AISC_EM11_Psets.StatusInformation(beamAS, ifcUnit));
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, new List<IfcObject> { ifcElem }, AISC_EM11_Psets.VersionInformation(beamAS, ifcUnit));
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, new List<IfcObject> { ifcElem }, AISC_EM11_Psets.SurfaceTreatment(beamAS, ifcUnit));
            
        }
    }
}
