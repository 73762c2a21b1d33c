using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Geometry;
using IFC2X3;

namespace IFCPlugin
{
    /// <summary>
    /// Class to convert Compound Objects to IFC
    /// </summary>
    class AssemblyConverter : ObjectConverter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="obj">FilerObject</param>
        public AssemblyConverter(FilerObject obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Creates the IFc product and adds data to it
        /// </summary>
        /// <returns>IFC product created</returns>
        public override IfcProduct Convert()
        {
            MainAlias compoundStructure = ASObject as MainAlias;

            IfcProduct ifcElementAssembly = CreateIfcProduct();

            // get ALL the components in this assembly
            IEnumerable<ObjectId> linkedElements;
            // kAll takes every part of the assembly; the loop further down assumes linkedElements
            // is not null here, unlike the check in the compound beam branch.
            compoundStructure.GetConnectedObjects(out linkedElements, AtomicElement.eAssemblyLocation.kAll);

            // get the reference part of the assembly
            IfcProduct ifcReferencedParent = null;
            ObjectId assemblyObjId = compoundStructure.GetObjectId();

            // For a compound beam, the first connected object that has an IFC product is taken as reference
            if (compoundStructure is CompoundBeam)
            {
                // A compound beam has no product of its own, so the first connected object that
                // already has one gives the reference frame; if none has, placement falls back to
                // identity.
                if (linkedElements != null && linkedElements.Count() != 0)
                {
                    foreach (ObjectId id in linkedElements)
                    {
                        ifcReferencedParent = ContextIFC.Instance.GetIFCProduct(id);
                        if (ifcReferencedParent != null)
                            break;
                    }
                }
            }
            else
            {
                // For other assemblies the main part itself is the reference, so its product must
                // already exist before this conversion runs.
                ifcReferencedParent = ContextIFC.Instance.GetIFCProduct(compoundStructure.GetObjectId());
            }

            List<IfcObjectDefinition> ifcAssemblyParts = new List<IfcObjectDefinition>();

            // set the objectPlacement, considering the placement of the part of reference
            Matrix3d refPlacement = Matrix3d.kIdentity, invPlacement = Matrix3d.kIdentity;
            // With no reference product the assembly sits at identity and invPlacement stays
            // identity, so the parts keep their own placements unchanged.
            if (ifcReferencedParent != null)
            {
                refPlacement = ifcReferencedParent.ObjectPlacement.ToMatrix3D();
                ifcElementAssembly.ObjectPlacement = refPlacement.ToIfcObjectPlacement();
                // The inverse is taken from the reference placement read before any part is moved;
                // the reference itself is also in the linked list, so it ends up at identity
                // relative to the assembly.
                invPlacement = refPlacement.GetInverse();
            }
            else
                ifcElementAssembly.ObjectPlacement = Matrix3d.kIdentity.ToIfcObjectPlacement();


            // get the placement of all other parts, as they need to be relative to the part of reference
            // and add to the list of objects
            foreach (ObjectId id in linkedElements)
            {
                IfcProduct ifcProduct = ContextIFC.Instance.GetIFCProduct(id);
                if (ifcProduct != null)
                {
                    ifcAssemblyParts.Add(ifcProduct);
                    Matrix3d currentPl = ifcProduct.ObjectPlacement.ToMatrix3D();
                    // Parts are re-expressed in the reference part's frame: inverse(ref) * part.
                    // Example: with the reference at x=1000 and a part at x=1500 (same rotation),
                    // the part ends up at x=500 relative to the assembly, whose placement equals
                    // the reference placement.
                    Matrix3d newPlacement = invPlacement * currentPl;
                    ifcProduct.ObjectPlacement.Set(newPlacement);
                    // Only a local placement can be chained to the assembly; other placement kinds
                    // keep the relative matrix but no parent link.
                    if (ifcProduct.ObjectPlacement is IfcLocalPlacement)
                    {
                        ((IfcLocalPlacement)ifcProduct.ObjectPlacement).PlacementRelTo = ifcElementAssembly.ObjectPlacement;
                    }
                }

                // remove the auxiliary object created
                ContextIFC.Instance.RemoveIFCProduct(id);
                
            }

            // Add to ObjAStoIFC the AS id with IFC product
            if (!ContextIFC.Instance.m_MapObjAStoIFC.ContainsKey(Extensions.ToLongID(assemblyObjId)))
                ContextIFC.Instance.m_MapObjAStoIFC.Add(Extensions.ToLongID(assemblyObjId), ifcElementAssembly);

            // aggregate the parts into the assembly
            RelAggregatesIFC.AddRelAggregates(ifcElementAssembly, ifcAssemblyParts);

            AddProperties(ifcElementAssembly);

            return ifcElementAssembly;
        }

        /// <summary>
        /// Adds properties definition to IFC product
        /// </summary>
        /// <remarks>Elements that are not Aggregates have the properties associated to the parent.
        /// Only add properties for the ones that are Aggregates
        /// </remarks>
        /// <param name="ifcElementAssembly">IfcProduct to add the data</param>
        protected override void AddProperties(IfcProduct ifcElementAssembly)
        {
            // The unit is left at its default value for every property set below.
            IfcUnit unit = default(IfcUnit);
            MainAlias compoundStructure = ASObject as MainAlias;

            List<IfcObject> pieceObjects = new List<IfcObject>();
            pieceObjects.Add(ifcElementAssembly);
            // Each property set gets its own one-element object list; the last argument true is
            // passed only for the piece identification set.
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, pieceObjects, AISC_EM11_Psets.PieceIdentification(compoundStructure, unit, true));

            List<IfcObject> drawingObjects = new List<IfcObject>();
            drawingObjects.Add(ifcElementAssembly);
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, drawingObjects, AISC_EM11_Psets.DrawingNumber(compoundStructure, unit));

