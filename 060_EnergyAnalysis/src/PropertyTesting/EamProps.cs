/*
 * Defines a set of property checks for a Revit energy analytical model. Each check takes the
 * document and an EnergyAnalysisDetailModel and returns problem strings; an empty result means the
 * property held. EAMProperties holds the quick checks. Most of them pass per-surface, per-space or
 * per-opening predicates to helpers from PropertyTestLibrary. The rest are the methods further
 * down, which walk the document with FilteredElementCollector and compare what they find against
 * the model's analytical spaces, surfaces and openings. SlowEAMProperties holds checks delegated
 * to SystemAnalysisProps, while two static regexes and the helpers NearlyEq, NotEq and Duplicates
 * are shared by several checks.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using EnergyAnalysis.PropertyTests;
using static PropertyTesting.PropertyTestLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Text.RegularExpressions;

namespace PropertyTesting
{
    using EAMPropChecker = Func<Document, EnergyAnalysisDetailModel, IEnumerable<string>>;

    // collection of random energy analytical model checks
    public class EamProps
    {
        /// <summary>
        /// Absolute tolerance for coordinate comparison; NearlyEq uses half of it, so two values
        /// count as equal when they differ by less than 5e-10.
        /// </summary>
        public static readonly double DOUBLE_EPS = 0.000000001;

        // according to api doc for this {get;set;}:
        // "The value must conform to the following pattern:
        // WWW-XX-Y-Z-A followed by an optional: -I-JJ where:
        // WWW is one of N, NE, E, SE, S, SW, W, NW, UP, DOWN
        // XX is surface number of the parent space
        // Y is "E" meaning exterior or "U" meaning unexposed
        // Z is "W" meaning wall, "C" meaning ceiling, "R" meaning roof, or "F" meaning floor
        // A is surface counter
        // -I is omitted or one of:
        // -W for window, -D for door, -O for opening
        // -JJ is counter for above"
        // 
        // ("is" => N: -I =~  "(-[WwDdOo]-[0-9]+)?" or {-W,-D,-O}-01)
        //
        // since parent space is based on sequence of machine assigned integers it is hard to 
        // introduce randomness outside of the context of a model

        static readonly Regex surfaceNameRegex = new Regex("^(N|NE|E|SE|S|SW|W|NW|N|T|B|X)-[0-9]+(-[0-9]+)?-(E|I|U)-(W|C|R|F)-[0-9]+(-(W|D|O)-[0-9]+)?$");
        /// <summary>
        /// Accepts six hyphen-separated groups of 8, 4, 4, 4, 12 and 8 characters, each a digit or
        /// a lowercase letter. SpacesCADObjectUniqueIdCheck uses it only to report a malformed id
        /// and still goes on to look that id up.
        /// </summary>
        static readonly Regex revitUUID = new Regex("^([0-9]|[a-z]){8}-([0-9]|[a-z]){4}-([0-9]|[a-z]){4}-([0-9]|[a-z]){4}-([0-9]|[a-z]){12}-([0-9]|[a-z]){8}$");

        public static readonly List<EAMProperty> EAMProperties = [

            new EAMProperty {
                // The first entry only asks whether the document holds any EnergyAnalysisZone at
                // all; each space's link to its zone is tested separately by AlwaysPointsToZone.
                // Further down, the two underground-opening entries overlap, the second also
                // rejecting openings hosted on a SlabOnGrade.
                Why = $"Should always have a zone",
                Check = AlwaysAZone,
            },
            new EAMProperty {
                Why = $"Zones should always have a non-empty name",
                Check = AllZonesShould(z => z.Name != null && z.Name.Length > 0)
            },
            new EAMProperty {
                Why = $"Originating elements should exist in the phase used to generate the energy model",
                TODO = "REVIT-224606",
                Check = OriginatingElementInPhase
            },
            new EAMProperty {
                Why = $"Every Space in the document should be in the EAM",
                Check = SpacesInEAMMatchSpacesInDoc
            },
            new EAMProperty {
                Why = $"Every Surface in the document should be in the EAM",
                Check = SurfacesInEAMMatchSurfacesInDoc
            },
            new EAMProperty {
                Why = $"Every Opening in the document should be in the EAM",
                Check = OpeningsInEAMMatchOpeningsInDoc
            },
            new EAMProperty {
                Why = $"data attached to material should be consistent",
                Check = MaterialsConsistent
            },
            new EAMProperty {
                Why = $"walls should have a wall like surface type, according to the api documentation",
                Check = WallHasWallLikeType
            },
            new EAMProperty {
                Why = $"SurfaceName should match its public api documentation",
                TODO = "REVIT-219104",
                Check = AllSurfacesShould(surface => surfaceNameRegex.IsMatch(surface.SurfaceName)),
            },
            new EAMProperty {
                Why = $"All Surfaces should contain exactly 1 geometric Face (until OpenStudio supports multiple poly loops)",
                Check = AllSurfacesShould(surface => {
                    // A default-constructed Options object is passed for the geometry request.
                    var geometry = surface.get_Geometry(new());
                    // The && order matters: First is only reached when Count is exactly 1, so an
                    // empty geometry result fails instead of throwing. The single object must then
                    // be a Solid with exactly one face.
                    return geometry.Count() == 1 && geometry.First() is Solid solid && solid.Faces.Size == 1;
                })
            },
            new EAMProperty {
                Why = $"All Surfaces should be planar",
                Check = AllSurfacesShould(surface => {
                    // Planarity is tested over every face of every geometry object, so a surface
                    // made of several solids passes only if all their faces are planar.
                    var geometry = surface.get_Geometry(new());
                    foreach (var geometricObject in geometry) {
                        // Unlike the one-face entry, this uses a direct cast to Solid rather than
                        // a type pattern, so the predicate assumes every geometry object is a
                        // Solid.
                        var solid = (Solid)geometricObject;
                        foreach (var face in solid.Faces) {
                            // The first non-planar face ends the search with false.
                            if (face is not PlanarFace) {
                                return false;
                            }
                        }
                    }
                    // Reached when no face failed, which includes a surface whose geometry is
                    // empty.
                    return true;
                })
            },
            new EAMProperty {
                Why = $"InteriorWall should be 'adjacent to two conditioned or unconditioned spaces' according to GreenBuildingXML_Ver7.03.xsd",
                Check = AllSurfacesShould(surface => surface.Type != gbXMLSurfaceType.InteriorWall || AdjacentSpaces(surface) == 2),
            },
            new EAMProperty {
                Why = $"ExteriorWall should be 'adjacent to one conditioned or unconditioned space' according to GreenBuildingXML_Ver7.03.xsd",
                Check = AllSurfacesShould(surface => surface.Type != gbXMLSurfaceType.ExteriorWall || AdjacentSpaces(surface) == 1),
            },
            new EAMProperty {
                Why = $"Roof should be 'adjacent to one conditioned or unconditioned space' according to GreenBuildingXML_Ver7.03.xsd",
                Check = AllSurfacesShould(surface => surface.Type != gbXMLSurfaceType.Roof || AdjacentSpaces(surface) == 1)
            },
            new EAMProperty {
                Why = $"Shade should 'not adjacent to any spaces' according to GreenBuildingXML_Ver7.03.xsd",
                Check = AllSurfacesShould(surface => surface.Type != gbXMLSurfaceType.Shade || AdjacentSpaces(surface) == 0)
            },
            new EAMProperty {
                Why = $"UndergroundWall should be 'adjacent to one conditioned or unconditioned space and earth (soil)' according to GreenBuildingXML_Ver7.03.xsd",
                Check = AllSurfacesShould(surface => surface.Type != gbXMLSurfaceType.UndergroundWall || AdjacentSpaces(surface) == 1)
            },
            new EAMProperty {
                Why = $"UndergroundSlab should be 'adjacent to one conditioned or unconditioned space and earth (soil)' according to GreenBuildingXML_Ver7.03.xsd",
                Check = AllSurfacesShould(surface => surface.Type != gbXMLSurfaceType.UndergroundSlab || AdjacentSpaces(surface) == 1)
            },
            new EAMProperty {
                Why = $"Ceiling should be 'adjacent to two conditioned or unconditioned spaces' according to GreenBuildingXML_Ver7.03.xsd",
                Check = AllSurfacesShould(surface => surface.Type != gbXMLSurfaceType.Ceiling || AdjacentSpaces(surface) == 2)
            },
            new EAMProperty {
                Why = $"UndergroundCeiling should be 'adjacent to one conditioned or unconditioned space and earth (soil)' according to GreenBuildingXML_Ver7.03.xsd",
                Check = AllSurfacesShould(surface => surface.Type != gbXMLSurfaceType.UndergroundCeiling || AdjacentSpaces(surface) == 1)
            },
            new EAMProperty {
                Why = $"SlabOnGrade should be 'adjacent to one conditioned or unconditioned space and earth (soil) ' according to GreenBuildingXML_Ver7.03.xsd",
                Check = AllSurfacesShould(surface => surface.Type != gbXMLSurfaceType.SlabOnGrade || AdjacentSpaces(surface) == 1)
            },
            new EAMProperty {
                Why = $"Tilt in range",
                Check = AllSurfacesShould(surface => 0 <= surface.Tilt && surface.Tilt <= Math.PI),
            },
            new EAMProperty {
                Why = $"SlabOnGrade should 'face down'",
                TODO = "REVIT-224605",
                Check = AllSurfacesShould(surface => surface.Type != gbXMLSurfaceType.SlabOnGrade || (0.5 <= surface.Tilt && surface.Tilt <= Math.PI))
            },
            new EAMProperty {
                Why = $"surface.GetPolyloops() should have a loop",
                Check = AllSurfacesShould(surface => surface.GetPolyloops().Count > 0),
            },
            new EAMProperty {
                Why = $"surface.GetPolyloops() should have 1 loop until open studio supports more",
                TODO = "REVIT-231346",
                Check = AllSurfacesShould(surface => surface.GetPolyloops().Count == 1)
            },
            new() {
                Why = $"surface.GetPolyloop() should have enough points for a surface",
                Check = AllSurfacesShould(surface => surface.GetPolyloops().All(loop => loop.GetPoints().Count >= 3)),
            },
            new() {
                Why = $"surface.GetPolyloops() should not have a loop with duplicate points",
                Check = AllSurfacesShould(surface => surface.GetPolyloops().All(loop => !Duplicates(loop.GetPoints()))),
            },
            new EAMProperty {
                Why = $"all surfaces should be not null and valid",
                Check = AllSurfacesShould(surface => surface != null && surface.IsValidObject),
            },
            new EAMProperty {
                Why = $"spaces should point to a valid zone",
                Check = AlwaysPointsToZone,
                TODO = "REVIT-224953(re-open?)",
            },
            new EAMProperty {
                Why = $"spaces should have some area",
                TODO = $"This might be ok?",
                Check = AllSpaces(Should<EnergyAnalysisSpace>(space => space.Area > 1e-6)),
            },
            new EAMProperty{
                Why = $"CADObjectUniqueId works as expected",
                Check = SpacesCADObjectUniqueIdCheck
            },
            new EAMProperty{
                Why = $"SpatialElementId works as expected",
                Check = SpatialElementIdCheck
            },
            new EAMProperty {
                Why = $"space.GetClosedShell() should have a loop in rooms and spaces mode",
                TODO = "REVIT-232458(re-open?)",
                Check = WithSetting(
                    setting => setting.AnalysisType == AnalysisMode.RoomsAndSpaces,
                    AllSpaces(Should<EnergyAnalysisSpace>(space => space.GetClosedShell().Count > 0))
                ),
            },
            new() {
                Why = $"space.GetClosedShell() loops should have enough points for a surface",
                Check = AllSpaces(Should<EnergyAnalysisSpace>(space => space.GetClosedShell().All(loop => loop.GetPoints().Count >= 3)))
            },
            new() {
                Why = $"space.GetClosedShell() should not have a loop with duplicate points",
                Check = AllSpaces(Should<EnergyAnalysisSpace>(space => space.GetClosedShell().All(loop => !Duplicates(loop.GetPoints()))))
            },
            new EAMProperty {
                Why = $"space.GetBoundary() should have a loop in rooms and spaces mode",
                Check = WithSetting(
                    setting => setting.AnalysisType == AnalysisMode.RoomsAndSpaces,
                    AllSpaces(Should<EnergyAnalysisSpace>(space => space.GetBoundary().Count > 0))
                ),
            },
            new() {
                Why = $"every space should have an OCCUPANCY SCHEDULE",
                Check = AllSpaces(Should<EnergyAnalysisSpace>(space => 
                    space.Document.GetElement(
                        space.Document.GetElement(space.GetHVACLoadType()
                        ).get_Parameter(BuiltInParameter.ANALYTICAL_OCCUPANCY_SCHEDULE).AsElementId()
                    ) is BuildingOperatingYearSchedule))
            },
            new() {
                Why = $"every space should have a LIGHTING SCHEDULE",
                Check = AllSpaces(Should<EnergyAnalysisSpace>(space => 
                    space.Document.GetElement(
                        space.Document.GetElement(space.GetHVACLoadType()
                        ).get_Parameter(BuiltInParameter.ANALYTICAL_LIGHTING_SCHEDULE).AsElementId()
                    ) is BuildingOperatingYearSchedule))
            },
            new() {
                Why = $"every space should have an POWER SCHEDULE",
                Check = AllSpaces(Should<EnergyAnalysisSpace>(space => 
                    space.Document.GetElement(
                        space.Document.GetElement(space.GetHVACLoadType()
                        ).get_Parameter(BuiltInParameter.ANALYTICAL_POWER_SCHEDULE).AsElementId()
                    ) is BuildingOperatingYearSchedule))
            },
            new() {
                Why = $"space.GetBoundary() loops should have enough points for a surface.",
                Check = AllSpaces(Should<EnergyAnalysisSpace>(space => space.GetBoundary().All(loop => loop.GetPoints().Count >= 3)))
            },
            new() {
                Why = $"space.GetBoundary() should not have a loop with duplicate points.",
                Check = AllSpaces(Should<EnergyAnalysisSpace>(space => space.GetBoundary().All(loop => !Duplicates(loop.GetPoints()))))
            },
            new EAMProperty {
                Why = $"exactly one of GetConstruction and GetWindowType should be null, according to our documentation",
                TODO = "REVIT-224606",
                Check = AllOpeningsShould(opening => (opening.GetConstruction() == null && opening.GetWindowType() != null) ||
                                                     (opening.GetConstruction() != null && opening.GetWindowType() == null)),
            },
            new() {
                Why = $"WindowTypeName should not be empty",
                Check = AllOpeningsShould(opening => opening.GetWindowType() == null || 0 < opening.GetWindowType().WindowTypeName.Length),
            },
            new() {
                Why = $"windowType.GetSolarHeatGainCoefficientsForSolarIndicientAngles() should be valid",
                Check = AllOpeningsShould(opening => opening.GetWindowType() == null || (opening.GetWindowType().GetSolarHeatGainCoefficientsForSolarIndicientAngles().All(anglevalue => 0 <= anglevalue.Key && anglevalue.Key <= 90 &&  0 <= anglevalue.Value && anglevalue.Value <= 1))),
            },
            new() {
                Why = $"ThermalTransmittance should be valid",
                Check = AllOpeningsShould(opening => opening.GetWindowType() == null || 0 <= opening.GetWindowType().ThermalTransmittance),
            },
            new() {
                Why = $"SolarHeatGainCoefficient should be valid",
                Check = AllOpeningsShould(opening => opening.GetWindowType() == null || 0 <= opening.GetWindowType().SolarHeatGainCoefficient),
            },
            new() {
                Why = $"Transmittance should be valid",
                Check = AllOpeningsShould(opening => opening.GetWindowType() == null || (0 <= opening.GetWindowType().Transmittance && opening.GetWindowType().Transmittance <= 1)),
            },
            new EAMProperty {
                Why = $"underground exposed surfaces should not host openings, Energy+ will fail",
                Check = AllOpeningsShould(opening => gbXMLSurfaceType.UndergroundWall != opening.GetAnalyticalSurface().Type && gbXMLSurfaceType.UndergroundSlab != opening.GetAnalyticalSurface().Type && (gbXMLSurfaceType.UndergroundCeiling != opening.GetAnalyticalSurface().Type)),
            },
            new EAMProperty {
                Why = $"underground exposed surfaces (Type) should not host openings, Energy+ will fail",
                Check = AllOpeningsShould(opening => !new List<gbXMLSurfaceType> {gbXMLSurfaceType.UndergroundWall, gbXMLSurfaceType.UndergroundSlab, gbXMLSurfaceType.SlabOnGrade, gbXMLSurfaceType.UndergroundCeiling}.Contains(opening.GetAnalyticalSurface().Type)),
            },
            new() {
                Why = $"opening.GetPolyloops() should have a loop.",
                Check = AllOpeningsShould(opening => opening.GetPolyloops().Count > 0),
            },
            new() {
                Why = $"opening.GetPolyloops() should have 1 loop until open studio supports more",
                TODO = "REVIT-231347",
                Check = AllOpeningsShould(opening => opening.GetPolyloops().Count == 1)
            },
            new() {
                Why = $"opening.GetPolyloops() loops should have enough points for a surface.",
                Check = AllOpeningsShould(opening => opening.GetPolyloops().All(loop => loop.GetPoints().Count >= 3)),
            },
            new() {
                Why = $"opening.GetPolyloops() should not have a loop with duplicate points.",
                Check = AllOpeningsShould(opening => opening.GetPolyloops().All(loop => !Duplicates(loop.GetPoints()))),
            },
        ];

        public static readonly List<EAMProperty> SlowEAMProperties = [
            new() {
                // The first two entries test the two export routes one at a time; the last two
                // relate the routes to each other.
                Why = $"OpenStudio can run from the API in the default configuration via Aim Export",
                TODO = "only works with NOBLEInSingleProcess debug mode",
                Check = EnergyAnalysis.PropertyTests.SystemAnalysisProps.CanRunOpenStudioWithAim,    
            },
            new() {
                Why = $"OpenStudio can run from the API in the default configuration via ATF Export",
                TODO = "only works with NOBLEInSingleProcess debug mode",
                Check = EnergyAnalysis.PropertyTests.SystemAnalysisProps.CanRunOpenStudioWithAtf,    
            },
            new() {
                Why = $"if legacy OpenStudio runs then it can also run via ATF Export (System analysis)",
                TODO = "only works with NOBLEInSingleProcess debug mode",
                Check = EnergyAnalysis.PropertyTests.SystemAnalysisProps.OpenStudioSucceedsWithAtfWhenAimDid,    
            },
            new() {
                Why = $"if legacy OpenStudio runs then it has similar numbers to ATF Export (System analysis)",
                TODO = "only works with NOBLEInSingleProcess debug mode",
                Check = EnergyAnalysis.PropertyTests.SystemAnalysisProps.OpenStudioHasSameOutputWithAtf,    
            },
        ];

        /// <summary>
        /// Resolves each analytical space's SpatialElementId back to an element and reports when
        /// that fails, when the element disagrees with the CADObjectUniqueId lookup, or when it is
        /// an unexpected kind. Allowed targets are the space itself (an EnergyAnalysisSpace whose
        /// Id must equal the SpatialElementId), a Room, or an MEP Space; anything else is reported
        /// with its runtime type.
        /// </summary>
        public static IEnumerable<string> SpatialElementIdCheck(Document revitDoc, EnergyAnalysisDetailModel energyModel) {
            // Problems are gathered into one list so that every space is examined even after an
            // earlier space has failed.
            var problems = new List<string>();
            foreach (EnergyAnalysisSpace eamSpace in energyModel.GetAnalyticalSpaces()) {
                var spatialElementId = eamSpace.SpatialElementId;
                var elementFromId = revitDoc.GetElement(spatialElementId);
                // A null lookup skips the remaining tests for this space, since they all need the
                // resolved element.
                if (elementFromId == null) {
                    problems.Add($"contrary to documentation {spatialElementId.Value} does not reconstitute an element");
                    continue;
                }
                // The unique-id lookup is only a cross-check here. If it resolves to nothing, no
                // problem is raised, because SpacesCADObjectUniqueIdCheck reports that case.
                var elementFromCADObjectUniqueId = revitDoc.GetElement(eamSpace.CADObjectUniqueId);
                if (elementFromCADObjectUniqueId != null && elementFromCADObjectUniqueId.Id != spatialElementId) {
                    problems.Add($" {spatialElementId.Value} references an different element than CADObjectUniqueId {SpaceInfo(eamSpace)}");
                }
                if (elementFromId is EnergyAnalysisSpace sourceSideSpace) {
                    // When the id leads back to an EnergyAnalysisSpace, it must be this same
                    // space. For example, space 501 whose SpatialElementId resolves to analytical
                    // space 502 is reported with the descriptions of both.
                    if (eamSpace.Id != spatialElementId) {
                        problems.Add($" {spatialElementId.Value} references an unexpected element {SpaceInfo(eamSpace)} !=  {SpaceInfo(sourceSideSpace)}");
                    }
                } else if (elementFromId is not Room && elementFromId is not Autodesk.Revit.DB.Mechanical.Space) {
                    problems.Add($" {spatialElementId.Value} references an unexpected type {elementFromId.GetType()}");
                }
            }
            // An empty list means every space resolved to an acceptable element that agrees with
            // its unique id.
            return problems;
        }
        
        /// <summary>
        /// Same walk as SpatialElementIdCheck but starting from CADObjectUniqueId, a string
        /// resolved with Document.GetElement(string). The format test and the lookup are
        /// independent: a string that fails the pattern is still looked up, so one space can yield
        /// both messages.
        /// </summary>
        public static IEnumerable<string> SpacesCADObjectUniqueIdCheck(Document revitDoc, EnergyAnalysisDetailModel energyModel) {
            var problems = new List<string>();
            foreach (EnergyAnalysisSpace eamSpace in energyModel.GetAnalyticalSpaces()) {
                var cADObjectUniqueId = eamSpace.CADObjectUniqueId;
                if (!revitUUID.IsMatch(cADObjectUniqueId)) {
                    problems.Add(" " + cADObjectUniqueId + " not a valid revit unique id  " + SpaceInfo(eamSpace));
                }
                // Without a resolved element none of the identity comparisons below can run, so a
                // null result records a problem and moves to the next space.
                var elementFromCADObjectUniqueId = revitDoc.GetElement(cADObjectUniqueId);
                if (elementFromCADObjectUniqueId == null) {
                    problems.Add("contrary to documentation " + cADObjectUniqueId + " does not reconstitute an element");
                    continue;
                }
                // When the unique id names an analytical space, it must be this one. This is
                // checked both by ElementId and by comparing the string with the space's own
                // UniqueId, so two separate messages are possible.
                if (elementFromCADObjectUniqueId is EnergyAnalysisSpace sourceSideSpace) {
                    if (sourceSideSpace.Id != eamSpace.Id) {
                        problems.Add($" {cADObjectUniqueId} references an unexpected element {SpaceInfo(eamSpace)} !=  {SpaceInfo(sourceSideSpace)}");
                    }
                    if (cADObjectUniqueId != eamSpace.UniqueId) {
                        problems.Add($" {cADObjectUniqueId} != {eamSpace.UniqueId} {SpaceInfo(eamSpace)} !=  {SpaceInfo(sourceSideSpace)}");
                    }
                } else if (elementFromCADObjectUniqueId is not Room && elementFromCADObjectUniqueId is not Autodesk.Revit.DB.Mechanical.Space) {
                    // Rooms and MEP spaces pass without further comparison; any other element type
                    // is reported by its runtime type name.
                    problems.Add($" {cADObjectUniqueId} references an unexpected type {elementFromCADObjectUniqueId.GetType()}");
                }
            }
            return problems;
        }

        // every space in revit should be in the eam
        public static IEnumerable<string> SpacesInEAMMatchSpacesInDoc(Document revitDoc, EnergyAnalysisDetailModel energyModel)
        {
            // this works better than FilteredElementCollector(revitDoc).WherePasses(...).FirstOrDefault() because it doesn't fail when there are no spaces
            List<ElementId> accumulator = new FilteredElementCollector(revitDoc).WherePasses(new ElementClassFilter(typeof(EnergyAnalysisSpace))).ToElementIds().ToList();
            // For each analytical space found in the document, confirms that the model lists one
            // with the same ElementId. Only presence in this direction is tested, so spaces
            // present in the model but absent from the document raise nothing.
            List<string> problems = new List<string>();
            foreach (var docSpaceId in accumulator)
            {
                // The class filter should already guarantee the type; a mismatch is reported as a
                // filter issue and the id is skipped.
                if (revitDoc.GetElement(docSpaceId) is not EnergyAnalysisSpace docSpace) {
                    problems.Add(" filter issue");
                    continue;
                }
                // GetAnalyticalSpaces is called again for every document id and scanned linearly,
                // so the work grows with the product of the two counts.
                if (!energyModel.GetAnalyticalSpaces().Where(eamSpace => eamSpace.Id == docSpaceId).Any()) {
                    problems.Add(" space id in doc missing from EAM: " + SpaceInfo(docSpace));
                }
            }
            return problems;
        }

        // every surface in revit should be in the eam 
        public static IEnumerable<string> SurfacesInEAMMatchSurfacesInDoc(Document revitDoc, EnergyAnalysisDetailModel energyModel)
        {
            // Same one-way presence test as for spaces, applied to EnergyAnalysisSurface elements
            // and GetAnalyticalSurfaces.
            List<ElementId> accumulator = new FilteredElementCollector(revitDoc).WherePasses(new ElementClassFilter(typeof(EnergyAnalysisSurface))).ToElementIds().ToList();
            List<string> problems = new List<string>();
            foreach (var docSurfaceId in accumulator)
            {
                if (revitDoc.GetElement(docSurfaceId) is not EnergyAnalysisSurface docSurface) {
                    problems.Add(" filter issue");
                    continue;
                }
                // Matching is by ElementId only; no surface property is compared.
                if (!energyModel.GetAnalyticalSurfaces().Where(eamSpace => eamSpace.Id == docSurfaceId).Any()) {
                    problems.Add(" surface id in doc missing from EAM: " + SurfaceInfo(docSurface));
                }
            }
            return problems;
        }
        
        // every opening in revit should be in the eam
        public static IEnumerable<string> OpeningsInEAMMatchOpeningsInDoc(Document revitDoc, EnergyAnalysisDetailModel energyModel)
        {
            // Same presence test for EnergyAnalysisOpening elements. The message is built inline
            // from the opening's name, type, opening type and originating element name rather than
            // from an info helper.
            List<ElementId> accumulator = new FilteredElementCollector(revitDoc).WherePasses(new ElementClassFilter(typeof(EnergyAnalysisOpening))).ToElementIds().ToList();
            List<string> problems = new List<string>();
            foreach (var docOpeningId in accumulator)
            {
                if (revitDoc.GetElement(docOpeningId) is not EnergyAnalysisOpening docOpening) {
                    problems.Add(" filter issue");
                    continue;
                }
                if (!energyModel.GetAnalyticalOpenings().Where(eamOpening => eamOpening.Id == docOpeningId).Any()) {
                    problems.Add($" opening id in doc missing from EAM :"
                      + $" {docOpening.OpeningName} {docOpening.Type}({docOpening.OpeningType}), {docOpening.OriginatingElementName}"
                      );
                }
            }
            return problems;
        }

        // every surface and opening in revit should still exist in the energy analytical settings settings phase
        // upstream information in the api documentation
        // ("OriginatingElementId" gives the projectphase associated with energy settings, so it seems the phase for the analytical model is config dependent
        // you can ask for any phase)
        public static IEnumerable<string> OriginatingElementInPhase(Document revitDoc, EnergyAnalysisDetailModel energyModel)
        {
            // The phase comes from the document's EnergyDataSettings, so the outcome depends on
            // which ProjectPhase those settings name.
            var energyDataSettings = EnergyDataSettings.GetEnergyDataSettings(revitDoc);
            List<string> problems = new List<string>();
            foreach (var eamRevitSurface in energyModel.GetAnalyticalSurfaces())
            {
                // Only the host element of OriginatingElementId is examined. If it resolves to
                // null, the null-conditional leaves phaseStatus null and the first condition below
                // is false, so the surface is skipped.
                var ForElementLookup = revitDoc.GetElement(eamRevitSurface.OriginatingElementId.HostElementId);
                var phaseStatus = ForElementLookup?.GetPhaseStatus(energyDataSettings.ProjectPhase);
                // Existing, New and Future count as present in the phase; any other status is
                // reported.
                if (ForElementLookup != null &&
                    phaseStatus != ElementOnPhaseStatus.Existing && 
                    phaseStatus != ElementOnPhaseStatus.New &&
                    phaseStatus != ElementOnPhaseStatus.Future)
                {
                    // The phase name is read by resolving ProjectPhase again, and GetPhaseStatus
                    // is called a second time to build the message.
                    problems.Add($" surface hosted to a an element that does not exist in the phase specified in energy settings({revitDoc.GetElement(energyDataSettings.ProjectPhase).Name}), GetPhaseStatus={ForElementLookup.GetPhaseStatus(energyDataSettings.ProjectPhase)}: {SurfaceInfo(eamRevitSurface)}");
                }
            }
            // Openings get the same host-phase test as surfaces, with the message built from
            // opening fields instead of SurfaceInfo.
            foreach (var eamRevitOpening in energyModel.GetAnalyticalOpenings())
            {
                var ForElementLookup = revitDoc.GetElement(eamRevitOpening.OriginatingElementId.HostElementId);
                var phaseStatus = ForElementLookup?.GetPhaseStatus(energyDataSettings.ProjectPhase);
                if (ForElementLookup != null &&
                    phaseStatus != ElementOnPhaseStatus.Existing &&
                    phaseStatus != ElementOnPhaseStatus.New &&
                    phaseStatus != ElementOnPhaseStatus.Future)
                {
                    problems.Add($" opening hosted to a an element that does not exist in the phase specified in energy settings({revitDoc.GetElement(energyDataSettings.ProjectPhase).Name}), GetPhaseStatus={ForElementLookup.GetPhaseStatus(energyDataSettings.ProjectPhase)}: {eamRevitOpening.OpeningName} {eamRevitOpening.Type}({eamRevitOpening.OpeningType}), {eamRevitOpening.OriginatingElementName}");
                }
            }
            return problems;
        }

        /// <summary>
        /// Tests the whole document for any EnergyAnalysisZone with OfClass and Any. The
        /// energyModel argument is not consulted, so a zone anywhere in the document satisfies the
        /// check.
        /// </summary>
        public static IEnumerable<string> AlwaysAZone(Document revitDoc, EnergyAnalysisDetailModel energyModel) {
            if(!new FilteredElementCollector(revitDoc).OfClass(typeof(EnergyAnalysisZone)).Any()){
               // Returns a single-message array on failure and an empty collection expression
               // otherwise.
               return ["no Autodesk.Revit.DB.Analysis.EnergyAnalysisZone"];
            }
            return [];
        }

        // not sure what to do in cases where zones are not matching. unspecified behavior?
        // every space should point to a zone
        public static IEnumerable<string> AlwaysPointsToZone(Document revitDoc, EnergyAnalysisDetailModel energyModel)
        {
            // Reads each analytical space's ZONE_APP_AREA_ANALYSIS parameter as an ElementId and
            // resolves it. The space fails when that yields nothing or an element that is not an
            // EnergyAnalysisZone.
            List<string> problems = new List<string>();
            foreach (var eamRevitSpace in energyModel.GetAnalyticalSpaces())
            {
                var parameter = eamRevitSpace.get_Parameter(BuiltInParameter.ZONE_APP_AREA_ANALYSIS);
                var zone = revitDoc.GetElement(parameter.AsElementId());
                if (zone == null || zone is not EnergyAnalysisZone)
                {
                    problems.Add("space does not point to a zone: " + SpaceInfo(eamRevitSpace));
                }
            }
            return problems;
        }

        // OpenStudio gets angry in a seemingly unpredictable fashion when these two numbers dont match
        // in practice the model upstream of openstudio was always zone 0 and the material was build from its
        // properties in EnergyMaterialAndConstructionsCache::createConstruction there is no 0 in case where constructions
        // are made from multiple layers so maybe the material isn't what's being checked
        // EnergyMaterial.Create is a black box
        public static IEnumerable<string> MaterialsConsistent(Document revitDoc, EnergyAnalysisDetailModel energyModel) {
            // Scans every EnergyAnalysisMaterial in the document, not only those used by the
            // model, for Thickness divided by ThermalConductivity being close to
            // ThermalResistance.
            List<string> problems = new List<string>();
            foreach (var element in new FilteredElementCollector(revitDoc).OfClass(typeof(EnergyAnalysisMaterial))) {
                var eamMaterial = (EnergyAnalysisMaterial)element;
                // Materials with a zero or NaN in any of the three values are skipped, which keeps
                // the division defined and avoids NaN comparisons. For example, Thickness 0.2 and
                // ThermalConductivity 0.5 give 0.4, so a ThermalResistance of 0.4005 passes
                // (difference 0.0005) while 0.402 fails.
                if ( eamMaterial.Thickness != 0.0
                  && !double.IsNaN(eamMaterial.Thickness)
                  && eamMaterial.ThermalResistance != 0.0
                  && !double.IsNaN(eamMaterial.ThermalResistance)
                  && eamMaterial.ThermalConductivity != 0.0
                  && !double.IsNaN(eamMaterial.ThermalConductivity)
                  && NotEq(eamMaterial.Thickness / eamMaterial.ThermalConductivity, eamMaterial.ThermalResistance)
                ) {
                    // The message repeats the computed quotient so the size of the mismatch is
                    // visible next to the stored resistance and the material name.
                    problems.Add($"Thickness={eamMaterial.Thickness} "
                      + $"/ ThermalConductivity={eamMaterial.ThermalConductivity} "
                      + $"= {eamMaterial.Thickness / eamMaterial.ThermalConductivity} "
                      + $"!= {eamMaterial.ThermalResistance} = ThermalResistance: {eamMaterial.MaterialName}"
                      );
                }
            }

            return problems;
        }

        // revit hosted to a wall should have a wall like type: no ceiling like there are currently
        public static IEnumerable<string> WallHasWallLikeType(Document revitDoc, EnergyAnalysisDetailModel energyModel) {
            // Surfaces whose originating host is in the Walls category must have one of these
            // types. Shade is included, so a shading surface produced by a wall passes.
            List<string> problems = new List<string>();
            var wallLike = new List<gbXMLSurfaceType> { gbXMLSurfaceType.InteriorWall, gbXMLSurfaceType.ExteriorWall, gbXMLSurfaceType.UndergroundWall, gbXMLSurfaceType.Shade };
            foreach (var eamSurface in energyModel.GetAnalyticalSurfaces()) {
                // Surfaces with no resolvable host element are skipped by the null test that
                // follows.
                var Element = revitDoc.GetElement(eamSurface.OriginatingElementId.HostElementId);
                // Category.BuiltInCategory is cast to BuiltInCategory before being compared with
                // OST_Walls.
                if (Element != null && (BuiltInCategory)Element.Category.BuiltInCategory == BuiltInCategory.OST_Walls && !wallLike.Contains(eamSurface.Type)) {
                    problems.Add($" surface produced by a wall does not have a wall like type, surface.Type = {eamSurface.Type}: {SurfaceInfo(eamSurface)}");
                }
            }
            return problems;
        }

        /// <summary>
        /// Symmetric absolute comparison with a tolerance of half DOUBLE_EPS. NearlyEq(1.0,
        /// 1.0000000003) is true (difference 3e-10), while NearlyEq(1.0, 1.000000001) is false
        /// (difference 1e-9).
        /// </summary>
        public static bool NearlyEq(double x, double y) {
            return Math.Abs(x - y) < DOUBLE_EPS / 2;
        }

        // manual data has a small discrepancy thats 0.0000000000000002220446049250313
        // OpenStudio gets angry when these dont match, we interpreted the api documentation to suggest there may be
        // code that produces negative thermal resistance because our data did so we introduced a numerical tolerance
        public static bool NotEq(double x, double y) {
            // Unlike NearlyEq, this returns true when the values differ, and it uses a far looser
            // absolute tolerance of 1e-3. NotEq(0.4, 0.4005) is false and NotEq(0.4, 0.402) is
            // true.
            return Math.Abs(x - y) >= 1e-03;
        }

        /// <summary>
        /// Reports whether any two points in the list coincide, meaning all three coordinates pass
        /// NearlyEq. Each unordered pair is compared once, so n points take n(n-1)/2 comparisons.
        /// </summary>
        public static bool Duplicates(IList<XYZ> points) {
            // Lists with zero or one point have no pairs and return false.
            for (int i = 0; i < points.Count(); i++) {
                for (int j = i + 1; j < points.Count(); j++) {
                    // All three coordinates must be within tolerance, so points that differ only
                    // in Z by 1e-3 count as distinct.
                    if (NearlyEq(points[i].X, points[j].X) && NearlyEq(points[i].Y, points[j].Y) && NearlyEq(points[i].Z, points[j].Z)) {
                        // Stops at the first coincident pair found; later pairs are not examined.
                        return true;
                    }
                }
            }
            return false;
        }

    }
}
