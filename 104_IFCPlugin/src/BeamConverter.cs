/*
 * Converts a steel beam from the Advance Steel model into an IFC2x3 product: an extruded area
 * solid swept from a profile definition, an object placement, attached openings and common
 * property sets. Convert drives the sequence. BuildIFCRepresentations creates the single body
 * representation, and BuildBeamBody fills its solid and yields the placement matrix plus its
 * inverse. The inverse is handed to FeatureConverter so features are expressed in the beam's local
 * frame. The concrete product type comes from CreateIfcProduct, which the coordination-view
 * subclass picks from the beam's axis direction, and AddProperties then attaches material and
 * property sets.
 */
using System;
using System.Collections.Generic;
using CADLink = Autodesk.AdvanceSteel.CADLink;
using Geometry = Autodesk.AdvanceSteel.Geometry;
using OBMG = Autodesk.AdvanceSteel.Modelling;
using Profiles = Autodesk.AdvanceSteel.Profiles;
using CADAccess = Autodesk.AdvanceSteel.CADAccess;

namespace IFCPlugin
{
    /// <summary>
    /// Base converter for beams. Subclasses supply the concrete IFC product through
    /// CreateIfcProduct, and may extend the virtual representation and property steps.
    /// </summary>
    internal abstract class BeamConverter : ObjectConverter
    {
        public BeamConverter(OBMG.Beam obj) : base(obj) { }
        /// <summary>
        /// Builds the whole IFC product for the wrapped beam and registers it. Representations are
        /// built before the product exists because the placement matrix comes out of that step. The
        /// product is stored in the object map before AddProperties runs, and is added to the
        /// instance model last.
        /// </summary>
        public override IFC2X3.IfcProduct Convert()
        {
            OBMG.Beam beamAS = this.ASObject as OBMG.Beam;

            IFC2X3.IfcProductDefinitionShape ifcProdDefShape = new IFC2X3.IfcProductDefinitionShape();
            ifcProdDefShape.Name = null; //IfcLabel[0:1]
            ifcProdDefShape.Description = null; //IfcText[0:1]
            // Receives the non-mirrored profile-to-world matrix from BuildBeamBody, not an
            // inverse. It becomes the object placement below, while the real inverse stays inside
            // BuildIFCRepresentations for feature conversion.
            Geometry.Matrix3d matBeamPosInverse;
            IEnumerable<Tuple<IFC2X3.IfcFeatureElementSubtraction, string>> openings;
            ifcProdDefShape.Representations = BuildIFCRepresentations(beamAS, out matBeamPosInverse, out openings);

            // Ties every representation to the beam's layer in the context's layer map.
            foreach (IFC2X3.IfcRepresentation ifcRep in ifcProdDefShape.Representations)
            {
                ContextIFC.AddRepresentationToLayerMap(beamAS.Layer, ifcRep);
            }
            // The concrete IFC type is decided by the subclass override, so it can differ per beam
            // orientation.
            IFC2X3.IfcProduct ifcProd = CreateIfcProduct();

            ifcProd.ObjectPlacement = matBeamPosInverse.ToIfcObjectPlacement();
            ifcProd.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(beamAS);
            ifcProd.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
            // Role is used both as name and as object type; the section name goes into the
            // description.
            ifcProd.Name = beamAS.Role; //IfcLabel [0:1]
            ifcProd.Description = beamAS.ProfSectionName; //IfcLabel [0:1]
            ifcProd.ObjectType = beamAS.Role; //IfcLabel [0:1]
            ifcProd.Representation = ifcProdDefShape;
            // Only IfcElement products get the null tag and the void relations, so openings built
            // from beam features are related to the product only in that case.
            if (ifcProd is IFC2X3.IfcElement)
            {
                (ifcProd as IFC2X3.IfcElement).Tag = null; 
                FeatureConverter.AddToIFCRelVoid(ifcProd as IFC2X3.IfcElement, openings);
            }

            // Records the beam's long id against the new product in the context's object map,
            // before properties are added.
            ContextIFC.Instance.m_MapObjAStoIFC.Add(beamAS.ToLongID(), ifcProd);

            AddProperties(ifcProd);
            EbInstanceModel.EarlyBindingInstanceModel.Add(ifcProd);
            return ifcProd;
        }
        /// <summary>
        /// Returns a list holding one "Body" shape representation whose only item is an extruded
        /// area solid. The out matrix is the beam placement in world coordinates. openings carries
        /// the subtraction features built from the beam's features, each paired with a string from
        /// FeatureConverter.
        /// </summary>
        protected virtual List<IFC2X3.IfcRepresentation> BuildIFCRepresentations(
            OBMG.Beam beamAS,
            out Geometry.Matrix3d matBeamPosWCS,
            out IEnumerable<Tuple<IFC2X3.IfcFeatureElementSubtraction, string>> openings)
        {
            //IfcRepresentation 2
            //https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/FINAL/HTML/ifcstructuralanalysisdomain/lexical/ifcanalyticalmodelrepresentation.htm
            IFC2X3.IfcShapeRepresentation ifcBodyRep = new IFC2X3.IfcShapeRepresentation();
            List<IFC2X3.IfcRepresentation> ifcRepresentations = new List<IFC2X3.IfcRepresentation>() { ifcBodyRep };
            ifcBodyRep.ContextOfItems = ContextIFC.Instance.IfcGeometricRepresentationContext;
            ifcBodyRep.RepresentationIdentifier = "Body"; //IfcLabel [0:1] -> "Body", "Axis", "Profile"
            // The solid is placed in the representation before it is filled; BuildBeamBody sets
            // its profile, position, direction and depth afterwards.
            IFC2X3.IfcExtrudedAreaSolid extrudedSolid = new IFC2X3.IfcExtrudedAreaSolid();
            ifcBodyRep.RepresentationType = "SweptSolid"; //IfcLabel [0:1] -> "SweptSolid", "Brep", "Clipping", "SectionedSpine"... https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/FINAL/HTML/ifcpresentationorganizationresource/lexical/ifcrepresentationtypeenum.htm
            ifcBodyRep.Items = new List<IFC2X3.IfcRepresentationItem>() { extrudedSolid }; //SET[1:?] OF IfcRepresentationItem -> IfcBooleanResult, IfcExtrudedAreaSolid, IfcFaceBasedSurfaceModel, IfcMappedItem, IfcPlane, IfcShellBasedSurfaceModel, IfcTextLiteral,...
            Geometry.Matrix3d matBeamPosInverse;
            bool bBeamIsMirrored = false;
            BuildBeamBody(beamAS, extrudedSolid, out matBeamPosWCS, out matBeamPosInverse, out bBeamIsMirrored);

            // Features are read with false passed to GetFeatures and converted against the inverse
            // placement, together with the mirror flag, the body representation and the solid.
            IEnumerable<CADLink.Database.ObjectId> beamAttachedObjects = beamAS.GetFeatures(false);
            openings = FeatureConverter.BuildIfcFeatures(beamAttachedObjects, matBeamPosInverse, bBeamIsMirrored, ifcBodyRep, extrudedSolid);

            return ifcRepresentations;
        }
        /// <summary>
        /// Fills the extruded solid and computes the beam's placement. The profile comes from the
        /// context's profile map by type and name. The placement is the profile-to-world matrix,
        /// rebuilt as a non-mirrored system when the source matrix mirrors. The solid starts at the
        /// local origin, and the extrusion direction and start offset are chosen per branch so both
        /// branches extrude along the same world direction.
        /// </summary>
        private void BuildBeamBody(
            OBMG.Beam beamAS,
            IFC2X3.IfcExtrudedAreaSolid extrudedSolid,
            out Geometry.Matrix3d mat2WCSNoMirror,
            out Geometry.Matrix3d matBeamPosInverse,
            out bool bBeamIsMirrored)
        {
            IFC2X3.IfcProfileDef profDefinitionIFC = ContextIFC.GetProfileDefinitionFromMap(beamAS.GetProfType(), beamAS.ProfName);
            extrudedSolid.SweptArea = profDefinitionIFC;
            Geometry.Matrix3d mat2WCS = beamAS.GetMatProfToWCS();
            bBeamIsMirrored = mat2WCS.IsMirroring();

            // Negating X turns the mirrored frame back into a non-mirroring one, and the half-turn
            // about local Y then reverses both X and Z. The net local Z maps to the negated source
            // Z axis. That is why this branch extrudes along +Z while the other extrudes along -Z,
            // and why the delta shift flips sign: both end up along the same world axis.
            if (bBeamIsMirrored)
            {
                Geometry.Point3d pos;
                Geometry.Vector3d vxAxis;
                Geometry.Vector3d vyAxis;
                Geometry.Vector3d vzAxis;

                mat2WCS.GetCoordSystem(out pos, out vxAxis, out vyAxis, out vzAxis);
                mat2WCSNoMirror = new Geometry.Matrix3d();
                mat2WCSNoMirror.SetCoordSystem(pos, -vxAxis, vyAxis, vzAxis);
                mat2WCSNoMirror = mat2WCSNoMirror * Geometry.Matrix3d.GetRotation(Geometry.GeometryUtils.PI, Geometry.Vector3d.kYAxis);
            }
            else
            {
                mat2WCSNoMirror = mat2WCS;
            }
            // The deltas adjust the body at the start and end of the system length. Both are added
            // to the depth below, while only the start delta affects the origin.
            double delta1 = 0.0;
            double delta2 = 0.0;
            beamAS.GetBodyLengthDeltas(ref delta1, ref delta2);
            // Any non-zero start delta moves the origin. The shift runs along local Z with a
            // sign opposite to the extrusion direction, so the solid begins delta1 before the
            // system start point.
            if (delta1 != 0.0)
            {
                if (bBeamIsMirrored)
                {
                    mat2WCSNoMirror = mat2WCSNoMirror * Geometry.Matrix3d.GetTranslation(Geometry.Vector3d.kZAxis * -delta1);
                }
                else
                {
                    mat2WCSNoMirror = mat2WCSNoMirror * Geometry.Matrix3d.GetTranslation(Geometry.Vector3d.kZAxis * delta1);  
                }
            }
            // The solid's own position is the origin, so all orientation lives in the object
            // placement returned to Convert.
            extrudedSolid.Position = new IFC2X3.IfcAxis2Placement3D(new IFC2X3.IfcCartesianPoint(0.0, 0.0, 0.0));
            if (bBeamIsMirrored)
            {
                extrudedSolid.ExtrudedDirection = new IFC2X3.IfcDirection(0.0, 0.0, 1.0);
            }
            else
            {
                extrudedSolid.ExtrudedDirection = new IFC2X3.IfcDirection(0.0, 0.0, -1.0);
            }
            // Depth covers the system length plus both deltas. For example, a system length of
            // 5000 with deltas 20 and 30 gives 5050.
            extrudedSolid.Depth = beamAS.SysLength + delta1 + delta2;

            //Return inverse of beam axis system
            matBeamPosInverse = mat2WCSNoMirror.GetInverse();
        }
        /// <summary>
        /// Registers the material for the product. Unless the beam is a discrete accessory, it also
        /// attaches one common property set chosen by the product's IFC type. Beam and member get
        /// Reference, Span, Slope and three unset values; column gets the same without Span.
        /// Products of any other type get no property set.
        /// </summary>
        protected override void AddProperties(IFC2X3.IfcProduct ifcElem)
        {
            OBMG.Beam beamAS = this.ASObject as OBMG.Beam;

            ContextIFC.Instance.AddToMaterialDict(beamAS, ifcElem);
            // One unit instance is shared by every property created in this call.
            IFC2X3.IfcUnit unit = new IFC2X3.IfcUnit();

            // Do not add Pset for discrete accessory.
            if (!beamAS.IsDiscretAccessory())
            {
                List<IFC2X3.IfcProperty> listProps = new List<IFC2X3.IfcProperty>();
                if(ifcElem is IFC2X3.IfcBeam || ifcElem is IFC2X3.IfcMember)
                {
                    // Reference holds the single-part position number.
                    listProps.Add(PropertiesUtils.CreatePropertySingleValue("Reference", null, typeof(IFC2X3.IfcIdentifier), beamAS.GetSinglePartPositionNumber(), unit));
                    // Span is the beam length converted to IFC length units when a units manager
                    // exists; otherwise the raw length is used unchanged.
                    listProps.Add(PropertiesUtils.CreatePropertySingleValue("Span", null, typeof(IFC2X3.IfcPositiveLengthMeasure), IFC2X3.UnitsManager.Instance?.ConvertFromStandardToIFCLengthMeasure(beamAS.GetLength()) ?? beamAS.GetLength(), unit));
                    // Slope is written as a fixed 0.0 regardless of the beam's orientation, and
                    // the three following properties are written with null values.
                    listProps.Add(PropertiesUtils.CreatePropertySingleValue("Slope", null, typeof(IFC2X3.IfcPlaneAngleMeasure), 0.0, unit));
                    listProps.Add(PropertiesUtils.CreatePropertySingleValue("IsExternal", null, typeof(IFC2X3.IfcBoolean), null, unit));
                    listProps.Add(PropertiesUtils.CreatePropertySingleValue("LoadBearing", null, typeof(IFC2X3.IfcBoolean), null, unit));
                    listProps.Add(PropertiesUtils.CreatePropertySingleValue("FireRating", null, typeof(IFC2X3.IfcLabel), null, unit));
                }
                else if(ifcElem is IFC2X3.IfcColumn)
                {
                    listProps.Add(PropertiesUtils.CreatePropertySingleValue("Reference", null, typeof(IFC2X3.IfcIdentifier), beamAS.GetSinglePartPositionNumber(), unit));
                    listProps.Add(PropertiesUtils.CreatePropertySingleValue("Slope", null, typeof(IFC2X3.IfcPlaneAngleMeasure), 0.0, unit));
                    listProps.Add(PropertiesUtils.CreatePropertySingleValue("IsExternal", null, typeof(IFC2X3.IfcBoolean), null, unit));
                    listProps.Add(PropertiesUtils.CreatePropertySingleValue("LoadBearing", null, typeof(IFC2X3.IfcBoolean), null, unit));
                    listProps.Add(PropertiesUtils.CreatePropertySingleValue("FireRating", null, typeof(IFC2X3.IfcLabel), null, unit));
                }

                IFC2X3.IfcPropertySetDefinition propDef = null;
                // The type checks follow the same grouping as the property lists above, so each
                // set receives the matching properties.
                if(ifcElem is IFC2X3.IfcBeam) propDef = PropertiesUtils.CreatePropertySet("Pset_BeamCommon", null, listProps);
                else if(ifcElem is IFC2X3.IfcMember) propDef = PropertiesUtils.CreatePropertySet("Pset_MemberCommon", null, listProps);
                else if(ifcElem is IFC2X3.IfcColumn) propDef = PropertiesUtils.CreatePropertySet("Pset_ColumnCommon", null, listProps);
                // propDef is null only when the product is none of the three types, and then no
                // relation is created.
                if(propDef != null)
                {
                    List<IFC2X3.IfcObject> objs = new List<IFC2X3.IfcObject>();
                    objs.Add(ifcElem);
                    RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, objs, propDef);
                }
            }
        }

