/*
 * Base converter that turns an Advance Steel screw bolt pattern into an IfcMechanicalFastener,
 * with subclasses supplying the geometry and component properties for each view. Convert creates
 * the fastener and gives it the pattern's id, role, layer assignments, diameter and length. It
 * records the fastener in the shared AS-to-IFC map, adds it to the instance model, and links each
 * consecutive pair of connected elements through it. It then looks up the matching bolt set in the
 * repository. For each complete numbered slot, it creates a child fastener aggregated under the
 * bolt. Connections are only created for elements that have already been converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    internal abstract class BoltConverter : ObjectConverter
    {
        // For bolt components
        protected struct SetNutsBoltWithPosition
        {
            /// <summary>
            /// Nut or washer record found for one numbered slot of the bolt set.
            /// </summary>
            public ASDataObjects.AstorBase.SetNutsBolt SetNutsBolt;
            /// <summary>
            /// Value read from that slot's Position property.
            /// </summary>
            public int Position;
            public SetNutsBoltWithPosition(ASDataObjects.AstorBase.SetNutsBolt setNutsBolt, int position)
            {
                SetNutsBolt = setNutsBolt;
                Position = position;
            }
        }

        /// <summary>
        /// Subclasses build the shape of the whole pattern from the given element.
        /// </summary>
        protected abstract IfcProductRepresentation BuildRepresentation(AtomicElement atomicElem);

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="obj">Pointer to the AnalyticalSteel2009 Operator object.</param> 
        public BoltConverter(ScrewBoltPattern obj)
            : base(obj)
        {
        }


        /// <summary>
        /// Returns the eObjectType value representing the AnalyticalSteel2009 class from which this class is converting.  Used for mapping.
        /// </summary>
        public override FilerObject.eObjectType GetElementType()
        {
            return FilerObject.eObjectType.kScrewBoltPattern;
        }

        protected override IfcProduct CreateIfcProduct()
        {
            // The same factory is reused for every bolt component below. Each part is therefore
            // also an IfcMechanicalFastener, with the shared owner history and an empty name.
            IfcMechanicalFastener ifcBolt = new IfcMechanicalFastener();
            ifcBolt.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
            ifcBolt.Name = new IfcLabel("");
            ifcBolt.Description = null; //no description for now
            return ifcBolt;
        }

        public override IfcProduct Convert()
        {
            ScrewBoltPattern screwBoltAS = ASObject as ScrewBoltPattern;

            IfcProduct ifcBolt = CreateIfcProduct();

            ifcBolt.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(screwBoltAS);
            ifcBolt.ObjectType = screwBoltAS.Role;

            if (screwBoltAS != null)
            {
                // Identity placement; component placements created below are made relative to this
                // one.
                ifcBolt.ObjectPlacement = Extensions.ToIfcObjectPlacement(Matrix3d.kIdentity);
                ifcBolt.Representation = BuildRepresentation(screwBoltAS);

                // Create a new IfcPresentationLayerAssignment for each IfcRepresentation defined
                foreach (IfcRepresentation item in ifcBolt.Representation.Representations)
                {
                    // Each representation is registered under the pattern's layer.
                    ContextIFC.AddRepresentationToLayerMap(screwBoltAS.Layer, item);
                }

                (ifcBolt as IfcElement).Tag = null; // no Tag for bolt

                (ifcBolt as IfcMechanicalFastener).NominalDiameter = screwBoltAS.ScrewDiameter;
                (ifcBolt as IfcMechanicalFastener).NominalLength = screwBoltAS.ScrewLength;

                // Recording the fastener under its long id lets later lookups by object find it.
                ContextIFC.Instance.m_MapObjAStoIFC.Add(screwBoltAS.ToLongID(), ifcBolt);
            }

            EarlyBindingInstanceModel.Add(ifcBolt);

            // Split bolt could have module of bolt connected to another member too (beam, i-beam, angle...)
            IEnumerable<ObjectId> idsConnected;
            screwBoltAS.GetConnectedElements(out idsConnected, 1);
            List<ObjectId> idBeamsConnected = idsConnected.ToList();
            int nrElemConnected = idBeamsConnected.Count();

            // Bolt connects more than one element, create connect element(s) & rel relationship
            if (nrElemConnected > 1)
            {
                // Elements are linked in a chain, not in every pair. Connected elements A, B and C
                // give the relations A-B and B-C, each realized by this fastener.
                for (int i = 1; i < nrElemConnected; i++)
                {
                    ObjectId id1 = idBeamsConnected[i - 1];
                    ObjectId id2 = idBeamsConnected[i];

                    IfcProduct ifcProd1 = ContextIFC.Instance.GetIFCProduct(id1);
                    IfcProduct ifcProd2 = ContextIFC.Instance.GetIFCProduct(id2);
                    // A pair is skipped when either element has no IFC product in the context yet.
                    if ((null != ifcProd1) && (null != ifcProd2))
                    {
                        IfcElement ifcElem1 = ifcProd1 as IfcElement;
                        IfcElement ifcElem2 = ifcProd2 as IfcElement;
                        var realElem = new List<IfcElement>() { ifcBolt as IfcElement };
                        RelConnectsWithRealizingElementsIFC.SetRelConnectsWithRealizingElements(null, null, ifcElem1, ifcElem2, realElem);
                    }
                }
            }

            // Properties are added after the connection relations and before the components are
            // built.
            AddProperties(ifcBolt);

            using (var p = RepositoryFactory.GetRepository<ASDataObjects.AstorBase.SetOfBolt>())
            {

                var boltStand = "Standard";
                var boltSet = "Set";
                var boltMat = "Material";
                var screDiam = "Diameter";
                // Selects the single bolt set that matches the pattern's standard, assembly,
                // material and diameter.
                var setOfBolt = p.Select(new ASRepository.Criteria.SingleSelByMultipleProps<ASDataObjects.AstorBase.SetOfBolt>(
                new[] { boltStand, boltSet, boltMat, screDiam },
                new object[] { screwBoltAS.Standard, screwBoltAS.BoltAssembly, screwBoltAS.Material, screwBoltAS.ScrewDiameter }));
                if (null != setOfBolt)
                {
                    int j = 1;
                    // Slots are numbered from 1 and read while j is below the set's Length. A slot
                    // is skipped as soon as its DIN, Diameter, Material or Position value is null.
                    while (j < setOfBolt.Length)
                    {
                        string DIN = null;
                        // Values are read by reflection from names built with the slot number, for
                        // example DIN2, Diameter2, Material2 and Position2 for j = 2.
                        var val = setOfBolt.GetType().GetProperty("DIN" + j).GetValue(setOfBolt, null);
                        if (null != val)
                        {
                            DIN = val.ToString();
                            double diam = 0;
                            object prop = setOfBolt.GetType().GetProperty("Diameter" + j)?.GetValue(setOfBolt, null);
                            if (null != prop)
                            {
                                diam = (double)prop;
                                string mat = null;
                                prop = setOfBolt.GetType().GetProperty("Material" + j).GetValue(setOfBolt, null);
                                if (null != prop)
                                {
                                    mat = prop.ToString();
                                    int position = 0;
                                    prop = setOfBolt.GetType().GetProperty("Position" + j)?.GetValue(setOfBolt, null);
                                    if (null != prop)
                                    {
                                        position = (int)prop;
                                        // Unk is kept when no screw type matches and the nut type
                                        // is not 1, 2 or 3.
                                        string elemName = "Unk";
                                        using (var p2 = RepositoryFactory.GetRepository<ASDataObjects.AstorBase.SetNutsBolt>())
                                        {
                                            // The component lookup uses the slot's DIN value as
                                            // its standard, not the pattern's own standard.
                                            var setNuts = p2.Select(new ASRepository.Criteria.SingleSelByMultipleProps<ASDataObjects.AstorBase.SetNutsBolt>(
                                                    new[] { "Standard", "Material", "Diameter" },
                                                    new object[] { DIN, mat, diam }));
                                            if (null != setNuts)
                                            {
                                                var type = setNuts.Type;
                                                int nutType = type.GetValueOrDefault();
                                                using (var p3 = RepositoryFactory.GetRepository<ASDataObjects.AstorBase.ScrewType>())
                                                {
                                                    // The component's Type, or 0 when unset, is looked
                                                    // up as a ScrewType key, and the RunName of that
                                                    // type is used when one is found.
                                                    var scre = p3.Select(new ASRepository.Criteria.SingleSelByPropValue<ASDataObjects.AstorBase.ScrewType, int>("Key", setNuts.Type.GetValueOrDefault()));
                                                    if (null != scre)
                                                    {
                                                        elemName = scre.RunName;
                                                    }
                                                    else
                                                    {
                                                        // Fallback names when no screw type matches are 1
                                                        // for nut, 2 for washer and 3 for peg.
                                                        if (nutType == 1)
                                                        {
                                                            elemName = "Nut";
                                                        }
                                                        else if (nutType == 2)
                                                        {
                                                            elemName = "Washer";
                                                        }
                                                        else if (nutType == 3)
                                                        {
                                                            elemName = "Peg";
                                                        }
                                                    }
                                                }

                                                IfcProduct boltPart = CreateIfcProduct();
                                                // The component's id is requested with a null
                                                // object, unlike the bolt's id above.
                                                boltPart.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(null);
                                                boltPart.ObjectType = elemName;
                                                // An identity local placement relative to the bolt's
                                                // placement puts each component at the bolt's
                                                // origin.
                                                boltPart.ObjectPlacement = Extensions.ToIfcObjectPlacement(Matrix3d.kIdentity);
                                                (boltPart.ObjectPlacement as IfcLocalPlacement).PlacementRelTo = ifcBolt.ObjectPlacement;

                                                EarlyBindingInstanceModel.Add(boltPart);

                                                // Each component gets its own aggregation relation
                                                // under the bolt.
                                                RelAggregatesIFC.AddRelAggregates(ifcBolt, new List<IfcObjectDefinition> { boltPart });

                                                // The slot position is passed with the nut record,
                                                // so the subclass can use it in the component's
                                                // properties.
                                                AddPropertiesForComponent(boltPart as IfcElement, new SetNutsBoltWithPosition(setNuts, position));
                                            }
                                        }
                                    }
                                }
                            }

                        }
                        // j advances for every slot, including skipped ones, so the loop always
                        // moves toward Length.
                        j++;
                    }
                }
            }
            return ifcBolt;
        }

        /// <summary>
        /// Adds view-specific properties to one bolt component.
        /// </summary>
        protected abstract void AddPropertiesForComponent(IfcElement ifcElem, SetNutsBoltWithPosition setNutsBolt);
    }
}
