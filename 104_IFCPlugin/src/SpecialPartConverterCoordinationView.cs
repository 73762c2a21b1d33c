/*
 * Exports an Advance Steel special part as an IfcBuildingElementProxy for the coordination view.
 * Convert creates the proxy with the shared owner history and gives it the context's global id and
 * the part's role as object type. It then builds a Brep body from the part's detailed modeler
 * bodies, records the product in the context's object map and material dictionary, and adds it to
 * the instance model. AddProperties is empty, so no property sets are attached.
 */
using System;
using System.Collections.Generic;

using IFC2X3;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace IFCPlugin
{
    internal class SpecialPartConverterCoordinationView : ObjectConverter
    {
        public SpecialPartConverterCoordinationView(SpecialPart obj)
            : base(obj)
        {
        }

        public override IfcProduct Convert()
        {
            SpecialPart stl = ASObject as SpecialPart;

            IfcProduct ifcProductElement = CreateIfcProduct();

            ifcProductElement.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(stl);
            ifcProductElement.ObjectType = (IfcLabel)stl.Role;

            if (stl != null)
            {
                // The identity placement means the Brep coordinates are written exactly as the
                // modeler bodies return them, with no local transform applied.
                ifcProductElement.ObjectPlacement = Matrix3d.kIdentity.ToIfcObjectPlacement();

                ifcProductElement.Representation = BuildRepresentation(stl);

                (ifcProductElement as IfcElement).Tag = null;

                ContextIFC.Instance.m_MapObjAStoIFC.Add(stl.ToLongID(), ifcProductElement);
                ContextIFC.Instance.AddToMaterialDict(stl, ifcProductElement);
            }

            EbInstanceModel.EarlyBindingInstanceModel.Add(ifcProductElement);

            AddProperties(ifcProductElement);

            return ifcProductElement;
        }

        /// <summary>
        /// Builds one "Body" shape of type "Brep" with one IFC Brep item per detailed modeler body.
        /// For example, a part with three bodies gives three items, and a part with no bodies gives
        /// an empty item list.
        /// </summary>
        private IfcProductRepresentation BuildRepresentation(AtomicElement atomicElem)
        {
            IfcProductDefinitionShape pDefShape = new IfcProductDefinitionShape();
            IfcShapeRepresentation shape = new IfcShapeRepresentation();

            pDefShape.Representations = new List<IfcRepresentation>()
                {
                    shape,
                };
            shape.ContextOfItems = ContextIFC.Instance.IfcGeometricRepresentationContext;
            shape.RepresentationIdentifier = "Body";
            shape.RepresentationType = "Brep";

            shape.Items = new List<IfcRepresentationItem>();

            ModelerBody[] parts;
            atomicElem.GetModelerBodyList(BodyContext.eBodyContext.kDetailed, out parts);

            foreach (var part in parts)
            {
                shape.Items.Add(PropertiesUtils.ConvertModelerToIfcBrep(part));
            }

            return pDefShape;
        }

        public override FilerObject.eObjectType GetElementType()
        {
            return FilerObject.eObjectType.kSpecialPart;
        }

        protected override void AddProperties(IfcProduct ifcElem)
        {
        }

        protected override IfcProduct CreateIfcProduct()
        {
            // The proxy starts with an empty name and no description. Convert fills in the global
            // id and object type afterwards.
            IfcBuildingElementProxy ifcProductElement = new IfcBuildingElementProxy();

            ifcProductElement.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
            ifcProductElement.Name = "";
            ifcProductElement.Description = null;

            return ifcProductElement;
        }
    }
}