            List<IfcObject> versionObjects = new List<IfcObject>();
            versionObjects.Add(ifcElementAssembly);
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, versionObjects, AISC_EM11_Psets.VersionInformation(compoundStructure, unit));

            List<IfcObject> schedulingObjects = new List<IfcObject>();
            schedulingObjects.Add(ifcElementAssembly);
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, schedulingObjects, AISC_EM11_Psets.SchedulingInformation(compoundStructure, unit));

            List<IfcObject> toleranceObjects = new List<IfcObject>();
            toleranceObjects.Add(ifcElementAssembly);
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, toleranceObjects, AISC_EM11_Psets.ToleranceForLayout(compoundStructure, unit));

            List<IfcObject> materialObjects = new List<IfcObject>();
            materialObjects.Add(ifcElementAssembly);
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, materialObjects, AISC_EM11_Psets.Material(compoundStructure, unit));
            // The material is also recorded in the context so that it can be linked to the
            // assembly product.
            ContextIFC.Instance.AddToMaterialDict(compoundStructure, ifcElementAssembly);

            List<IfcObject> statusObjects = new List<IfcObject>();
            statusObjects.Add(ifcElementAssembly);
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, statusObjects, AISC_EM11_Psets.StatusInformation(compoundStructure, unit));
        }

        /// <summary>
        /// Gets the type of the element
        /// </summary>
        /// <returns>Element type</returns>
        public override FilerObject.eObjectType GetElementType()
        {
            return FilerObject.eObjectType.kAssembly;
        }

        /// <summary>
        /// Creates a product object with some data from the Advance Steel object.
        /// </summary>
        /// <remarks>This product is created with an empty dimensions, it will only be filled with more relevant
        /// data if there is not an assembly/remnant associated. Otherwise, data will be added to the product containing the whole assembly
        /// <para>Data added: Name, Description, GlobalId, position, ObjectType and ownerHistory</para></remarks>
        /// <returns>IFC product created</returns>
        protected override IfcProduct CreateIfcProduct()
        {
            IfcElementAssembly ifcCompElement = new IfcElementAssembly();

            // Name and Description are set to null here and set again below; the final values are
            // an empty Name and a null Description.
            ifcCompElement.Name = null;
            ifcCompElement.Description = null;

            ifcCompElement.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(null);

            ifcCompElement.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;

            ifcCompElement.Name = "";

            ifcCompElement.Description = null;

            ifcCompElement.ObjectType = "Steel Assembly";

            ifcCompElement.Tag = null;

            ifcCompElement.PredefinedType = IfcElementAssemblyTypeEnum.NOTDEFINED;

            // Every assembly made here is marked as put together in the factory, with no
            // predefined type.
            ifcCompElement.AssemblyPlace = IfcAssemblyPlaceEnum.FACTORY;           

            return ifcCompElement;
        }

    }
}
