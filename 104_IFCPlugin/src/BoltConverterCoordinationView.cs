/*
 * Coordination-view bolt converter that adds no property sets, either to the bolt or to its
 * components. It represents the pattern as a Body Brep representation built from the pattern's
 * detailed modeler bodies, with one Brep item per body.
 */
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Modeler;
using ASRepository;
using ASDataObjects.ModelerBase;
using EbInstanceModel;
using IfcEngine;
using IFC2X3;

namespace IFCPlugin
{
    internal class BoltConverterCoordinationView : BoltConverter
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="obj">Pointer to the AnalyticalSteel2009 Operator object.</param> 
        public BoltConverterCoordinationView(ScrewBoltPattern obj)
            : base(obj)
        {
        }

        protected override void AddProperties(IfcProduct ifcElem)
        {

        }

        protected override void AddPropertiesForComponent(IfcElement ifcElem, SetNutsBoltWithPosition boltComp)
        {

        }

        /// <summary>
        /// Builds a product shape holding a single shape representation in the shared geometric
        /// context.
        /// </summary>
        protected override IfcProductRepresentation BuildRepresentation(AtomicElement atomicElem)
        {
            var shpAspectStr = new IfcProductDefinitionShape();

            IfcShapeRepresentation ifcShapeRepr = new IfcShapeRepresentation();
            shpAspectStr.Representations = new List<IfcRepresentation> { ifcShapeRepr };

            ifcShapeRepr.ContextOfItems = ContextIFC.Instance.IfcGeometricRepresentationContext;
            ifcShapeRepr.RepresentationIdentifier = new IfcLabel("Body");
            ifcShapeRepr.RepresentationType = new IfcLabel("Brep");

            ifcShapeRepr.Items = new List<IfcRepresentationItem>();

            ModelerBody[] bodies;
            // Bodies come from the detailed context and are converted as they are, matching the
            // identity placement set in Convert.
            atomicElem.GetModelerBodyList(BodyContext.eBodyContext.kDetailed, out bodies);

            foreach (ModelerBody mBody in bodies)
            {
                ifcShapeRepr.Items.Add(PropertiesUtils.ConvertModelerToIfcBrep(mBody));
            }

            return shpAspectStr;
        }
    }
}