        /// <summary>
        /// Builds an arbitrary profile from the section's polygon outlines, for sections without a
        /// parametric mapping. One outer loop gives a single closed profile, with voids when inner
        /// loops exist. Several outer loops give a composite with one sub-profile per region, but
        /// only when the number of per-region inner loop groups equals the outer loop count.
        /// Otherwise null is returned.
        /// </summary>
        private static IFC2X3.IfcProfileDef GetCustomProfileDef(Profiles.ProfileType profType)
        {
            IFC2X3.IfcProfileDef profDefinition = null;

            Geometry.Polyline3d[] anOuterPolylines;
            profType.GetOuterAugPolygons(true, 0.1, true, out anOuterPolylines);
            // With one region, the flat inner-polygon overload is used, and every inner loop is a
            // hole of that one region.
            if(1 == anOuterPolylines.Length)
            {
                Geometry.Polyline3d[] anInnerPolylines;
                profType.GetInnerAugPolygons(true, 0.1, true, out anInnerPolylines);
                if (0 != anInnerPolylines.Length)
                {
                    // The void variant derives from the closed variant in IFC, so the cast below
                    // works for both branches and the outer curve is assigned in one place.
                    IFC2X3.IfcArbitraryProfileDefWithVoids profDef = new IFC2X3.IfcArbitraryProfileDefWithVoids();

                    profDef.InnerCurves = new List<IFC2X3.IfcCurve>();
                    foreach (Geometry.Polyline3d poly in anInnerPolylines)
                    {
                        profDef.InnerCurves.Add(Extensions.GetIfcCurve(poly, true));
                    }
                    profDefinition = profDef;
                }
                else
                {
                    profDefinition = new IFC2X3.IfcArbitraryClosedProfileDef();
                }
                if(null != profDefinition)
                {
                    ((IFC2X3.IfcArbitraryClosedProfileDef)profDefinition).OuterCurve = Extensions.GetIfcCurve(anOuterPolylines[0], true);
                }
            }
            else
            {
                // Here the inner loops come grouped per region; group i belongs to outer loop i.
                Geometry.Polyline3d[][] anViniestInnerPolylines;
                profType.GetInnerAugPolygons(true, 0.1, true, out anViniestInnerPolylines);
                int nRegionsCount = anOuterPolylines.Length;
                if (nRegionsCount == anViniestInnerPolylines.Length)
                {
                    IFC2X3.IfcCompositeProfileDef profDef = new IFC2X3.IfcCompositeProfileDef();
                    profDef.Profiles = new List<IFC2X3.IfcProfileDef>();
                    // Each region becomes its own closed or voided sub-profile, built the same way
                    // as in the single-region case.
                    for (int i = 0; i < nRegionsCount; ++i)
                    {
                        IFC2X3.IfcProfileDef singleProfile = null;
                        if (0 != anViniestInnerPolylines[i].Length)
                        {
                            IFC2X3.IfcArbitraryProfileDefWithVoids singleProfileDef = new IFC2X3.IfcArbitraryProfileDefWithVoids();
                            singleProfileDef.InnerCurves = new List<IFC2X3.IfcCurve>();
                            foreach (Geometry.Polyline3d poly in anViniestInnerPolylines[i])
                            {
                                singleProfileDef.InnerCurves.Add(Extensions.GetIfcCurve(poly, true));
                            }
                            singleProfile = singleProfileDef;
                        }
                        else
                        {
                            singleProfile = new IFC2X3.IfcArbitraryClosedProfileDef();
                        }
                        if(null != singleProfile)
                        {
                            ((IFC2X3.IfcArbitraryClosedProfileDef)singleProfile).OuterCurve = Extensions.GetIfcCurve(anOuterPolylines[i], true);
                        }
                        if(null != singleProfile)
                        {
                            profDef.Profiles.Add(singleProfile);
                        }
                    }

                    profDefinition = profDef;
                }
            }

            return profDefinition;
        }

        
        /// <summary>
        /// Maps a section's DSTV values to an IFC2x3 parametric profile, with the section type
        /// selecting the profile class and the dimensions copied across. Symmetric shapes sit at
        /// the origin. Angles, channels and tees are placed at the centre of their bounding box,
        /// offset by EY or EZ. USER, Custom and any unlisted type fall back to the polygon-based
        /// custom profile.
        /// </summary>
        public static IFC2X3.IfcProfileDef GetProfileDefinition(Profiles.ProfileType profType)
        {
            IFC2X3.IfcProfileDef profDefinition = null;

            Profiles.ProfileDSTVValues profDSTVvals = profType.GetDSTVValues();
            
            switch (profDSTVvals.DSTVType)
            {
                case Profiles.ProfileDSTVValues.eDSTVType.I:
                case Profiles.ProfileDSTVValues.eDSTVType.IPE:
                case Profiles.ProfileDSTVValues.eDSTVType.DelTa:
                    // I, IPE and DelTa sections share the I-shape mapping, centred on the origin.
                    IFC2X3.IfcIShapeProfileDef iProfDef = new IFC2X3.IfcIShapeProfileDef();
                    iProfDef.OverallWidth = profDSTVvals.B1;
                    iProfDef.WebThickness = profDSTVvals.TS;
                    iProfDef.OverallDepth = profDSTVvals.H1;
                    iProfDef.FlangeThickness = profDSTVvals.TG;
                    iProfDef.FilletRadius = profDSTVvals.R1;
                    iProfDef.Position = new IFC2X3.IfcAxis2Placement2D();
                    iProfDef.Position.Location = new IFC2X3.IfcCartesianPoint(0.0, 0.0);
                    profDefinition = iProfDef;
                    break;

                case Profiles.ProfileDSTVValues.eDSTVType.L:
                    IFC2X3.IfcLShapeProfileDef lProfDef = new IFC2X3.IfcLShapeProfileDef();
                    lProfDef.Depth = profDSTVvals.H1;
                    lProfDef.Width = profDSTVvals.B1;
                    lProfDef.Thickness = profDSTVvals.TG;
                    lProfDef.FilletRadius = profDSTVvals.R1;
                    lProfDef.EdgeRadius = profDSTVvals.R2;
                    lProfDef.Position = new IFC2X3.IfcAxis2Placement2D();

                    // For the L section the placement is the centre of the bounding box, found by
                    // offsetting the corner by the EY and EZ values. For example, with EY=20,
                    // EZ=30, H1=100 and B1=80, the corner is (-20,-30) and the centre is (20,20).
                    Geometry.Point2d LBottomLeft = new Geometry.Point2d(-profDSTVvals.EY, -profDSTVvals.EZ);
                    Geometry.Point2d RTopRight = new Geometry.Point2d(LBottomLeft.x + profDSTVvals.B1, LBottomLeft.y + profDSTVvals.H1);
                    Geometry.Point2d profileLocation = new Geometry.Point2d((LBottomLeft.x + RTopRight.x) / 2.0, (LBottomLeft.y + RTopRight.y) / 2.0);
                    lProfDef.Position.Location = profileLocation.ToIfcCartesianPoint();
                    
                    profDefinition = lProfDef;
                    break;

                case Profiles.ProfileDSTVValues.eDSTVType.UNP:
                    IFC2X3.IfcUShapeProfileDef cProfDef = new IFC2X3.IfcUShapeProfileDef();
                    cProfDef.Depth = profDSTVvals.H1;
                    cProfDef.FlangeWidth = profDSTVvals.B1;
                    cProfDef.WebThickness = profDSTVvals.TS;
                    cProfDef.FlangeThickness = profDSTVvals.TG;
                    cProfDef.FilletRadius = profDSTVvals.R1;
                    cProfDef.EdgeRadius = profDSTVvals.R2;
                    cProfDef.FlangeSlope = profDSTVvals.ALPHA_G;
                    cProfDef.Position = new IFC2X3.IfcAxis2Placement2D();
                    // The channel box runs from -EZ to B1-EZ horizontally and is centred
                    // vertically, so its centre is (B1/2 - EZ, 0). With B1=80, EZ=20 and H1=200,
                    // the corners are (-20,-100) and (60,100), giving (20,0).
                    Geometry.Point2d UBottomLeft = new Geometry.Point2d(-profDSTVvals.EZ, -profDSTVvals.H1 / 2.0);
                    Geometry.Point2d URTopRight = new Geometry.Point2d(UBottomLeft.x + profDSTVvals.B1, UBottomLeft.y + profDSTVvals.H1);
                    Geometry.Point2d profileULocation = new Geometry.Point2d((UBottomLeft.x + URTopRight.x) / 2.0, (UBottomLeft.y + URTopRight.y) / 2.0);
                    cProfDef.Position.Location = profileULocation.ToIfcCartesianPoint();
                    profDefinition = cProfDef;
                    break;

                case Profiles.ProfileDSTVValues.eDSTVType.UPE:
                    IFC2X3.IfcCShapeProfileDef ufcProfDef = new IFC2X3.IfcCShapeProfileDef();
                    ufcProfDef.Depth = profDSTVvals.H1;
                    ufcProfDef.Width = profDSTVvals.B1;
                    ufcProfDef.WallThickness = profDSTVvals.TS;
                    ufcProfDef.Girth = profDSTVvals.TG;
                    ufcProfDef.InternalFilletRadius = profDSTVvals.R1;
                    ufcProfDef.Position = new IFC2X3.IfcAxis2Placement2D();
                    // Same box-centre rule as the UNP case, giving (B1/2 - EZ, 0).
                    Geometry.Point2d LUBottomLeft = new Geometry.Point2d(-profDSTVvals.EZ, -profDSTVvals.H1 / 2.0);
                    Geometry.Point2d LURTopRight = new Geometry.Point2d(LUBottomLeft.x + profDSTVvals.B1, LUBottomLeft.y + profDSTVvals.H1);
                    Geometry.Point2d profileLULocation = new Geometry.Point2d((LUBottomLeft.x + LURTopRight.x) / 2.0, (LUBottomLeft.y + LURTopRight.y) / 2.0);
                    ufcProfDef.Position.Location = profileLULocation.ToIfcCartesianPoint();
                    profDefinition = ufcProfDef;
                    break;

                case Profiles.ProfileDSTVValues.eDSTVType.T:
                    IFC2X3.IfcTShapeProfileDef tProfDef = new IFC2X3.IfcTShapeProfileDef();
                    tProfDef.Depth = profDSTVvals.B1;
                    tProfDef.FlangeWidth = profDSTVvals.H1;
                    tProfDef.WebThickness = profDSTVvals.TG;
                    tProfDef.FlangeThickness = profDSTVvals.TS;
                    tProfDef.FilletRadius = profDSTVvals.R1;
                    tProfDef.FlangeEdgeRadius = profDSTVvals.R2;
                    tProfDef.WebEdgeRadius = profDSTVvals.R3;
                    tProfDef.WebSlope = profDSTVvals.ALPHA_S;
                    tProfDef.FlangeSlope = profDSTVvals.ALPHA_G;
                    tProfDef.Position = new IFC2X3.IfcAxis2Placement2D();

                    // The T box spans H1 horizontally around zero and ends at EZ vertically, so
                    // its centre is (0, EZ - B1/2). With H1=100, B1=50 and EZ=35, the corners are
                    // (-50,-15) and (50,35), giving (0,10).
                    Geometry.Point2d TBottomLeft = new Geometry.Point2d(-profDSTVvals.H1 / 2.0, profDSTVvals.EZ - profDSTVvals.B1);
                    Geometry.Point2d TTopRight = new Geometry.Point2d(TBottomLeft.x + profDSTVvals.H1, TBottomLeft.y + profDSTVvals.B1);
                    Geometry.Point2d profileTLocation = new Geometry.Point2d((TBottomLeft.x + TTopRight.x) / 2.0, (TBottomLeft.y + TTopRight.y) / 2.0);
                    tProfDef.Position.Location = profileTLocation.ToIfcCartesianPoint();

                    profDefinition = tProfDef;
                    break;
                case Profiles.ProfileDSTVValues.eDSTVType.RUNDSTAB:
                    IFC2X3.IfcCircleProfileDef cirProfDef = new IFC2X3.IfcCircleProfileDef();
                    // Round sections take H1 as the diameter, so the radius is half of it; the
                    // hollow case below does the same.
                    cirProfDef.Radius = profDSTVvals.H1 / 2.0;
                    cirProfDef.Position = new IFC2X3.IfcAxis2Placement2D();
                    cirProfDef.Position.Location = new IFC2X3.IfcCartesianPoint(0.0, 0.0);
                    profDefinition = cirProfDef;
                    break;
                case Profiles.ProfileDSTVValues.eDSTVType.ROHRProfile:
                case Profiles.ProfileDSTVValues.eDSTVType.TUBE:
                    IFC2X3.IfcCircleHollowProfileDef cirHollProfDef = new IFC2X3.IfcCircleHollowProfileDef();
                    cirHollProfDef.Radius = profDSTVvals.H1 / 2.0;
                    cirHollProfDef.WallThickness = profDSTVvals.TS;
                    cirHollProfDef.Position = new IFC2X3.IfcAxis2Placement2D();
                    cirHollProfDef.Position.Location = new IFC2X3.IfcCartesianPoint(0.0, 0.0);
                    profDefinition = cirHollProfDef;
                    break;
                case Profiles.ProfileDSTVValues.eDSTVType.RHS:
                case Profiles.ProfileDSTVValues.eDSTVType.Kantrohr:
                    IFC2X3.IfcRectangleHollowProfileDef rectHollProfDef = new IFC2X3.IfcRectangleHollowProfileDef();
                    // Hollow and solid rectangles put H1 on Y and B1 on X, centred at the origin.
                    rectHollProfDef.YDim = profDSTVvals.H1;
                    rectHollProfDef.XDim = profDSTVvals.B1;
                    rectHollProfDef.WallThickness = profDSTVvals.TS;
                    rectHollProfDef.InnerFilletRadius = profDSTVvals.R3;
                    rectHollProfDef.OuterFilletRadius = profDSTVvals.R2;
                    rectHollProfDef.Position = new IFC2X3.IfcAxis2Placement2D();
                    rectHollProfDef.Position.Location = new IFC2X3.IfcCartesianPoint(0.0, 0.0);
                    profDefinition = rectHollProfDef;
                    break;
                case Profiles.ProfileDSTVValues.eDSTVType.FL:
                case Profiles.ProfileDSTVValues.eDSTVType.CRS:
                    IFC2X3.IfcRectangleProfileDef rectProfDef = new IFC2X3.IfcRectangleProfileDef();
                    rectProfDef.YDim = profDSTVvals.H1;
                    rectProfDef.XDim = profDSTVvals.B1;
                    rectProfDef.Position = new IFC2X3.IfcAxis2Placement2D();
                    rectProfDef.Position.Location = new IFC2X3.IfcCartesianPoint(0.0, 0.0);
                    profDefinition = rectProfDef;
                    break;

                case Profiles.ProfileDSTVValues.eDSTVType.USER:
                case Profiles.ProfileDSTVValues.eDSTVType.Custom:
                    profDefinition = GetCustomProfileDef(profType);
                    break;

                // Section types without a parametric mapping are exported from their outlines,
                // just like user and custom sections.
                default:
                    profDefinition = GetCustomProfileDef(profType);
                    break;
            }			

			// Set after the switch so the result of every branch is marked as an area profile.
			profDefinition.ProfileType = IFC2X3.IfcProfileTypeEnum.AREA;
			return profDefinition;
        }

