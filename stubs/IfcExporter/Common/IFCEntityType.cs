// Stand-in for the IFC exporter library: IFCEntityType, the IFC entity types created by type (the ones named by callers).
namespace Revit.IFC.Common.Enums
{
    public enum IFCEntityType
    {
        IfcActorRole, IfcElementQuantity, IfcPropertyDefinition, IfcPropertySet, IfcPropertySetDefinition, IfcRelAggregates,
        IfcRelAssigns, IfcRelAssignsTasks, IfcRelAssignsToActor, IfcRelAssignsToControl, IfcRelAssignsToGroup,
        IfcRelAssignsToProcess, IfcRelAssignsToProduct, IfcRelAssignsToProjectOrder, IfcRelAssignsToResource, IfcRelAssociates,
        IfcRelAssociatesClassification, IfcRelAssociatesDocument, IfcRelAssociatesLibrary, IfcRelAssociatesMaterial,
        IfcRelDecomposes, IfcRelNests, IfcRelOccupiesSpaces, IfcRelationship, IfcRoot
    }
}
