using System.Collections.Generic;
using System.IO;

using Autodesk.AdvanceSteel.BuildingStructure;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Modelling;

using IFC2X3;

using Geometry = Autodesk.AdvanceSteel.Geometry;

namespace IFCPlugin
{
    //This class will setup the IFC data for the project (building, site and belonging data)
    class SetupProjectData
    {
        /// <summary>
        /// Order matters: header and owner history must exist before any rooted entity is created,
        /// because every entity reads the owner history from the context.
        /// </summary>
        public static void CreateProjectData(string filename, ExportUnitType unitType, ObjectExport ifcExport)
        {
            //Create the header
            HeaderIFC.CreateHeader(Path.GetFileName(filename), ifcExport);

            //Setup the user and audit information
            ContextIFC.Instance.CreateOwnerHistory();

            //Setup the geometric representation context
            ContextIFC.Instance.CreateGeometricRepresentationSubContext("Body", "Model");

            //Create a new IfcProject with its child objects
            ProjectIFC projectIFC = ProjectIFC.Create(unitType);

            // Get the placement 
            IfcObjectPlacement objPlacement = new IfcLocalPlacement()
            {
                PlacementRelTo = null,
                RelativePlacement = ContextIFC.Instance.IfcWCSAsix2Placement
            };

            //Create a new IfcSite
            // Owner is IfcProject
            IfcSite ifcSite = SiteIFC.CreateSite(objPlacement);

            //Aggregate the ifcSite to the IfcProject
            IfcProject ifcProject = projectIFC.ToIfcProject;
            List<IfcObjectDefinition> relObjDefList = new List<IfcObjectDefinition>();
            relObjDefList.Add(ifcSite);
            // The site is stored in the context only after it is aggregated, so later lookups
            // through the context see a site that is already tied to the project.
            RelAggregatesIFC.AddRelAggregates(ifcProject, relObjDefList);

            // Update the context
            ContextIFC.Instance.SetIfcSite(ifcSite);

            // Get the project data
            ProjectData projectData = ProjectDataManager.GetProjectData();
            // The project name becomes the building name only when it is not blank and there is
            // exactly one structure.
            string name = projectData.GetData(Autodesk.AdvanceSteel.Modelling.ProjectData.eID.PROJECT_NAME);

            // Building Storey entries
            List<IfcObjectDefinition> storeyList = new List<IfcObjectDefinition>();
            List<IfcObjectDefinition> buildingList = new List<IfcObjectDefinition>();

            // Extract building element
            BuildingStructureManager bsm = BuildingStructureManager.getBuildingStructureManager();
            // Without a building manager or structure list, one default building with one storey
            // at elevation 0 is created instead.
            if ((bsm != null) && (bsm.ListObject != null))
            {
                var buildingStructureObjects = bsm.ListObject.Structures;
                // One building structure object: one IfcBuilding object
                foreach (var bso in buildingStructureObjects)
                {
                    // Get the placement 
                    IfcObjectPlacement objPlacementBuilding = new IfcLocalPlacement()
                    {
                        PlacementRelTo = objPlacement,
                        RelativePlacement = ContextIFC.Instance.IfcWCSAsix2Placement
                    };

                    // Get the name of the building
                    if (string.IsNullOrWhiteSpace(name) || buildingStructureObjects.Count > 1)
                    {
                        // Once replaced, the name holds the previous structure's name, so with
                        // several structures each one is renamed from its own structure name.
                        name = bsm.ListObject.GetStructureName(bso);
                    }

                    // Create the Building object of the current structure object
                    IfcBuilding building = BuildingIFC.CreateBuilding(bso, name, objPlacementBuilding);
                    buildingList.Add(building);

                    // Get the level of the current building
                    var levelStructureItems = bso.LevelTreeObject.StructureItems;
                    // Cycle through all levels
                    foreach (var elem in levelStructureItems)
                    {
                        LevelObject levelObj = elem as LevelObject;
                        if (levelObj != null)
                        {
                            // Calculate the absolute height to get the Z-elevation 
                            double zElevation = 0;
                            // Storeys are placed by absolute height, e.g. a level at 3500 gets a
                            // translation of (0, 0, 3500) relative to the building placement.
                            levelObj.CalculateMainPlaneAbsoluteHeight(ref zElevation);

                            // Axis3d not yet supported
                            Geometry.Matrix3d matrix = Geometry.Matrix3d.kIdentity;
                            matrix.SetTranslation(Geometry.Vector3d.kZAxis * zElevation);

                            // Get the name of the level
                            string storeyName = elem.Parent.GetStructureItemName(elem);

                            // Get the placement 
                            IfcObjectPlacement objPlacementStorey = new IfcLocalPlacement()
                            {
                                PlacementRelTo = objPlacementBuilding,
                                RelativePlacement = new IfcAxis2Placement()
                                {
                                    Value = matrix.ToIfcAxis2Placement3D()
                                }
                            };

                            // Create the storey of the current level
                            IfcBuildingStorey storey = BuildingIFC.CreateBuildingStory(levelObj,
                                                                                        storeyName,
                                                                                        objPlacementStorey,
                                                                                        matrix.ToZElevation());
                            // Add storey to the parent container
                            storeyList.Add(storey);
                            
                            // Add storey to the context map
                            ContextIFC.Instance.AddSpatialElemToMap(levelObj.GetObjectId(), storey);
                        }
                    }
                    // If the structure item list is empty create a default storey
                    if (levelStructureItems.Count == 0)
                    {
                        // Axis3d not yet supported
                        Geometry.Matrix3d matrix = Geometry.Matrix3d.kIdentity;
                        // A default storey sits at the building origin, with elevation 0.
                        matrix.SetTranslation(Geometry.Vector3d.kZAxis * 0);

                        // Get the placement 
                        IfcObjectPlacement objPlacementStorey = new IfcLocalPlacement()
                        {
                            PlacementRelTo = objPlacementBuilding,
                            RelativePlacement = new IfcAxis2Placement()
                            {
                                Value = matrix.ToIfcAxis2Placement3D()
                            }
                        };

                        // Create the storey of the current level
                        IfcBuildingStorey storey = BuildingIFC.CreateBuildingStory(null,
                                                                                    "Default Storey",
                                                                                    objPlacementStorey,
                                                                                    0);
                        // Add storey to the parent container
                        storeyList.Add(storey);

                        // Add storey to the context map
                        try
                        {
                            // Mapping is keyed by object id, so a null id may collide with an
                            // existing entry; the failure is ignored so export can continue.
                            ContextIFC.Instance.AddSpatialElemToMap(ObjectId.kNull, storey);
                        }
                        catch {}
                    }
                    
                    // Add the IfcBuildingStry to the IfcBuilding
                    string relName = "All storey from " + name;
                    // The storey list is reused across buildings, so it must be cleared after each
                    // aggregation; the helper copies it first.
                    RelAggregatesIFC.AddRelAggregates(relName, null, building, storeyList);
                    // Without this, every later building would also aggregate the earlier
                    // buildings' storeys.
                    storeyList.Clear();
                }
            }
            // Not building structure defined - create default IfcBuilding & IfcBuildingStorey
            else
            {
                // Get the placement 
                IfcObjectPlacement objPlacementBuilding = new IfcLocalPlacement()
                {
                    PlacementRelTo = objPlacement,
                    RelativePlacement = ContextIFC.Instance.IfcWCSAsix2Placement
                };

                // Default Building
                if (string.IsNullOrWhiteSpace(name))
                {
                    name = "Default Building";
                }
                IfcBuilding building = BuildingIFC.CreateBuilding(null, name, objPlacementBuilding);
                buildingList.Add(building);

                // Axis3d not yet supported
                Geometry.Matrix3d matrix = Geometry.Matrix3d.kIdentity;

                // Get the placement 
                IfcObjectPlacement objPlacementStorey = new IfcLocalPlacement()
                {
                    PlacementRelTo = objPlacementBuilding,
                    RelativePlacement = new IfcAxis2Placement()
                    {
                        Value = matrix.ToIfcAxis2Placement3D()
                    }
                };

                // Set Z-elevation to 0
                IfcBuildingStorey storey = BuildingIFC.CreateBuildingStory(null,
                                                                            "Default storey",
                                                                            objPlacementStorey,
                                                                            0.0);
                // Add the IfcBuildingStry to the IfcBuilding
                string relName = "All storey from Building";
                // Here the storey is aggregated before being mapped, unlike the structured path.
                RelAggregatesIFC.AddRelAggregates(relName, null, building, new List<IfcObjectDefinition>() { storey });
                // Add storey to the context map
                try
                {
                    ContextIFC.Instance.AddSpatialElemToMap(ObjectId.kNull, storey);
                }
                catch { }
            }

            // Add the IfcBuilding to the IfcSite
            RelAggregatesIFC.AddRelAggregates(ifcSite, buildingList);
        }
    }
}
