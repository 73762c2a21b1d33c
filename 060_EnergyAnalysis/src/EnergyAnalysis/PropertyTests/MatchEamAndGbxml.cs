/*
 * Compares a Revit energy analytical model with a gbXML file and returns one readable message per
 * mismatch. Check loads the file, binds the gb prefix and reads the length unit. It then runs its
 * passes in order: gbXML surfaces and openings by name, EAM spaces (area, volume, ids, zone, HVAC,
 * space type, schedules), gbXML spaces in Strict mode, EAM surfaces, and EAM openings. The space
 * pass records each matched gbXML space id, and the Strict space pass and the surface adjacency
 * checks read those ids, so the passes must keep this order. Static helpers compare CADObjectIds,
 * constructions, materials and polyloops, while the year-schedule helper reads Strict.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Mechanical;
using PropertyTesting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace EnergyAnalysis.PropertyTests
{
    public class MatchEamAndGbxml
    {
        /// <summary>
        /// When false, several checks are skipped: EAM spaces absent from gbXML, air-system and
        /// hot-water-loop names, gbXML spaces with no EAM match, azimuth on flat surfaces, polyloop
        /// points, and schedule and day-schedule names. Being init-only, it stays fixed once the
        /// instance is created.
        /// </summary>
        public bool Strict { get; init; }


        /// <summary>
        /// Returns every message gathered across the passes, so an empty list means nothing was
        /// found to differ. Mismatches become messages, but most lookups here use their result
        /// without a null test, so a gbXML element or attribute that a lookup expects and cannot
        /// find usually throws out of this method instead. revitDoc resolves element ids such as
        /// zones, equipment, systems and schedules.
        /// </summary>
        public IEnumerable<string> Check(Document revitDoc, EnergyAnalysisDetailModel energyModel, string fileName)
        {
            // Collects the messages in the order the passes produce them; this list is what the
            // method returns.
            var xml = new List<string>();

            XmlDocument doc = new XmlDocument();
            // Setting the resolver to null stops Load from fetching external DTDs or entities that
            // the file refers to.
            doc.XmlResolver = null;
            // Load throws on a missing file or malformed XML, and that exception is not caught
            // here.
            doc.Load(fileName);

            XmlNode root = doc.DocumentElement;
            // from https://learn.microsoft.com/en-us/dotnet/standard/data/xml/select-nodes-using-xpath-navigation#select-nodes-by-using-xmlnamespacemanager
            var nsmgr = new XmlNamespaceManager(doc.NameTable);
            // gbXML elements live in this namespace, so every XPath below uses the gb prefix; an
            // unprefixed name would match nothing in a namespaced document.
            nsmgr.AddNamespace("gb", "http://www.gbxml.org/schema");
            // Any lengthUnit other than exactly "Feet" makes the later area, volume, width, height
            // and polyloop checks convert Revit's foot-based values to metric. A missing gbXML
            // element or lengthUnit attribute throws here.
            var feet = root.SelectSingleNode("//gb:gbXML", nsmgr).Attributes["lengthUnit"].Value == "Feet";

            // Maps each EAM space id to the id attribute of the single gbXML Space whose Name
            // equals the space's ComposedName. Spaces with no match or several matches get no
            // entry, so later GetValueOrDefault calls yield null for them.
            var eamXmlSpaceIds = new Dictionary<ElementId, string>();
            // Maps a Revit schedule id to the gbXML schedule id first paired with it. The people,
            // lighting and equipment blocks share this map, so one Revit schedule used in two
            // roles must point at the same gbXML schedule. Each Revit schedule is compared in full
            // only the first time it is seen.
            var scheduleAssociation = new Dictionary<ElementId, string>();

            // First pass, gbXML to EAM: each named gbXML Surface must correspond to exactly one
            // EAM analytical surface with the same SurfaceName.
            foreach (XmlNode gbxmlSurface in root.SelectNodes("//gb:Surface", nsmgr))
            {
                var gbxmlSurfaceNameNode = gbxmlSurface.SelectSingleNode("gb:Name", nsmgr);
                if (gbxmlSurfaceNameNode != null)
                {
                    var surfaceName = gbxmlSurfaceNameNode.InnerText;

                    // A count other than one covers two cases: the surface is absent from the EAM,
                    // or two or more EAM surfaces share the name, which makes the pairing
                    // ambiguous.
                    if (energyModel.GetAnalyticalSurfaces().Where(surface => surfaceName == surface.SurfaceName).Count() != 1)
                    {
                        xml.Add($"gbXML surface missing(or duplicated) from EAM: "
                            + PropertyTestLibrary.NodeInfo(gbxmlSurface as XmlElement)
                            + " " + surfaceName);
                    }
                }
                else
                {
                    // Without a Name child the surface cannot be paired, so it is reported and not
                    // checked further.
                    xml.Add($"unnamed gbXML surface, so correspondence to EAM cannot be established: "
                    + PropertyTestLibrary.NodeInfo(gbxmlSurface as XmlElement));
                }
            }

            // Pairs openings the same way, matching on OpeningName with the same
            // count-other-than-one rule.
            foreach (XmlNode gbxmlOpening in root.SelectNodes("//gb:Opening", nsmgr))
            {
                var openingNameNode = gbxmlOpening.SelectSingleNode("gb:Name", nsmgr);
                if (openingNameNode != null)
                {
                    var openingName = openingNameNode.InnerText;

                    if (energyModel.GetAnalyticalOpenings().Where(opening => openingName == opening.OpeningName).Count() != 1)
                    {
                        xml.Add($"gbXML opening missing(or duplicated) from EAM: "
                        + openingName);
                    }
                }
                else
                {
                    xml.Add($"unnamed gbXML opening, so correspondence to EAM cannot be established: "
                        + PropertyTestLibrary.NodeInfo(gbxmlOpening as XmlElement));
                }
            }

            // Main pass, EAM to gbXML: each analytical space is paired with a gbXML Space by name.
            // Its area, volume, ids, zone, HVAC equipment, space type and schedules are then
            // compared.
            foreach (var analyticalSpace in energyModel.GetAnalyticalSpaces())
            {
                // Selects Name elements whose text equals the space's ComposedName, passed through
                // GbxmlProps.XPathLiteral before being placed in the expression. Every Name under
                // any Space is searched, so the count shows whether the name is absent, unique or
                // duplicated.
                var gbxmlAnalyticalSpaces = root.SelectNodes("//gb:Space/gb:Name[text() =" + GbxmlProps.XPathLiteral(analyticalSpace.ComposedName) + "]", nsmgr);
                // Zero matches is reported only in Strict mode; in both modes the space is skipped
                // and gets no entry in eamXmlSpaceIds.
                if (gbxmlAnalyticalSpaces.Count == 0)
                {
                    // the revit analysis does not seems to include all spaces that gbxml DOES
                    if (Strict)
                    {
                        xml.Add($"space not in gbXML: {PropertyTestLibrary.SpaceInfo(analyticalSpace)}");
                    }
                    continue;
                }
                else if (gbxmlAnalyticalSpaces.Count > 1)
                {
                    // A duplicated name makes the pairing ambiguous, so the space is reported and
                    // skipped without recording an id.
                    xml.Add($"space appears too many times in gbXML {gbxmlAnalyticalSpaces.Count}: {PropertyTestLibrary.SpaceInfo(analyticalSpace)}");
                    continue;
                }
                // The match is the Name element, so its parent is the Space that carries the id
                // attribute and the Area, Volume and CADObjectId children.
                var gbxmlSpace = gbxmlAnalyticalSpaces[0].ParentNode;
                // The id is recorded before any comparison, so the surface adjacency checks can
                // find this space even if a later check here reports a mismatch.
                eamXmlSpaceIds[analyticalSpace.Id] = gbxmlSpace.Attributes["id"].Value;

                // compare Space.Area and Space.Volume
                if (feet)
                {
                    // With gbXML in feet, Revit's area in square feet is compared directly. A
                    // missing Area child throws when its text is read.
                    var gbXMLspacearea = double.Parse((gbxmlSpace.SelectSingleNode("gb:Area", nsmgr)).InnerText, CultureInfo.InvariantCulture);
                    if (!PropertyTestLibrary.aproxEq(analyticalSpace.Area, gbXMLspacearea))
                    {
                        xml.Add($"mismatched space.Area {analyticalSpace.Area}!={gbXMLspacearea} : {PropertyTestLibrary.SpaceInfo(analyticalSpace)}");
                    }
                    // Volume in cubic feet is compared the same way, and a missing Volume child
                    // also throws.
                    var gbXMLspaceVolume = double.Parse(gbxmlSpace.SelectSingleNode("gb:Volume", nsmgr).InnerText, CultureInfo.InvariantCulture);
                    if (!PropertyTestLibrary.aproxEq(analyticalSpace.Volume, gbXMLspaceVolume))
                    {
                        xml.Add($"mismatched space.Volume {analyticalSpace.Volume}!={gbXMLspaceVolume} : {PropertyTestLibrary.SpaceInfo(analyticalSpace)}");
                    }
                }
                else
                {
                    // In the metric branch, 0.09290304 is 0.3048 squared, so 200 square feet
                    // becomes 18.580608 square meters before the tolerance test in aproxEq.
                    var gbXMLspacearea = double.Parse((gbxmlSpace.SelectSingleNode("gb:Area", nsmgr)).InnerText, CultureInfo.InvariantCulture);
                    // square ft in square m
                    if (!PropertyTestLibrary.aproxEq(analyticalSpace.Area * 0.09290304, gbXMLspacearea))
                    {
                        xml.Add($"mismatched space.Area {analyticalSpace.Area * 0.09290304}!={gbXMLspacearea} m^2: {PropertyTestLibrary.SpaceInfo(analyticalSpace)}");
                    }
                    // 0.0283168 is close to 0.3048 cubed, so 1000 cubic feet becomes 28.3168 cubic
                    // meters.
                    var gbXMLspaceVolume = double.Parse(gbxmlSpace.SelectSingleNode("gb:Volume", nsmgr).InnerText, CultureInfo.InvariantCulture);
                    // cube ft in cubec meters
                    if (!PropertyTestLibrary.aproxEq(analyticalSpace.Volume * 0.0283168, gbXMLspaceVolume))
                    {
                        xml.Add($"mismatched space.Volume {analyticalSpace.Volume * 0.0283168}!={gbXMLspaceVolume} m^3: {PropertyTestLibrary.SpaceInfo(analyticalSpace)}");
                    }
                }

                // The gbXML CADObjectId must equal the space's element id value written as a
                // decimal string. CheckCADObjectId turns a missing CADObjectId into a message
                // instead of an exception.
                xml.AddRange(CheckCADObjectId(nsmgr, analyticalSpace.Id.Value.ToString(), gbxmlSpace, PropertyTestLibrary.SpaceInfo(analyticalSpace)));

                // check ZoneRef
                var spaceBuildingStory = revitDoc.GetElement(analyticalSpace.get_Parameter(BuiltInParameter.SPACE_BUILDING_STORY).AsElementId());
                // The element named by the space's SPACE_BUILDING_STORY parameter decides whether
                // zone checks run: they run only when it is an EnergyAnalysisZone, and any other
                // element, or none, skips them.
                if (spaceBuildingStory is EnergyAnalysisZone energyAnalysisZone)
                {
                    // The Space must carry zoneIdRef and a Zone with that id must exist, or this
                    // throws. The name is compared only when the Revit zone's name is not null.
                    var gbxmlZoneId = gbxmlSpace.Attributes["zoneIdRef"].Value;
                    var gbXMLZone = root.SelectSingleNode("//gb:Zone[@id ='" + gbxmlZoneId + "']", nsmgr);
                    var gbXMLZoneName = gbXMLZone.SelectSingleNode("gb:Name", nsmgr).InnerText;
                    if (energyAnalysisZone.Name != null && energyAnalysisZone.Name != gbXMLZoneName)
                    {
                        xml.Add($"mismatching Zone name {energyAnalysisZone.Name} != {gbXMLZoneName}: //Zone[@id ='{gbxmlZoneId}']");
                    }

                    // The zone's CADObjectId is checked against the Revit zone id, and its
                    // messages are labelled with the Zone XPath.
                    xml.AddRange(CheckCADObjectId(nsmgr, energyAnalysisZone.Id.Value.ToString(), gbXMLZone, "//Zone[@id ='" + gbxmlZoneId + "']"));
                }

                // check HVAC
                if (analyticalSpace.GetConnectedZoneEquipment().Any())
                {
                    // The HVAC checks resolve the Zone again through zoneIdRef, separately from
                    // the zone block above. They therefore run whenever equipment is connected,
                    // even when the building-story element is not an EnergyAnalysisZone.
                    var gbxmlZoneId = gbxmlSpace.Attributes["zoneIdRef"].Value;
                    var gbXMLZone = root.SelectSingleNode("//gb:Zone[@id ='" + gbxmlZoneId + "']", nsmgr);
                    // Each ZoneHVACEquipmentId child of the Zone points, through
                    // zoneHVACEquipmentIdRef, at a ZoneHVACEquipment element elsewhere in the
                    // file.
                    var gbXMLZoneHVACEquipmentIds = gbXMLZone.SelectNodes("gb:ZoneHVACEquipmentId", nsmgr);

                    // This Select is deferred, so its XPath lookups run again each time Where,
                    // ToList or First enumerates the sequence. An idRef with no matching element
                    // puts null in the sequence, and reading that entry's Name then throws.
                    var gbXMLZoneHVACEquipments = gbXMLZoneHVACEquipmentIds.Cast<XmlNode>()
                        .Select(zoneHVACEquipmentId => root.SelectSingleNode("//gb:ZoneHVACEquipment[@id ='" + zoneHVACEquipmentId.Attributes["zoneHVACEquipmentIdRef"].Value + "']", nsmgr));

                    // Each equipment id connected to the EAM space must resolve to a ZoneEquipment
                    // and match exactly one of the zone's gbXML equipment entries.
                    foreach (var eamZoneEquipmentId in analyticalSpace.GetConnectedZoneEquipment())
                    {
                        var zoneEquipment = revitDoc.GetElement(eamZoneEquipmentId);
                        // Anything other than a ZoneEquipment, including an id that resolves to
                        // nothing, is reported and skipped.
                        if (zoneEquipment is not ZoneEquipment equitment)
                        {
                            xml.Add($"unexpected type listed should be Autodesk.Revit.DB.Mechanical.ZoneEquipment? : {PropertyTestLibrary.SpaceInfo(analyticalSpace)}");
                            continue;
                        }
                        // Matching is by prefix: a gbXML equipment name counts when it starts with
                        // the Revit equipment name. For example, a Revit name of FCU matches both
                        // FCU 1 and FCU-2, which gives two candidates and the too-many message
                        // below.
                        var possibleGbxmlZoneEquipment = gbXMLZoneHVACEquipments.Where(zoneHVACEquipment => zoneHVACEquipment.SelectSingleNode("gb:Name", nsmgr).InnerText.StartsWith(equitment.Name))
                            .ToList();
                        if (possibleGbxmlZoneEquipment.Count() == 0)
                        {
                            // The message lists every equipment name in the zone, so the expected
                            // prefix can be compared against them.
                            xml.Add($"no zone equipment found with Name prefix {equitment.Name} in {String.Join(", ", gbXMLZoneHVACEquipments.ToList().Select(zoneHVACEquipment => zoneHVACEquipment.SelectSingleNode("gb:Name", nsmgr).InnerText))} : {PropertyTestLibrary.SpaceInfo(analyticalSpace)}");
                            continue;
                        }
                        else if (possibleGbxmlZoneEquipment.Count() > 1)
                        {
                            xml.Add($"too many attached zone equipment found with Name prefix {equitment.Name} should be at most 1 per space : {PropertyTestLibrary.SpaceInfo(analyticalSpace)}");
                            continue;
                        }
                        var gbXMLZoneHVACEquipment = gbXMLZoneHVACEquipments.First();

                        // The air system comes from the equipment's zone data. When that id does
                        // not resolve to an MEPAnalyticalSystem, the cast gives null and the
                        // air-system check is skipped.
                        var airSystem = revitDoc.GetElement(equitment.GetZoneEquipmentData().AirSystemId) as MEPAnalyticalSystem;
                        if (airSystem != null)
                        {
                            // The gbXML AirSystem is found through a CADObjectId child whose text
                            // equals the Revit id. When none matches, ParentNode is read on null
                            // and throws. The name is compared only in Strict mode.
                            var gbXMLAirSystemParent = root.SelectSingleNode("//gb:AirSystem/gb:CADObjectId[text() ='" + airSystem.Id.Value + "']", nsmgr).ParentNode;
                            var gbXMLAirSystemParentName = gbXMLAirSystemParent.SelectSingleNode("gb:Name", nsmgr).InnerText;
                            if (airSystem.Name != gbXMLAirSystemParentName && Strict)
                            {
                                xml.Add($"mismatching AirSystem name {airSystem.Name} != {gbXMLAirSystemParentName}: {PropertyTestLibrary.NodeInfo(gbXMLAirSystemParent)}");
                            }

                            xml.AddRange(CheckCADObjectId(nsmgr, airSystem.Id.Value.ToString(), gbXMLAirSystemParent, PropertyTestLibrary.SpaceInfo(analyticalSpace)));
                        }
                        // Chilled-water and condenser-water loops are found the other way round:
                        // by Name through GbxmlProps.XPathLiteral, then verified by CADObjectId. A
                        // name with no HydronicLoop match throws on ParentNode.
                        var chilledWaterLoopCooling = revitDoc.GetElement(equitment.GetZoneEquipmentData().ChilledWaterLoopId) as MEPAnalyticalSystem;
                        if (chilledWaterLoopCooling != null)
                        {
                            var chilledWaterLoop = root.SelectSingleNode("//gb:HydronicLoop/gb:Name[text() =" + GbxmlProps.XPathLiteral(chilledWaterLoopCooling.Name) + "]", nsmgr).ParentNode;

                            xml.AddRange(CheckCADObjectId(nsmgr, chilledWaterLoopCooling.Id.Value.ToString(), chilledWaterLoop, PropertyTestLibrary.SpaceInfo(analyticalSpace)));
                        }
                        // The condenser-water loop follows the same name-then-CADObjectId pattern
                        // as the chilled-water loop.
                        var condenserWaterCooling = revitDoc.GetElement(equitment.GetZoneEquipmentData().CondenserWaterLoopId) as MEPAnalyticalSystem;
                        if (condenserWaterCooling != null)
                        {
                            var condenserWater = root.SelectSingleNode("//gb:HydronicLoop/gb:Name[text() =" + GbxmlProps.XPathLiteral(condenserWaterCooling.Name) + "]", nsmgr).ParentNode;

                            xml.AddRange(CheckCADObjectId(nsmgr, condenserWaterCooling.Id.Value.ToString(), condenserWater, PropertyTestLibrary.SpaceInfo(analyticalSpace)));
                        }
                        // The hot-water loop is found by CADObjectId, like the air system, and its
                        // name is compared only in Strict mode.
                        var hotWaterLoopHeating = revitDoc.GetElement(equitment.GetZoneEquipmentData().HotWaterLoopId) as MEPAnalyticalSystem;
                        if (hotWaterLoopHeating != null)
                        {
                            var gbxmlHotWaterLoopParent = root.SelectSingleNode("//gb:HydronicLoop/gb:CADObjectId[text() ='" + hotWaterLoopHeating.Id.Value + "']", nsmgr).ParentNode;
                            var gbxmlHotWaterLoopParentName = gbxmlHotWaterLoopParent.SelectSingleNode("gb:Name", nsmgr).InnerText;
                            if (hotWaterLoopHeating.Name != gbxmlHotWaterLoopParentName && Strict)
                            {
                                xml.Add($"mismatching HydronicLoop(hotWaterLoop) name {hotWaterLoopHeating.Name} != {gbxmlHotWaterLoopParentName}: {PropertyTestLibrary.NodeInfo(gbxmlHotWaterLoopParent)}");
                            }

                            xml.AddRange(CheckCADObjectId(nsmgr, hotWaterLoopHeating.Id.Value.ToString(), gbxmlHotWaterLoopParent, PropertyTestLibrary.SpaceInfo(analyticalSpace)));
                        }



                    }

                }

                // The space's HVAC load type id is used twice below: once as a space type, and
                // once as a load type that carries schedules.
                var spaceTypeId = analyticalSpace.GetHVACLoadType();
                // The space type is compared only when the id resolves to an HVACLoadSpaceType
                // whose ESpaceType is zero or above; negative enum values are not compared.
                if (revitDoc.GetElement(spaceTypeId) is HVACLoadSpaceType hvacLoudSpaceType && hvacLoudSpaceType.ESpaceType >= 0)
                {
                    // For the two exercise values, the gbXML spaceType is accepted when it equals
                    // Enum.GetName of that value. Every other case requires ESpaceType.ToString()
                    // to equal the attribute text exactly. A missing spaceType attribute throws on
                    // either path.
                    if ((hvacLoudSpaceType.ESpaceType == gbXMLSpaceType.ExcerciseAreaExerciseCenter && gbxmlSpace.Attributes["spaceType"].Value == Enum.GetName(typeof(gbXMLSpaceType), gbXMLSpaceType.ExcerciseAreaExerciseCenter))
                        || (hvacLoudSpaceType.ESpaceType == gbXMLSpaceType.ExcerciseAreaGymnasium && gbxmlSpace.Attributes["spaceType"].Value == Enum.GetName(typeof(gbXMLSpaceType), gbXMLSpaceType.ExcerciseAreaGymnasium)))
                    {
                        // N/A
                    }
                    else if (hvacLoudSpaceType.ESpaceType.ToString() != gbxmlSpace.Attributes["spaceType"].Value)
                    {
                        xml.Add($"mismatched hvacloudrtype.ESpaceType {hvacLoudSpaceType.ESpaceType} != {gbxmlSpace.Attributes["spaceType"].Value} : {PropertyTestLibrary.SpaceInfo(analyticalSpace)}");
                    }
                }


                // now check loads and schedule associations
                var hvacLoadType = revitDoc.GetElement(spaceTypeId) as HVACLoadType;
                // Schedules are read only when the load-type id resolves to an HVACLoadType. The
                // people, lighting and equipment blocks that follow share one pattern and one map.
                if (hvacLoadType != null)
                {
                    // GBXML_PEOPLE_SCHEDULE holds the people schedule id. An id that does not
                    // resolve to a BuildingOperatingYearSchedule skips this block.
                    var Occupancy_Schedule_Id = hvacLoadType.get_Parameter(BuiltInParameter.GBXML_PEOPLE_SCHEDULE).AsElementId();
                    var occupancySchedule = revitDoc.GetElement(Occupancy_Schedule_Id) as BuildingOperatingYearSchedule;
                    if (occupancySchedule != null)
                    {
                        // Since the Revit schedule exists, the Space must refer to a gbXML
                        // schedule through peopleScheduleIdRef.
                        if (gbxmlSpace.Attributes["peopleScheduleIdRef"] == null)
                        {
                            xml.Add($"missing attribute peopleScheduleIdRef which should correspond to {occupancySchedule.ScheduleName} : {PropertyTestLibrary.NodeInfo(gbxmlSpace)}");
                        }
                        else
                        {
                            var occupancySchedulegbxmlScheduleId = gbxmlSpace.Attributes["peopleScheduleIdRef"].Value;
                            // If this Revit schedule was seen before, only the id pairing is
                            // checked. For example, if Revit schedule 123 was first paired with
                            // gbXML schedule s1, a later space that uses 123 but refers to s2 is
                            // reported, and the content of s2 is not compared.
                            if (scheduleAssociation.ContainsKey(Occupancy_Schedule_Id))
                            {
                                if (scheduleAssociation[Occupancy_Schedule_Id] != occupancySchedulegbxmlScheduleId)
                                {
                                    xml.Add($"schedule {Occupancy_Schedule_Id} already associated with {scheduleAssociation[Occupancy_Schedule_Id]} != {occupancySchedulegbxmlScheduleId} : {PropertyTestLibrary.NodeInfo(gbxmlSpace)}");
                                }
                            }
                            else
                            {
                                // On the first sighting, the gbXML Schedule with that id is
                                // compared in full. A dangling id gives null here, and the
                                // comparison then throws.
                                var gbXMLschedule = root.SelectSingleNode("//gb:Schedule[@id ='" + occupancySchedulegbxmlScheduleId + "']", nsmgr);
                                xml.AddRange(EamYearScheduleMatchesGbxml(revitDoc, nsmgr, root, occupancySchedule, gbXMLschedule));
                                // The pairing is recorded after the comparison, so every later use
                                // of this Revit schedule, in any of the three roles, is held to
                                // this gbXML id.
                                scheduleAssociation[Occupancy_Schedule_Id] = occupancySchedulegbxmlScheduleId;
                            }
                        }                            
                    }

                    // The lighting schedule comes from GBXML_LIGHT_SCHEDULE and is paired through
                    // lightScheduleIdRef.
                    var lightingSchedule_Id = hvacLoadType.get_Parameter(BuiltInParameter.GBXML_LIGHT_SCHEDULE).AsElementId();
                    var lightingSchedule = revitDoc.GetElement(lightingSchedule_Id) as BuildingOperatingYearSchedule;
                    if (lightingSchedule != null)
                    {
                        if (gbxmlSpace.Attributes["lightScheduleIdRef"] == null)
                        {
                            xml.Add($"missing attribute lightScheduleIdRef which should correspond to {lightingSchedule.ScheduleName} : {PropertyTestLibrary.NodeInfo(gbxmlSpace)}");
                        }
                        else
                        {
                            var lightingSchedulegbxmlScheduleId = gbxmlSpace.Attributes["lightScheduleIdRef"].Value;
                            if (scheduleAssociation.ContainsKey(lightingSchedule_Id))
                            {
                                if (scheduleAssociation[lightingSchedule_Id] != lightingSchedulegbxmlScheduleId)
                                {
                                    xml.Add($"schedule {lightingSchedule_Id} already associated with {scheduleAssociation[lightingSchedule_Id]} != {lightingSchedulegbxmlScheduleId} : {PropertyTestLibrary.NodeInfo(gbxmlSpace)}");
                                }
                            }
                            else
                            {
                                // A dangling lightScheduleIdRef gives null here, which makes the
                                // schedule comparison throw.
                                var gbXMLschedule = root.SelectSingleNode("//gb:Schedule[@id ='" + lightingSchedulegbxmlScheduleId + "']", nsmgr);
                                xml.AddRange(EamYearScheduleMatchesGbxml(revitDoc, nsmgr, root, lightingSchedule, gbXMLschedule));
                                scheduleAssociation[lightingSchedule_Id] = lightingSchedulegbxmlScheduleId;
                            }
                        }
                    }

                    // The equipment schedule comes from GBXML_EQUIP_SCHEDULE and is paired through
                    // equipmentScheduleIdRef.
                    var equipmentSchedule_Id = hvacLoadType.get_Parameter(BuiltInParameter.GBXML_EQUIP_SCHEDULE).AsElementId();
                    var equipmentSchedule = revitDoc.GetElement(equipmentSchedule_Id) as BuildingOperatingYearSchedule;
                    if (equipmentSchedule != null)
                    {
                        if (gbxmlSpace.Attributes["equipmentScheduleIdRef"] == null)
                        {
                            xml.Add($"missing attribute equipmentScheduleIdRef which should correspond to {equipmentSchedule.ScheduleName} : {PropertyTestLibrary.NodeInfo(gbxmlSpace)}");
                        }
                        else
                        {
                            var equipmentSchedulegbxmlScheduleId = gbxmlSpace.Attributes["equipmentScheduleIdRef"].Value;
                            if (scheduleAssociation.ContainsKey(equipmentSchedule_Id))
                            {
                                if (scheduleAssociation[equipmentSchedule_Id] != equipmentSchedulegbxmlScheduleId)
                                {
                                    xml.Add($"schedule {equipmentSchedule_Id} already associated with {scheduleAssociation[equipmentSchedule_Id]} != {equipmentSchedulegbxmlScheduleId} : {PropertyTestLibrary.NodeInfo(gbxmlSpace)}");
                                }
                            }
                            else
                            {
                                var gbXMLschedule = root.SelectSingleNode("//gb:Schedule[@id ='" + equipmentSchedulegbxmlScheduleId + "']", nsmgr);
                                xml.AddRange(EamYearScheduleMatchesGbxml(revitDoc, nsmgr, root, equipmentSchedule, gbXMLschedule));
                                scheduleAssociation[equipmentSchedule_Id] = equipmentSchedulegbxmlScheduleId;
                            }
                        }
                    }
                }
            }
            // The reverse space check runs only in Strict mode. It relies on eamXmlSpaceIds being
            // complete, so it must run after the space pass.
            if (Strict)
            {

                // find all gbxml spaces that were not in the energyModel GetAnalyticalSpaces()
                foreach (XmlNode gbxmlAnalyticalSpace in root.SelectNodes("//gb:Space", nsmgr))
                {
                    // ContainsValue scans every recorded id. A Space whose id was never recorded
                    // either matched no EAM space by name or shared its name with another Space. A
                    // Space without an id attribute throws here.
                    if (!eamXmlSpaceIds.ContainsValue(gbxmlAnalyticalSpace.Attributes["id"].Value))
                    {
                        xml.Add($"gbXML space missing from EAM: {PropertyTestLibrary.NodeInfo(gbxmlAnalyticalSpace as XmlElement)}");
                    }
                }
            }

            // Surface pass, EAM to gbXML: each analytical surface is paired by SurfaceName. Type,
            // adjacency, ids, construction, orientation, size and openings are then compared, plus
            // polyloop points in Strict mode.
            foreach (var surface in energyModel.GetAnalyticalSurfaces())
            {
                // SelectSingleNode returns the first matching Name, so when names are duplicated
                // only the first gbXML surface is compared here; the first pass reports the
                // duplicates.
                var gbxmlSurfaceNameNode = root.SelectSingleNode("//gb:Surface/gb:Name[text() =" + GbxmlProps.XPathLiteral(surface.SurfaceName) + "]", nsmgr);
                if (gbxmlSurfaceNameNode == null)
                {
                    xml.Add($"surface not in gbXML: " + PropertyTestLibrary.SurfaceInfo(surface));
                    continue;
                }

                // The parent of the Name is the Surface element that holds the attributes and
                // geometry read below.
                var gbxmlSurface = gbxmlSurfaceNameNode.ParentNode;

                // compare Type @surfaceType
                // see doc//Revit//API//Developers_Guide//Schema_Guide//gbXML//BuildingSurface.htm
                if (surface.Type.ToString() != gbxmlSurface.Attributes["surfaceType"].Value)
                {
                    // An EAM NonSlabOnGrade surface is accepted against a gbXML surfaceType of
                    // Air. Any other textual difference between the enum name and the attribute is
                    // reported.
                    if (surface.Type == gbXMLSurfaceType.NonSlabOnGrade && "Air" == gbxmlSurface.Attributes["surfaceType"].Value)
                    {
                        // this is equivalent in gbxml
                    }
                    else
                    {
                        xml.Add($"different surfaceType, {gbxmlSurface.Attributes["surfaceType"].Value} != {surface.Type}: {PropertyTestLibrary.SurfaceInfo(surface)}");
                    }
                }

                // compare Spaces counts
                var gbxmlAdjacentSpaces = gbxmlSurface.SelectNodes("gb:AdjacentSpaceId", nsmgr);
                if (surface.GetAnalyticalSpace() != null)
                {
                    // The first AdjacentSpaceId must be the surface's own space and the second its
                    // adjacent space, so order matters. If that space was skipped above as missing
                    // or duplicated in gbXML, a message is reported with an empty spaceIdRef.
                    if (gbxmlAdjacentSpaces.Count < 1 || gbxmlAdjacentSpaces[0].Attributes["spaceIdRef"].Value != eamXmlSpaceIds.GetValueOrDefault(surface.GetAnalyticalSpace().Id))
                    {
                        xml.Add($"missing primary adjacent space GetAnalyticalSpace(), {surface.GetAnalyticalSpace().ComposedName}, should have //AdjacentSpaceId@spaceIdRef={eamXmlSpaceIds.GetValueOrDefault(surface.GetAnalyticalSpace().Id)}: {PropertyTestLibrary.SurfaceInfo(surface)}");
                    }
                }
                // The second AdjacentSpaceId must name the adjacent space. The message is produced
                // when there are fewer than two entries, or when GetValueOrDefault gives null
                // because the adjacent space was never recorded.
                if (surface.GetAdjacentAnalyticalSpace() != null)
                {
                    if (gbxmlAdjacentSpaces.Count < 2 || gbxmlAdjacentSpaces[1].Attributes["spaceIdRef"].Value != eamXmlSpaceIds.GetValueOrDefault(surface.GetAdjacentAnalyticalSpace().Id))
                    {
                        xml.Add($"missing adjacent space GetAdjacentAnalyticalSpace(), {surface.GetAdjacentAnalyticalSpace().ComposedName}, should have //AdjacentSpaceId@spaceIdRef={eamXmlSpaceIds.GetValueOrDefault(surface.GetAdjacentAnalyticalSpace().Id)}: {PropertyTestLibrary.SurfaceInfo(surface)}");
                    }
                }



                // The surface's CADObjectId is compared with the surface element id written as a
                // decimal string.
                xml.AddRange(CheckCADObjectId(nsmgr, surface.Id.Value.ToString(), gbxmlSurface, PropertyTestLibrary.SurfaceInfo(surface)));
                // The Construction is found by constructionIdRef, and a Surface without that
                // attribute throws.
                var gbXMLconstruction = root.SelectSingleNode("//gb:Construction[@id ='" + gbxmlSurface.Attributes["constructionIdRef"].Value + "']", nsmgr);
                // EamConstructionMatchesGbxml compares the construction's properties, layers and
                // materials, and its messages are appended here.
                xml.AddRange(EamConstructionMatchesGbxml(revitDoc, nsmgr, root, surface.GetConstruction(), gbXMLconstruction));

                //Surface is it flipped?
                var gbXMLGeo = gbxmlSurface.SelectSingleNode("gb:RectangularGeometry/gb:Tilt", nsmgr);
                // Tilt is read from RectangularGeometry, and a surface without it throws.
                var gbXMLGeoTiltvalue = double.Parse(gbXMLGeo.InnerText, CultureInfo.InvariantCulture);

                // per the ask forum, only care if not flat = tilt != 0 or 180 degrees
                var gbXMLGeoTiltDegreesNotFlat = PropertyTestLibrary.aproxEq(gbXMLGeoTiltvalue, 0) || PropertyTestLibrary.aproxEq(gbXMLGeoTiltvalue, 180);

                // gbXMLGeoTiltDegreesNotFlat is true when the gbXML tilt is close to 0 or 180
                // degrees, that is, for a horizontal surface. Azimuth is therefore compared for
                // tilted and vertical surfaces, and for every surface in Strict mode.
                if (!gbXMLGeoTiltDegreesNotFlat || Strict)
                {
                    var gbXMLGeoAzimuthvalue = double.Parse(gbxmlSurface.SelectSingleNode("gb:RectangularGeometry/gb:Azimuth", nsmgr).InnerText, CultureInfo.InvariantCulture);
                    // Revit's Azimuth is in radians and gbXML's in degrees, so π/2 becomes 90
                    // before the comparison.
                    if (!PropertyTestLibrary.aproxEq(surface.Azimuth * 180 / Math.PI, gbXMLGeoAzimuthvalue))
                    {
                        xml.Add($"mismatched Azimuth {surface.Azimuth}!={gbXMLGeoAzimuthvalue}: {PropertyTestLibrary.SurfaceInfo(surface)}");
                    }
                }

                // Tilt is compared for every surface and converted the same way, so π/2 radians is
                // a vertical surface at 90 degrees.
                if (!PropertyTestLibrary.aproxEq(surface.Tilt * 180 / Math.PI, gbXMLGeoTiltvalue))
                {
                    xml.Add($"mismatched Tilt {surface.Tilt}!={gbXMLGeoTiltvalue}: {PropertyTestLibrary.SurfaceInfo(surface)}");
                }

                // these bounding rectangle dimension end up with a 0 value...
                if (feet)
                {
                    // In a feet file, the bounding width and height are compared directly with
                    // Revit's values.
                    var gbXMLGeoWidthvalue = double.Parse(gbxmlSurface.SelectSingleNode("gb:RectangularGeometry/gb:Width", nsmgr).InnerText, CultureInfo.InvariantCulture);
                    if (!PropertyTestLibrary.aproxEq(surface.Width, gbXMLGeoWidthvalue))
                    {
                        xml.Add($"mismatched surface.Width {surface.Width}!= {gbXMLGeoWidthvalue}: {PropertyTestLibrary.SurfaceInfo(surface)}");
                    }

                    var gbXMLGeoHeightvalue = double.Parse(gbxmlSurface.SelectSingleNode("gb:RectangularGeometry/gb:Height", nsmgr).InnerText, CultureInfo.InvariantCulture);
                    if (!PropertyTestLibrary.aproxEq(surface.Height, gbXMLGeoHeightvalue))
                    {
                        xml.Add($"mismatched surface.Height {surface.Height}!= {gbXMLGeoHeightvalue}: {PropertyTestLibrary.SurfaceInfo(surface)}");
                    }
                }
                else
                {
                    // In the metric branch, 0.3048 is meters per foot, so a width of 10 ft is
                    // expected as 3.048 m.
                    var gbXMLGeoWidthvalue = double.Parse(gbxmlSurface.SelectSingleNode("gb:RectangularGeometry/gb:Width", nsmgr).InnerText, CultureInfo.InvariantCulture);
                    if (!PropertyTestLibrary.aproxEq(surface.Width * .3048, gbXMLGeoWidthvalue))
                    {
                        xml.Add($"mismatched surface.Width {surface.Width * .3048}!= {gbXMLGeoWidthvalue} m: {PropertyTestLibrary.SurfaceInfo(surface)}");
                    }

                    var gbXMLGeoHeightvalue = double.Parse(gbxmlSurface.SelectSingleNode("gb:RectangularGeometry/gb:Height", nsmgr).InnerText, CultureInfo.InvariantCulture);
                    if (!PropertyTestLibrary.aproxEq(surface.Height * .3048, gbXMLGeoHeightvalue))
                    {
                        xml.Add($"mismatched surface.Height {surface.Height * .3048}!= {gbXMLGeoHeightvalue} m: {PropertyTestLibrary.SurfaceInfo(surface)}");
                    }
                }

                // from surface
                foreach (var openingInRevit in surface.GetAnalyticalOpenings())
                {
                    // Only Opening children of this Surface are searched, so an opening found
                    // under another surface still counts as missing here. Exactly one matching
                    // Name is required.
                    var gbxmlSurfaceopening = gbxmlSurface.SelectNodes("gb:Opening/gb:Name[text() =" + GbxmlProps.XPathLiteral(openingInRevit.OpeningName) + "]", nsmgr);
                    if (gbxmlSurfaceopening.Count != 1)
                    {
                        xml.Add($"surface missing opening {openingInRevit.OpeningName}: {PropertyTestLibrary.SurfaceInfo(surface)}");
                    }
                }



                if (Strict)
                {
                    // Every Revit polyloop is checked against the first PlanarGeometry/PolyLoop of
                    // the gbXML surface, in meters or feet according to the file's lengthUnit.
                    xml.AddRange(CheckPolyloops(surface.GetPolyloops(), revitDoc, feet ? DisplayUnit.IMPERIAL : DisplayUnit.METRIC, nsmgr, gbxmlSurface.SelectSingleNode("gb:PlanarGeometry/gb:PolyLoop", nsmgr), $"surface.GetPolyloops() {PropertyTestLibrary.SurfaceInfo(surface)}"));
                }
            }

            // now the openings
            foreach (var openingInRevit in energyModel.GetAnalyticalOpenings())
            {
                // Opening pass, EAM to gbXML: like the surface pass, it uses the first Opening
                // anywhere in the file whose Name equals OpeningName.
                var gbxmlOpeningName = root.SelectSingleNode("//gb:Opening/gb:Name[text() =" + GbxmlProps.XPathLiteral(openingInRevit.OpeningName) + "]", nsmgr);
                if (gbxmlOpeningName == null)
                {
                    xml.Add($"GetAnalyticalOpenings() contains opening not in gbXML: " + openingInRevit.OpeningName);
                    continue;
                }

                var gbxmlOpening = gbxmlOpeningName.ParentNode;

                // compare Type @openingType
                // see doc//Revit//API//Developers_Guide//Schema_Guide//gbXML//BuildingSurface.htm
                if (openingInRevit.Type.ToString() != gbxmlOpening.Attributes["openingType"].Value)
                {
                    // Applies the same Air equivalence as for surfaces, here for the
                    // gbXMLOpeningType NonSlabOnGrade value.
                    if (openingInRevit.Type == gbXMLOpeningType.NonSlabOnGrade && "Air" == gbxmlOpening.Attributes["openingType"].Value)
                    {
                        // this is equivalent in gbxml
                    }
                    else
                    {
                        xml.Add($"different openingType, {gbxmlOpening.Attributes["openingType"].Value} != {openingInRevit.Type}: {openingInRevit.OpeningName}");
                    }
                }


                // The Opening's CADObjectId is compared with the Revit opening id, and its
                // messages are labelled with OpeningName only.
                xml.AddRange(CheckCADObjectId(nsmgr, openingInRevit.Id.Value.ToString(), gbxmlOpening, openingInRevit.OpeningName));
                // frames are not exported??
                if (openingInRevit.GetConstruction() != null)
                {
                    // The construction is compared only when Revit reports one for the opening.
                    // The Opening must then carry constructionIdRef, or this throws.
                    var gbXMLconstruction = root.SelectSingleNode("//gb:Construction[@id ='" + gbxmlOpening.Attributes["constructionIdRef"].Value + "']", nsmgr);
                    xml.AddRange(EamConstructionMatchesGbxml(revitDoc, nsmgr, root, openingInRevit.GetConstruction(), gbXMLconstruction));
                }
                // in schema - windowType
                if (openingInRevit.GetWindowType() != null)
                {
                    // The WindowType is looked up by windowTypeIdRef. Both the attribute and the
                    // WindowType element must exist, or this throws. Names must match exactly.
                    var gbXMLWindowtype = root.SelectSingleNode("//gb:WindowType[@id ='" + gbxmlOpening.Attributes["windowTypeIdRef"].Value + "']", nsmgr);
                    if (openingInRevit.GetWindowType().WindowTypeName != gbXMLWindowtype.SelectSingleNode("gb:Name", nsmgr).InnerText)
                    {
                        xml.Add($"mismatched GetWindowType().WindowTypeName: {openingInRevit.GetWindowType().WindowTypeName}, {openingInRevit.OpeningName}");
                    }
                    // Transmittance is compared only when Revit gives a number rather than NaN.
                    // The gbXML Transmittance child must then exist.
                    if (!double.IsNaN(openingInRevit.GetWindowType().Transmittance))
                    {
                        var WindowtypeTransmittance = double.Parse(gbXMLWindowtype.SelectSingleNode("gb:Transmittance", nsmgr).InnerText, CultureInfo.InvariantCulture);
                        if (!PropertyTestLibrary.aproxEq(openingInRevit.GetWindowType().Transmittance, WindowtypeTransmittance))
                        {
                            xml.Add($"mismatching Transmittance {openingInRevit.GetWindowType().Transmittance} != {WindowtypeTransmittance} : {openingInRevit.GetWindowType().WindowTypeName}");
                        }
                    }
                }
                // Opening width and height follow the same unit rule as surfaces: compared
                // directly in feet, multiplied by 0.3048 otherwise.
                if (feet)
                {
                    var gbXMLGeoWidthvalue = double.Parse(gbxmlOpening.SelectSingleNode("gb:RectangularGeometry/gb:Width", nsmgr).InnerText, CultureInfo.InvariantCulture);
                    if (!PropertyTestLibrary.aproxEq(openingInRevit.Width, gbXMLGeoWidthvalue))
                    {
                        xml.Add($"mismatched opening.Width {openingInRevit.Width}!= {gbXMLGeoWidthvalue}: {openingInRevit.OpeningName}");
                    }

                    var gbXMLGeoHeightvalue = double.Parse(gbxmlOpening.SelectSingleNode("gb:RectangularGeometry/gb:Height", nsmgr).InnerText, CultureInfo.InvariantCulture);
                    if (!PropertyTestLibrary.aproxEq(openingInRevit.Height, gbXMLGeoHeightvalue))
                    {
                        xml.Add($"mismatched opening.Height {openingInRevit.Height}!= {gbXMLGeoHeightvalue}:{openingInRevit.OpeningName}");
                    }
                }
                else
                {
                    var gbXMLGeoWidthvalue = double.Parse(gbxmlOpening.SelectSingleNode("gb:RectangularGeometry/gb:Width", nsmgr).InnerText, CultureInfo.InvariantCulture);
                    if (!PropertyTestLibrary.aproxEq(openingInRevit.Width * .3048, gbXMLGeoWidthvalue))
                    {
                        xml.Add($"mismatched opening.Width {openingInRevit.Width * .3048} m != {gbXMLGeoWidthvalue} m: {openingInRevit.OpeningName}");
                    }

                    var gbXMLGeoHeightvalue = double.Parse(gbxmlOpening.SelectSingleNode("gb:RectangularGeometry/gb:Height", nsmgr).InnerText, CultureInfo.InvariantCulture);
                    if (!PropertyTestLibrary.aproxEq(openingInRevit.Height * .3048, gbXMLGeoHeightvalue))
                    {
                        xml.Add($"mismatched opening.Height {openingInRevit.Height * .3048} m != {gbXMLGeoHeightvalue} m:{openingInRevit.OpeningName}");
                    }

                }




            }
            // Messages appear in pass order: gbXML surfaces, gbXML openings, spaces, Strict gbXML
            // spaces, EAM surfaces, then EAM openings.
            return xml;
        }

        /// <summary>
        /// Checks each Revit polyloop against the same gbXML PolyLoop node and concatenates the
        /// messages; an empty input list yields no messages.
        /// </summary>
        static public IEnumerable<string> CheckPolyloops(IList<Polyloop> polyLoops, Document revitDoc, DisplayUnit exportedUnit, XmlNamespaceManager nsmgr, XmlNode xmlPolyLoop, string info)
        {
            var xml = new List<string>();
            foreach (var polyLoopInRevit in polyLoops)
            {
                xml.AddRange(CheckPolyloop(polyLoopInRevit, revitDoc, exportedUnit, nsmgr, xmlPolyLoop, info));
            }
            return xml;
        }
        /// <summary>
        /// Reports each Revit polyloop point that has no gbXML CartesianPoint within tolerance on
        /// all three coordinates. It tests membership only, so point order, point count and extra
        /// gbXML points are not checked.
        /// </summary>
        static public IEnumerable<string> CheckPolyloop(Polyloop polyLoop, Document revitDoc, DisplayUnit exportedUnit, XmlNamespaceManager nsmgr, XmlNode xmlPolyLoop, string info)
        {
            var xml = new List<string>();

            foreach (XYZ polyLoopPoint in polyLoop.GetPoints())
            {
                // Points arrive in Revit internal coordinates. Applying the inverse of the active
                // project location transform expresses them relative to that location before the
                // comparison.
                var localCords = revitDoc.ActiveProjectLocation.GetTransform().Inverse.OfPoint(polyLoopPoint);

                // Internal lengths are in feet, so ConvertFromInternalUnits leaves them unchanged
                // for Feet and scales them for Meters. For example, a local X of 10 becomes 3.048
                // in a metric file.
                var xfromInternalUnit = UnitUtils.ConvertFromInternalUnits(localCords.X, exportedUnit == DisplayUnit.METRIC ? UnitTypeId.Meters : UnitTypeId.Feet);
                var yfromInternalUnit = UnitUtils.ConvertFromInternalUnits(localCords.Y, exportedUnit == DisplayUnit.METRIC ? UnitTypeId.Meters : UnitTypeId.Feet);
                var zfromInternalUnit = UnitUtils.ConvertFromInternalUnits(localCords.Z, exportedUnit == DisplayUnit.METRIC ? UnitTypeId.Meters : UnitTypeId.Feet);

                // Set by the first gbXML point that matches, after which the inner search stops.
                bool pointFound = false;
                foreach (XmlNode cartesianPointXml in xmlPolyLoop.SelectNodes("gb:CartesianPoint", nsmgr))
                {
                    var gbxmlCordssNodeList = cartesianPointXml.SelectNodes("gb:Coordinate", nsmgr);
                    // Each CartesianPoint is read as its first three Coordinate children, in X, Y,
                    // Z order; fewer than three makes this read throw.
                    var gbxmX = double.Parse(gbxmlCordssNodeList[0].InnerText, CultureInfo.InvariantCulture);
                    var gbxmY = double.Parse(gbxmlCordssNodeList[1].InnerText, CultureInfo.InvariantCulture);
                    var gbxmZ = double.Parse(gbxmlCordssNodeList[2].InnerText, CultureInfo.InvariantCulture);

                    if (PropertyTestLibrary.aproxEq(xfromInternalUnit, gbxmX) && PropertyTestLibrary.aproxEq(yfromInternalUnit, gbxmY) && PropertyTestLibrary.aproxEq(zfromInternalUnit, gbxmZ))
                    {
                        pointFound = true;
                        break;
                    }
                }
                if (!pointFound)
                {
                    // The message gives the point after conversion to the file's units.
                    xml.Add($"polyloop missing point ({xfromInternalUnit},{yfromInternalUnit},{zfromInternalUnit}) : {info}");
                }
            }
            return xml;
        }

        /// <summary>
        /// Compares the first CADObjectId child of the given node with the expected id text.
        /// Despite the parameter name, the node is also a zone, system, loop, surface or opening in
        /// other calls.
        /// </summary>
        static public List<string> CheckCADObjectId(XmlNamespaceManager nsmgr, string CADObjectId, XmlNode gbxmlSpace, string info)
        {
            var ret = new List<string>();
            try
            {
                // A missing CADObjectId child makes this throw. The catch below turns that into a
                // message, so a missing id does not stop the caller's pass.
                var gbxmlCADObjectId = gbxmlSpace.SelectSingleNode("gb:CADObjectId", nsmgr).InnerText;
                // The comparison is exact string equality, so any difference in text, such as
                // leading zeros, counts as a mismatch.
                if (gbxmlCADObjectId != CADObjectId)
                {
                    ret.Add($"mismatched {CADObjectId}!={gbxmlCADObjectId}=CADObjectId : {info}");
                }
            }
            catch (Exception e)
            {
                ret.Add("CADObjectId " + e.Message + " : " + info);
            }
            return ret;
        }

        /// <summary>
        /// Compares an EAM material with a gbXML Material node, converting Revit's foot-based
        /// values to the units used on the gbXML side. Each numeric property is compared only when
        /// Revit gives a non-NaN, non-zero value, and the matching gbXML child must then exist or
        /// its read throws.
        /// </summary>
        static public IEnumerable<string> EamMaterialMatchesGbxmlMaterial(XmlNamespaceManager nsmgr, EnergyAnalysisMaterial material, XmlNode gbxmlMeterial, string info)
        {
            var ret = new List<string>();

            var gbxmlMeterialNameNode = gbxmlMeterial.SelectSingleNode("gb:Name", nsmgr);

            var gbxmlMeterialName = gbxmlMeterialNameNode.InnerText;
            // A null Revit name skips the name check; otherwise the names must match exactly.
            if (material.MaterialName != null && material.MaterialName != gbxmlMeterialName)
            {
                ret.Add($"mismatching Material name {material.MaterialName} != {gbxmlMeterialName}: {info}");
            }

            if (!double.IsNaN(material.ThermalResistance) && material.ThermalResistance != 0)
            {                               
                var gbxmlMeterialRValueNode = gbxmlMeterial.SelectSingleNode("gb:R-value", nsmgr);
                var gbxmlMeterialRValue = double.Parse(gbxmlMeterialRValueNode.InnerText, CultureInfo.InvariantCulture);
                if (!PropertyTestLibrary.aproxEq(material.ThermalResistance, gbxmlMeterialRValue))
                {
                    ret.Add($"mismatching R-value = {gbxmlMeterialRValue} != {material.ThermalResistance}=material.ThermalResistance : {material.MaterialName}");
                }
            }

            // Thickness in feet is converted to meters, so 0.5 ft gives 0.1524 m.
            if (!double.IsNaN(material.Thickness) && material.Thickness != 0)
            {
                var gbxmlMeterialThicknessNode = gbxmlMeterial.SelectSingleNode("gb:Thickness", nsmgr);
                var gbxmlMeterialThickness = double.Parse(gbxmlMeterialThicknessNode.InnerText, CultureInfo.InvariantCulture);
                // feet to meters
                if (!PropertyTestLibrary.aproxEq(material.Thickness * .3048, gbxmlMeterialThickness))
                {
                    ret.Add($"mismatching Thickness={gbxmlMeterialThickness} meters != {material.Thickness} ft = material.Thickness : {material.MaterialName}");
                }
            }

            if (!double.IsNaN(material.ThermalConductivity) && material.ThermalConductivity != 0)
            {
                var gbxmlMeterialConductivityNode = gbxmlMeterial.SelectSingleNode("gb:Conductivity", nsmgr);

                // The conductivity factor is 0.3048, so a Revit value of 2 becomes 0.6096 before
                // the comparison.
                var gbxmlMeterialConductivity = double.Parse(gbxmlMeterialConductivityNode.InnerText, CultureInfo.InvariantCulture);
                // WPerMeterK to kg*ft/(k*s^3)
                if (!PropertyTestLibrary.aproxEq(material.ThermalConductivity * .3048, gbxmlMeterialConductivity))
                {
                    ret.Add($"mismatching Conductivity={gbxmlMeterialConductivity} WPerMeterK != {material.ThermalConductivity} kg*ft/(k*s^3) = material.ThermalConductivity : {material.MaterialName}");
                }
            }

            if (!double.IsNaN(material.SpecificHeatCapacity) && material.SpecificHeatCapacity != 0)
            {
                var gbxmlMeterialSpecificHeatNode = gbxmlMeterial.SelectSingleNode("gb:SpecificHeat", nsmgr);

                // Specific heat is multiplied by 0.09290304, so 1000 becomes 92.90304.
                var gbxmlMeterialSpecificHeat = double.Parse(gbxmlMeterialSpecificHeatNode.InnerText, CultureInfo.InvariantCulture);
                // ft^2/(k*s^2) = JPerKgK
                if (!PropertyTestLibrary.aproxEq(material.SpecificHeatCapacity * .09290304, gbxmlMeterialSpecificHeat))
                {
                    ret.Add($"mismatching SpecificHeat={gbxmlMeterialSpecificHeat} JPerKgK != {material.SpecificHeatCapacity} ft^2/(k*s^2) = material.SpecificHeatCapacity : {material.MaterialName}");
                }
            }
            if (!double.IsNaN(material.Density) && material.Density != 0)
            {
                var gbxmlMeterialDensityNode = gbxmlMeterial.SelectSingleNode("gb:Density", nsmgr);

                // Density is multiplied by 35.3146667, cubic feet per cubic meter, so 2 kg per
                // cubic foot becomes about 70.63 kg per cubic meter.
                var gbxmlMeterialDensity = double.Parse(gbxmlMeterialDensityNode.InnerText, CultureInfo.InvariantCulture);
                // kg/ft^3 = KgPerCubicM
                if (!PropertyTestLibrary.aproxEq(material.Density * 35.3146667, gbxmlMeterialDensity))
                {
                    ret.Add($"mismatching SpecificHeat={gbxmlMeterialDensity} KgPerCubicM != {material.Density} kg/(ft^3) = material.Density : {material.MaterialName}");
                }
            }

            return ret;
        }

        /// <summary>
        /// Compares an EAM construction with a gbXML Construction node: U-value, Absorptance,
        /// constructionIsSchematic, then the materials of its first layer.
        /// </summary>
        static public IEnumerable<string> EamConstructionMatchesGbxml(Document revitDoc, XmlNamespaceManager nsmgr, XmlNode root, EnergyAnalysisConstruction construction, XmlNode gbxmlConstruction)
        {
            var ret = new List<string>();

            if (!double.IsNaN(construction.ThermalTransmittance))
            {
                // Only the first U-value child is read. Without one this throws, and since it is
                // outside any try, the exception ends the caller's Check.
                var gbxmlUvalueNode = gbxmlConstruction.SelectNodes("gb:U-value", nsmgr)[0];
                var gbxmlUvalue = double.Parse(gbxmlUvalueNode.InnerText, CultureInfo.InvariantCulture);
                if (!PropertyTestLibrary.aproxEq(construction.ThermalTransmittance, gbxmlUvalue))
                {
                    ret.Add($"mismatching U-value={gbxmlUvalue} != {construction.ThermalTransmittance}=ThermalTransmittance on construction : {PropertyTestLibrary.ConstructionInfo(construction)}");
                }
            }

            // gbxml may have an Absorptance section that Revit does not.  As such, only compare if we get a non-zero value from Revit
            if (!double.IsNaN(construction.Absorptance) && construction.Absorptance != 0)
            {
                try
                {
                    var gbxmlAbsorptanceNode = gbxmlConstruction.SelectNodes("gb:Absorptance", nsmgr)[0];
                    var gbxmlconstructionAbsorptance = double.Parse(gbxmlAbsorptanceNode.InnerText, CultureInfo.InvariantCulture);
                    if (!PropertyTestLibrary.aproxEq(construction.Absorptance, gbxmlconstructionAbsorptance))
                    {
                        ret.Add($"mismatching Absorptance={gbxmlconstructionAbsorptance} != {construction.Absorptance}=Absorptance on construction : {PropertyTestLibrary.ConstructionInfo(construction)}");
                    }
                }
                catch (Exception e)
                {
                    // A missing Absorptance child or unparsable text becomes a message instead of
                    // stopping the comparison.
                    ret.Add($"couldn't check Absorptance " + e.Message + " : " + PropertyTestLibrary.ConstructionInfo(construction));
                }

            }

            // gbxml defaults to false
            if (gbxmlConstruction.Attributes["constructionIsSchematic"] != null
                && construction.IsSchematic != bool.Parse(gbxmlConstruction.Attributes["constructionIsSchematic"].Value))
            {
                // Reached only when the attribute is present and its parsed value differs from
                // IsSchematic. bool.Parse accepts true or false in any letter case and throws on
                // other text, outside any try.
                ret.Add($"mismatching @constructionIsSchematic={gbxmlConstruction.Attributes["constructionIsSchematic"].Value} != {construction.IsSchematic}=IsSchematic  on construction: {PropertyTestLibrary.ConstructionInfo(construction)}");
            }

            // compare materialIdRef in gbxml vs the id and name in material in EAM
            try
            {
                // This try covers the whole layer comparison, including the material comparisons.
                // Any exception there is reported once, and the remaining material pairs are
                // skipped.
                var gbxmlEamMaterialIds = construction.GetMaterialIds();

                // Only the first LayerId is followed, and only the first Layer with that id is
                // read. A construction without LayerId throws and is reported through the catch.
                var layerIdRef = gbxmlConstruction.SelectNodes("gb:LayerId", nsmgr)[0].Attributes["layerIdRef"].Value;
                XmlNodeList gbxmlLayers = root.SelectNodes("//gb:Layer[@id='" + layerIdRef + "']",nsmgr);
                var gbxmlEmaterialIdRefs = new List<string>();
                foreach (XmlNode material in gbxmlLayers[0].SelectNodes("gb:MaterialId",nsmgr))
                {
                    gbxmlEmaterialIdRefs.Add(material.Attributes["materialIdRef"].Value);
                }
                // A count mismatch is reported, but the pairs below still run up to the shorter
                // list. For example, 3 Revit materials against 2 gbXML MaterialIds give this
                // message plus two pairwise checks.
                if (gbxmlEamMaterialIds.Count != gbxmlEmaterialIdRefs.Count) { 
                    ret.Add($"GetMaterialIds().Count={gbxmlEamMaterialIds.Count}!={gbxmlEmaterialIdRefs.Count} the number of gbXML Layers : {PropertyTestLibrary.ConstructionInfo(construction)}");
                }
                // Pairs are matched by position, so the Revit material order must follow the gbXML
                // MaterialId order.
                foreach (var pair in gbxmlEamMaterialIds.Zip(gbxmlEmaterialIdRefs))
                {
                    var gbxmlEamMaterialId = pair.Item1;
                    var gbxmlMaterialRef = pair.Item2;
                    var energyAnalysisMaterialElement = revitDoc.GetElement(gbxmlEamMaterialId) as EnergyAnalysisMaterial;
                    XmlNode gbxmlMaterial;
                    // The gbXML Material is assigned inside the condition and is searched only
                    // when the Revit id resolves to an EnergyAnalysisMaterial. Either failure
                    // gives the message below.
                    if (energyAnalysisMaterialElement != null && (gbxmlMaterial = root.SelectSingleNode("//gb:Material[@id ='" + gbxmlMaterialRef + "']", nsmgr)) != null)
                    {
                        ret.AddRange(EamMaterialMatchesGbxmlMaterial(nsmgr, energyAnalysisMaterialElement, gbxmlMaterial, PropertyTestLibrary.ConstructionInfo(construction)));
                    }
                    else
                    {
                        ret.Add("GetMaterialId does not point to Material //Material[@id ='" + gbxmlMaterialRef + "'] : " + PropertyTestLibrary.ConstructionInfo(construction));
                    }
                }
            }
            catch (Exception e) 
            { 
                ret.Add($"couldn't GetMaterialIds {e.Message} {e.StackTrace} : {PropertyTestLibrary.ConstructionInfo(construction)}");
            }
            return ret;
        }

        /// <summary>
        /// Compares a Revit year schedule with a gbXML Schedule. It first expands the YearSchedule
        /// date ranges into a day-to-week-schedule map, then walks each day of the fixed calendar
        /// year in the second loop. The name checks depend on Strict.
        /// </summary>
        public IEnumerable<string> EamYearScheduleMatchesGbxml(Document revitDoc, XmlNamespaceManager nsmgr, XmlNode root, BuildingOperatingYearSchedule yearSchedule, XmlNode gbxmlSchedule)
        {
            var ret = new List<string>();

            if (Strict)
            {
                var gbxmlScheduleName = gbxmlSchedule.SelectSingleNode("gb:Name", nsmgr).InnerText;
                if (yearSchedule.ScheduleName != gbxmlScheduleName)
                {
                    ret.Add($"mismatching Schedule name {yearSchedule.ScheduleName} != {gbxmlScheduleName}: {PropertyTestLibrary.NodeInfo(gbxmlSchedule)}");
                }
            }

            // The key is each calendar day covered by a YearSchedule segment, and the value is
            // that segment's weekScheduleIdRef.
            var scheduleWeekIdRef = new Dictionary<DateTime, string>();
            XmlNodeList yearScheduleNode = gbxmlSchedule.SelectNodes("gb:YearSchedule", nsmgr);
            foreach (XmlNode yearScheduleSegment in yearScheduleNode)
            {
                var BeginDate = yearScheduleSegment.SelectSingleNode("gb:BeginDate", nsmgr).InnerText;
                // BeginDate and EndDate must be in yyyy-MM-dd form, or ParseExact throws. Both are
                // marked Utc, so the keys compare consistently with the Utc days tested later. The
                // range is inclusive: an EndDate six days after BeginDate adds seven days.
                for (DateTime j = DateTime.SpecifyKind(DateTime.ParseExact(BeginDate, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture), DateTimeKind.Utc); j <= DateTime.SpecifyKind(DateTime.ParseExact(yearScheduleSegment.SelectSingleNode("gb:EndDate", nsmgr).InnerText, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture), DateTimeKind.Utc); j = j.AddDays(1))
                {
                    // A day already covered by an earlier segment is reported as an overlap, and
                    // the assignment below still lets the later segment's week schedule win.
                    if (scheduleWeekIdRef.ContainsKey(j))
                    {
                        ret.Add($"overlapping schedules {j.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)} : {PropertyTestLibrary.NodeInfo(yearScheduleSegment)}//BeginDate[test()='{BeginDate}']");
                    }
                    scheduleWeekIdRef[j] = yearScheduleSegment.SelectSingleNode("gb:WeekScheduleId", nsmgr).Attributes["weekScheduleIdRef"].InnerText;
                }
            }

            // Every day of the fixed year must be covered, and days covered only outside that year
            // are never examined. An uncovered day is reported once and skipped.
            for (DateTime d = DateTime.SpecifyKind(new DateTime(2023, 1, 1), DateTimeKind.Utc); d < DateTime.SpecifyKind(new DateTime(2024, 1, 1), DateTimeKind.Utc); d = d.AddDays(1))
            {
                if (!scheduleWeekIdRef.ContainsKey(d))
                {
                    ret.Add($"schedule gap " + d.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + " : " + PropertyTestLibrary.NodeInfo(gbxmlSchedule));
                    continue;
                }

                // The week schedule is resolved by id. Only its first Day element is read, so its
                // dayScheduleIdRef stands for every day of that week.
                var weekSchedule = root.SelectSingleNode("//gb:WeekSchedule[@id ='" + scheduleWeekIdRef[d] + "']", nsmgr);
                var dayscheduleRefId = weekSchedule.SelectSingleNode("gb:Day", nsmgr).Attributes["dayScheduleIdRef"].InnerText;

                var gbxmlScheduleDay = root.SelectSingleNode("//gb:DaySchedule[@id ='" + dayscheduleRefId + "']", nsmgr);
                var eamDaySchedule = yearSchedule.GetScheduleForDay(d);

                // Day schedule names are compared only in Strict mode. The lookups above run in
                // both modes, so a dangling week or day reference throws either way.
                if (Strict)
                {
                    var gbxmlScheduleDayName = gbxmlScheduleDay.SelectSingleNode("gb:Name", nsmgr).InnerText;

                    if (eamDaySchedule.ScheduleName != gbxmlScheduleDayName)
                    {
                        ret.Add($"mismatching day Schedule name {eamDaySchedule.ScheduleName} != {gbxmlScheduleDayName}: //DaySchedule[@id ='{dayscheduleRefId}']");
                    }
                }
            }

            // Returns the overlap and gap messages for this schedule, plus the name messages in
            // Strict mode.
            return ret;
        }

    }


}
