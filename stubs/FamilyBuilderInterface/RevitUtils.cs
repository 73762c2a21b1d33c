// Stand-in for the family builder's interface library: RevitUtils, parameter ties in a family document.
using Autodesk.Revit.DB;

/// <summary>
/// A missing element parameter throws a Revit ArgumentException before any transaction is opened.
/// </summary>
public class RevitUtils : IRevitParameterUtil
{
    private readonly Document m_document;

    public RevitUtils(Document document) => m_document = document;

    public void AssociateElementParameterToFamilyParameter(Element element, BuiltInParameter parameter, FamilyParameter familyParameter)
    {
        Autodesk.Revit.DB.Parameter elementParameter = element.get_Parameter(parameter) ??
            throw new Autodesk.Revit.Exceptions.ArgumentException(new Autodesk.Revit.Exceptions.FunctionId(), "The element has no such parameter.", "parameter");
        using (var transaction = new RevitTransaction(m_document, "Associate parameter"))
        {
            m_document.FamilyManager.AssociateElementParameterToFamilyParameter(elementParameter, familyParameter);
            transaction.Commit();
        }
    }
}
