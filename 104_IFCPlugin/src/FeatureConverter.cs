/*
 * Turns Advance Steel feature objects attached to an element into IFC2X3 geometry.
 * BuildIfcFeatures opens each feature by id and combines its recipe matrix with the element's
 * inverse position. Extruding and beveling recipes go to CreateOpening, which emits one
 * IfcOpeningElement per profile. Cutting recipes go to CreateShotening, which chains half-space
 * clips onto the element's swept solid. The openings come back paired with a relation name;
 * AddToIFCRelVoid turns each pair into a void relation and makes the opening's placement relative
 * to the element. Every entity built here is registered in EarlyBindingInstanceModel as soon as it
 * is created.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Contours;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using EbInstanceModel;
using IFC2X3;
using System;
using System.Collections.Generic;

namespace IFCPlugin
{
    class FeatureConverter
    {
        /// <summary>
        /// Creates the features of the element
        /// </summary>
        /// <param name="fObj">The feature to be converted.</param>
        /// <param name="matFeatPosWCS">Matrix of feature position.</param>
        /// <param name="recipe">Recipe of the feature.</param>
        /// <param name="type">Type of feature.</param>
        /// <returns>List of IfcOpeningElement.</returns>
        public static List<IfcOpeningElement> CreateOpening(FilerObject fObj, Matrix3d matFeatPosWCS, IBodyRecipe recipe, string type)
        {
            // Holds one opening per recipe profile, in profile order.
            List<IfcOpeningElement> ifcOpeningList = new List<IfcOpeningElement>();
            // Set when the feature matrix mirrors; the extrusion direction is later negated
            // because of it.
            bool bIsMirrored = false;

            int profilesNum = recipe.Profiles.Length;
            // One placement per profile: a copy of the feature matrix when it does not mirror, or
            // a frame built from the profile's own geometry when it does.
            Matrix3d[] profilesPositions = new Matrix3d[profilesNum];

            // Else extrusion goes in the wrong direction (Warning for profile on the opposite side - compared to Advance Steel/Tekla)
            if (matFeatPosWCS.IsMirroring())
            {
                // Instead of placing profiles with the mirroring matrix, each profile is moved
                // into world coordinates by it and then re-expressed in a right-handed frame built
                // from its own vertices.
                bIsMirrored = true;
                Polyline3d[] profilesArrayTransformed = new Polyline3d[profilesNum];
                for (int i = 0; i < profilesNum; i++)
                {
                    // The profile is transformed with TransformBy and stored in the new array,
                    // which replaces recipe.Profiles after the loop.
                    Polyline3d profileTransformed = recipe.Profiles[i];
                    int numberOfPoints = profileTransformed.VertexCount;
                    // A profile with no vertices gives no frame, so its entries in both arrays are
                    // left unset.
                    if (numberOfPoints > 0)
                    {
                        profileTransformed.TransformBy(matFeatPosWCS);

                        Point3d profileRef0;
                        profileTransformed.GetVertexAt(0, out profileRef0);  // point A
                        // The frame's Z axis is the profile normal; X runs from vertex 0 toward
                        // vertex 1, or is any perpendicular of the normal for a one-vertex
                        // profile.
                        Vector3d normalizedNormal = profileTransformed.Normal.Normalize();
                        Vector3d normalizedVector1 = null;
                        if (numberOfPoints > 1)
                        {
                            Point3d profileRef1; //point B
                            profileTransformed.GetVertexAt(1, out profileRef1);
                            normalizedVector1 = (profileRef1 - profileRef0).Normalize();
                        }
                        else
                        {
                            normalizedVector1 = normalizedNormal.GetPerpVector();
                        }
                        // Y = Z × X completes a right-handed frame, e.g. normal (0,0,1) with first
                        // edge along (1,0,0) gives Y = (0,1,0).
                        Vector3d normalizedVector2 = normalizedNormal.CrossProduct(normalizedVector1);

                        profilesPositions[i] = new Matrix3d();
                        profilesPositions[i].SetCoordSystem(profileRef0, normalizedVector1, normalizedVector2, normalizedNormal);
                        // Applying the inverse frame brings the profile back to local coordinates
                        // with vertex 0 at the origin, so the frame alone carries its position.
                        profileTransformed.TransformBy(profilesPositions[i].GetInverse());
                        profilesArrayTransformed[i] = profileTransformed;
                    }
                }
                // The loop below reads the profiles from the recipe, so it sees these re-expressed
                // ones.
                recipe.Profiles = profilesArrayTransformed;
            }
            else
            {
                for (int i = 0; i < profilesNum; i++)
                {
                    // Without mirroring, every profile keeps its feature coordinates and uses a
                    // copy of the feature matrix as its placement.
                    profilesPositions[i] = new Matrix3d(matFeatPosWCS);
                }
            }

            // For each profile, open feature
            for (int i = 0; i < profilesNum; i++)
            {
                Polyline3d profile = recipe.Profiles[i];
                IfcOpeningElement ifcOpening = new IfcOpeningElement();
                // Each opening gets a fresh global id and the shared owner history from the IFC
                // context singleton.
                ifcOpening.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId();
                ifcOpening.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
                ifcOpening.Name = null; // In force with IFC2.0 (optional otherwise)
                ifcOpening.Description = null; // In force with IFC2.0 (optional otherwise)
                ifcOpening.ObjectType = type; // In force with IFC2.0                
                // PlacementRelTo stays null here; AddToIFCRelVoid later points it at the voided
                // element's placement.
                ifcOpening.ObjectPlacement = new IfcLocalPlacement
                {
                    PlacementRelTo = null,
                    RelativePlacement = new IfcAxis2Placement()
                    {
                        Value = profilesPositions[i].ToIfcAxis2Placement3D()
                    }
                };

                IfcProfileDef ifcProfile = null;

                // Check feature type. Do the "Plan" view is containing exact representation of the object (else the cut in "Plan" view could seems wrong).
                if (fObj is ConnectionHoleFeature)
                {
                    ConnectionHoleFeature hole = fObj as ConnectionHoleFeature;

                    // Get hole type
                    switch (hole.Hole.Type)
                    {
                        // We make the holes only for these few types of holes
                        case Hole.eHoleType.kRound:
                        case Hole.eHoleType.kSlotTent:
                        case Hole.eHoleType.kSlotButtonEnd:
                        case Hole.eHoleType.kSlotCircular:
                        case Hole.eHoleType.kSlotStandard:
                            {
                                // Round holes is a circle, else we save only a the border
                                if (profile.IsCircle)
                                {
                                    // For these hole types a circular profile becomes an
                                    // IfcCircleProfileDef whose center, radius and in-plane
                                    // direction come from the first vertex information entry; a
                                    // non-circular profile falls back to its outline curve.
                                    VertexInfo[] vertexInformation;
                                    vertexInformation = profile.VertexInformation;

                                    IfcAxis2Placement2D ifcAxis2Placement2D = new IfcAxis2Placement2D
                                    {
                                        Location = vertexInformation[0].Center.ToIfcCartesianPoint2D(),
                                        RefDirection = vertexInformation[0].Normal.GetPerpVector().ToIfcDirection2D()
                                    };

                                    IfcCircleProfileDef ifcCircle = new IfcCircleProfileDef
                                    {
                                        ProfileType = IfcProfileTypeEnum.AREA,
                                        ProfileName = null,
                                        Position = ifcAxis2Placement2D,
                                        Radius = vertexInformation[0].Radius
                                    };
                                    ifcProfile = ifcCircle;
                                }
                                else
                                {
                                    IfcArbitraryClosedProfileDef ifcArbitraryClosedProfileDef = new IfcArbitraryClosedProfileDef()
                                    {
                                        ProfileType = IfcProfileTypeEnum.AREA,
                                        ProfileName = null,
                                        OuterCurve = profile.GetIfcCurve()
                                    };
                                    ifcProfile = ifcArbitraryClosedProfileDef;
                                }

                                break;
                            }
                        // For the others types of holes we use the default representation type => Body, DIRECTRIX_CENTRE_LINE
                        case Hole.eHoleType.kEllipse:
                        case Hole.eHoleType.kRectangular:
                        case Hole.eHoleType.kCustomProfile:
                        // Ellipse, rectangular, custom and any unlisted hole types always export
                        // the outline curve.
                        default:
                            {
                                IfcArbitraryClosedProfileDef ifcArbitraryClosedProfileDef = new IfcArbitraryClosedProfileDef()
                                {
                                    ProfileType = IfcProfileTypeEnum.AREA,
                                    ProfileName = null,
                                    OuterCurve = profile.GetIfcCurve()
                                };
                                ifcProfile = ifcArbitraryClosedProfileDef;
                                break;
                            }
                    }
                }
                else
                {
                    // Openings : OuterCurve
                    IfcArbitraryClosedProfileDef ifcArbitraryClosedProfileDef = new IfcArbitraryClosedProfileDef()
                    {
                        ProfileType = IfcProfileTypeEnum.AREA,
                        ProfileName = null,
                        OuterCurve = profile.GetIfcCurve()
                    };
                    ifcProfile = ifcArbitraryClosedProfileDef;
                }

                // The profile is swept from the placement origin along the recipe's extrusion
                // vector. Depth is the vector's length, and the direction is negated for mirrored
                // features: e.g. (0,0,20) gives depth 20 along +Z, or along -Z when mirrored.
                IfcExtrudedAreaSolid ifcExtrudedAreaSolid = new IfcExtrudedAreaSolid
                {
                    SweptArea = ifcProfile,
                    Position = new IfcAxis2Placement3D(new IfcCartesianPoint(0, 0, 0)),
                    ExtrudedDirection = bIsMirrored ? (-recipe.ExtrusionDirection).ToIfcDirection() : recipe.ExtrusionDirection.ToIfcDirection(),
                    Depth = (IfcPositiveLengthMeasure)recipe.ExtrusionDirection.GetLength()
                };
                // Each opening carries a single Body representation of type SweptSolid holding
                // that one extrusion.
                IfcShapeRepresentation ifcShapeRepresentationBoundingBox = new IfcShapeRepresentation
                {
                    ContextOfItems = ContextIFC.Instance.IfcGeometricRepresentationContext,
                    RepresentationIdentifier = "Body",
                    RepresentationType = "SweptSolid",
                    Items = new List<IfcRepresentationItem>()
                };
                ifcShapeRepresentationBoundingBox.Items.Add(ifcExtrudedAreaSolid);

                ifcOpening.Representation = new IfcProductDefinitionShape
                {
                    Name = null, // In force with IFC2.0
                    Description = null, // In force with IFC2.0
                    Representations = new List<IfcRepresentation>()
                };
                ifcOpening.Representation.Representations.Add(ifcShapeRepresentationBoundingBox);

                ifcOpening.Tag = null; //In force with IFC2.0
                // The opening is registered in the instance model and returned; its void relation
                // is created separately by AddToIFCRelVoid.
                EarlyBindingInstanceModel.Add(ifcOpening);
                ifcOpeningList.Add(ifcOpening);
            }
            return ifcOpeningList;
        }

        /// <summary>
        /// Creation of IfcBooleanClippingResult
        /// </summary>
        /// <param name="matFeatPlacement">The plane to use for clipping.</param>
        /// <param name="bFirstTime">First Time the shape is clipped</param>
        /// <param name="booleanClippingResult">Result if First Time is false.</param>
        /// <param name="extrudedSolid">Shape to clip if First Time is true.</param>
        /// <returns>ifcBooleanClippingResult.</returns>
        public static IfcBooleanClippingResult CreateShotening(Matrix3d matFeatPlacement, bool bFirstTime, IfcBooleanClippingResult booleanClippingResult, IfcSweptAreaSolid extrudedSolid)
        {
            //Creation of IfcBooleanClippingResult
            IfcBooleanClippingResult ifcBooleanClippingResult;

            // The half-space is bounded by the plane whose position and orientation come from
            // matFeatPlacement; AgreementFlag is set to true for every cut.
            IfcHalfSpaceSolid ifcHalfSpaceSolid =
                new IfcHalfSpaceSolid
                {
                    BaseSurface = new IfcPlane
                    {
                        Position = matFeatPlacement.ToIfcAxis2Placement3D()
                    },
                    AgreementFlag = true
                };

            // On the first cut the caller's empty result object is filled in, with the swept solid
            // as its first operand. Later cuts wrap the previous result in a new node, so cuts
            // form a chain: e.g. two cuts give (solid − H1) − H2, and the outer node is returned.
            if (bFirstTime)
            {
                ifcBooleanClippingResult = booleanClippingResult;
                ifcBooleanClippingResult.FirstOperand = new IfcBooleanOperand { Value = extrudedSolid };
            }
            else
            {
                ifcBooleanClippingResult = new IfcBooleanClippingResult();
                ifcBooleanClippingResult.FirstOperand = new IfcBooleanOperand { Value = booleanClippingResult };
            }
            ifcBooleanClippingResult.Operator = IfcBooleanOperator.DIFFERENCE;
            ifcBooleanClippingResult.SecondOperand = new IfcBooleanOperand() { Value = ifcHalfSpaceSolid };
            // Every node, including intermediate ones, is added to the model; the caller keeps
            // only the one returned last.
            EarlyBindingInstanceModel.Add(ifcBooleanClippingResult);
            return ifcBooleanClippingResult;
        }

        /// <summary>
        /// Adds the elements in the IfcRelVoid representation.
        /// </summary>
        /// <param name="ifcElem">The ifc elem.</param>
        /// <param name="openingsList">The openings list.</param>
        public static void AddToIFCRelVoid(IfcElement ifcElem, IEnumerable<Tuple<IfcFeatureElementSubtraction, string>> openingsList)
        {
            // A null list adds no relations.
            if (openingsList != null)
            {
                foreach (var op in openingsList)
                {
                    // Each pair yields one IfcRelVoidsElement named after the pair's label, e.g.
                    // "Contour Cut" or "Hole". The opening's local placement is then made relative
                    // to the element's placement.
                    IfcRelVoidsElement ifcRelVoidsElement = new IfcRelVoidsElement
                    {
                        GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(),
                        OwnerHistory = ContextIFC.Instance.IfcOwnerHistory,
                        Name = (IfcLabel)op.Item2,
                        RelatingBuildingElement = ifcElem,
                        RelatedOpeningElement = op.Item1
                    };

                    (op.Item1.ObjectPlacement as IfcLocalPlacement).PlacementRelTo = ifcElem.ObjectPlacement;
                    EarlyBindingInstanceModel.Add(ifcRelVoidsElement);
                }
            }
        }

        /// <summary>
        /// Build IFC features.
        /// </summary>
        /// <param name="feats">The feats.</param>
        /// <param name="matPosInverse">The mat position inverse.</param>
        /// <param name="bParentIsMirrored">if set to <c>true</c> [b parent is mirrored].</param>
        /// <param name="shapeRepresentation">The shape representation.</param>
        /// <param name="extrudedSolid">The extruded solid.</param>
        /// <returns>IEnumerable of IfcFeatureElementSubtraction.</returns>
        public static IEnumerable<Tuple<IfcFeatureElementSubtraction, string>> BuildIfcFeatures(IEnumerable<ObjectId> feats, Matrix3d matPosInverse, bool bParentIsMirrored, IfcShapeRepresentation shapeRepresentation, IfcSweptAreaSolid extrudedSolid)
        {
            List<Tuple<IfcFeatureElementSubtraction, string>> listeOpening = new List<Tuple<IfcFeatureElementSubtraction, string>>();
            // Starts as an empty node that the first cutting feature fills in through
            // CreateShotening. Each later cut replaces it with the new outer node of the chain.
            IfcBooleanClippingResult ifcBooleanClippingResult = new IfcBooleanClippingResult();
            // Stays true until the first cutting recipe, so only that cut clips the bare
            // extrudedSolid.
            bool bFirstTime = true;
            foreach (ObjectId openingID in feats)
            {
                // Ids that do not open as a FeatureObject are skipped, as are features without a
                // recipe.
                FeatureObject feat =
                    DatabaseManager.Open(openingID) as FeatureObject;
                if (feat != null)
                {
                    IBodyRecipe recipe = feat.Recipe;
                    if (recipe != null)
                    {
                        Matrix3d matCoordFeat = recipe.Mat2WCS;
                        // The recipe's world matrix is combined with matPosInverse, and both
                        // CreateOpening and CreateShotening receive this product.
                        Matrix3d matFeatPosWCS = matPosInverse * matCoordFeat;
                        // Extruding and beveling recipes become openings labelled "Contour Cut"
                        // and "Hole" respectively, cutting recipes become clips, and other recipe
                        // types are ignored.
                        switch (recipe.Type)
                        {
                            case eRecipeType.kExtruding:
                                {
                                    string type = "Opening";
                                    List<IfcOpeningElement> ifcOpeningList = CreateOpening(feat, matFeatPosWCS, recipe, type);
                                    foreach (IfcOpeningElement ifcOpening in ifcOpeningList)
                                    {
                                        listeOpening.Add(new Tuple<IfcFeatureElementSubtraction, string>(ifcOpening, "Contour Cut"));
                                    }
                                    break;
                                }
                            case eRecipeType.kBeveling:
                                {
                                    string type = "Opening";
                                    List<IfcOpeningElement> ifcOpeningList = CreateOpening(feat, matFeatPosWCS, recipe, type);
                                    foreach (IfcOpeningElement ifcOpening in ifcOpeningList)
                                    {
                                        listeOpening.Add(new Tuple<IfcFeatureElementSubtraction, string>(ifcOpening, "Hole"));
                                    }
                                    break;
                                }
                            case eRecipeType.kCutting:
                                {
                                    // This type marks that a clip was built; the check after the
                                    // loop reads it.
                                    shapeRepresentation.RepresentationType = "Clipping";
                                    ifcBooleanClippingResult = CreateShotening(matFeatPosWCS, bFirstTime, ifcBooleanClippingResult, extrudedSolid);
                                    bFirstTime = false;
                                    break;
                                }
                        }
                    }
                }
            }
            // After all features, the representation's items are replaced by the outermost
            // clipping node, which holds the swept solid as its innermost operand.
            if (shapeRepresentation.RepresentationType == "Clipping")
            {
                shapeRepresentation.Items = new List<IfcRepresentationItem> { ifcBooleanClippingResult };
            }
            // The openings are returned with their relation labels, in the pair type that
            // AddToIFCRelVoid accepts.
            return listeOpening;
        }
    }
}
