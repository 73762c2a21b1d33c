/*
 * Factory methods that create the spatial containers, a building and a building storey. Each takes
 * its GlobalId from the shared context for the given filer object and uses the context's owner
 * history. Each is marked as an ELEMENT composition and is registered in the instance model before
 * it is returned.
 */
using IFC2X3;
using EbInstanceModel;
using Autodesk.AdvanceSteel.CADAccess;

namespace IFCPlugin
{
    class BuildingIFC
    {
        public static IfcBuilding CreateBuilding(FilerObject fObj, string name, IfcObjectPlacement objectPlacement)
        {
            IfcBuilding building = new IfcBuilding();
            // The id is derived from the filer object, so the caller decides which Advance Steel
            // object the building is tied to.
            building.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(fObj);
            building.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
            building.Name = name;
            building.Description = null;
            building.ObjectType = null;
            building.ObjectPlacement = objectPlacement;
            building.Representation = null;
            building.LongName = null;
            building.CompositionType = IfcElementCompositionEnum.ELEMENT;
            building.ElevationOfRefHeight = null;
            building.ElevationOfTerrain = null;
            building.BuildingAddress = null;

            // Registering the object puts it in the model; an object created but not added would
            // not be part of the instance model.
            EarlyBindingInstanceModel.Add(building);

            return building;
        }

        public static IfcBuildingStorey CreateBuildingStory(FilerObject fObj, string name, IfcObjectPlacement objectPlacement, double elevation)
        {
            IfcBuildingStorey story = new IfcBuildingStorey();
            story.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(fObj);
            story.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
            story.Name = name;
            story.Description = null;
            story.ObjectType = null;
            story.ObjectPlacement = objectPlacement;
            story.Representation = null;
            story.LongName = null;
            story.CompositionType = IfcElementCompositionEnum.ELEMENT;
            // The elevation is stored exactly as passed, with no unit conversion here.
            story.Elevation = elevation;

            EarlyBindingInstanceModel.Add(story);

            return story;
        }
    }
}
