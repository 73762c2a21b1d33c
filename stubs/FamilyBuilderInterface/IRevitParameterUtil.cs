// Stand-in for the family builder's interface library: IRevitParameterUtil, ties element parameters to family parameters.
using Autodesk.Revit.DB;

public interface IRevitParameterUtil
{
    void AssociateElementParameterToFamilyParameter(Element element, BuiltInParameter parameter, FamilyParameter familyParameter);
}
