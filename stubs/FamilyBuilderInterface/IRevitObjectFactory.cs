// Stand-in for the family builder's interface library: IRevitObjectFactory, makes the host objects of a family document.
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;

public interface IRevitObjectFactory
{
    Document Document { get; }
    Transform NewTransform();
    XYZ NewXYZ(double x, double y, double z);
    Line NewLineBound(XYZ start, XYZ end);
    FilteredElementCollector NewFilteredElementCollector();
    FamilyParameter NewFamilyParameter(string name, ForgeTypeId groupTypeId, ForgeTypeId specTypeId, bool isInstance = false);
    ReferencePlane NewReferencePlane(XYZ origin, XYZ normal);
    View3D CreateIsometric(ElementId viewFamilyTypeId);
    ElectricalLoadClassification NewElectricalLoadClassification(string name);
    void RotateElement(Element element, Line axis, double angle);
    void SetFamilyCategory(BuiltInCategory category, string taxonomyCode);
}