        /// <summary>
        /// Returns the Z axis of the beam's raw profile-to-world matrix, not the mirror-corrected
        /// one. If the wrapped object is not a beam, Vector3d.kIdentity is returned.
        /// </summary>
        protected Geometry.Vector3d GetBeamAxisDirectionAtStart()
        {
            Geometry.Vector3d axis = Geometry.Vector3d.kIdentity;
            OBMG.Beam beamAS = this.ASObject as OBMG.Beam;
            if(beamAS != null)
            {
                Geometry.Matrix3d beamTransformationMatrix = beamAS.GetMatProfToWCS(); //Profile coordinates to world coordinates (WCS)
                Geometry.Point3d beamWorldOrigin;
                Geometry.Vector3d beamAxeX, beamAxeY, beamAxeZ;
                beamTransformationMatrix.GetCoordSystem(out beamWorldOrigin, out beamAxeX, out beamAxeY, out beamAxeZ);
                axis = beamAxeZ;
                
            }
            return axis;
        }

        /// <summary>
        /// Reports beam as the element type this converter handles.
        /// </summary>
        public override CADAccess.FilerObject.eObjectType GetElementType() 
        {
            return CADAccess.FilerObject.eObjectType.kDbBeam;
        }
    }

    /// <summary>
    /// Coordination-view converter. It chooses beam, column or member from the axis direction, and
    /// adds a profile property set on top of the base properties.
    /// </summary>
    internal class BeamConverterCoordinationView : BeamConverter
    {
        public BeamConverterCoordinationView(OBMG.Beam obj) : base(obj)
        {
        }

        /// <summary>
        /// Classifies the axis against world Z using the context's tolerance. An axis perpendicular
        /// to Z gives IfcBeam, one parallel to Z gives IfcColumn, and any inclined axis gives
        /// IfcMember. The perpendicular test runs first.
        /// </summary>
        protected override IFC2X3.IfcProduct CreateIfcProduct()
        {
            IFC2X3.IfcElement beamIFC = null;
            Geometry.Vector3d beamAxis = GetBeamAxisDirectionAtStart();
            if (beamAxis.IsPerpendicularTo(Geometry.Vector3d.kZAxis, ContextIFC.Instance.Tol))
            {
                beamIFC = new IFC2X3.IfcBeam(); //IfcBeam
            }
            else if (beamAxis.IsParallelTo(Geometry.Vector3d.kZAxis, ContextIFC.Instance.Tol))
            {
                beamIFC = new IFC2X3.IfcColumn(); //IfcColumns    
            }
            else
            {
                beamIFC = new IFC2X3.IfcMember(); //IfcMember
            }
            return beamIFC;
        }
        /// <summary>
        /// Runs the base properties first, then relates the product to a profile property set under
        /// the relation name "profile".
        /// </summary>
        protected override void AddProperties(IFC2X3.IfcProduct ifcElem)
        {
            base.AddProperties(ifcElem);
            OBMG.Beam beamAS = this.ASObject as OBMG.Beam;
            string name = "profile";
            List<IFC2X3.IfcObject> objs = new List<IFC2X3.IfcObject>();
            objs.Add(ifcElem);
            RelDefinesByPropertiesIFC.SetRelDefinesByProperties(name, null, objs, GetProfileProperties(beamAS));
        }
        
        /// <summary>
        /// Builds a property set holding the beam's section type and section name as identifiers.
        /// It adds the set to the instance model before returning, so the caller only has to relate
        /// it.
        /// </summary>
        IFC2X3.IfcPropertySet GetProfileProperties(OBMG.Beam beam)
        {
            IFC2X3.IfcPropertySet propSet = new IFC2X3.IfcPropertySet();
            propSet.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(null);
            propSet.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
            propSet.Name = "ProfileProperties";
            propSet.Description = null;
            List<IFC2X3.IfcProperty> props = new List<IFC2X3.IfcProperty>();
            IFC2X3.IfcUnit unit = new IFC2X3.IfcUnit();
            props.Add(PropertiesUtils.CreatePropertySingleValue("SectionFamily", null, typeof(IFC2X3.IfcIdentifier), beam.ProfSectionType, unit));
            props.Add(PropertiesUtils.CreatePropertySingleValue("Section", null, typeof(IFC2X3.IfcIdentifier), beam.ProfSectionName, unit));
            propSet.HasProperties = props;

            EbInstanceModel.EarlyBindingInstanceModel.Add(propSet);
            return propSet;
        }
    }
}
