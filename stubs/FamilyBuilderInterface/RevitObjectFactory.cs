// Stand-in for the family builder's interface library: RevitObjectFactory, makes the host objects of a family document, each change in its own transaction unless one is open.
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;

/// <summary>
/// The creation application passed to the constructor is ignored, and only the document is kept.
/// When a change's own transaction fails to commit, RevitTransaction.Commit throws
/// TransactionFailException, and the using block's disposal then rolls that transaction back.
/// </summary>
public class RevitObjectFactory : IRevitObjectFactory
{
    public RevitObjectFactory(Document document, Autodesk.Revit.Creation.Application creationApplication) => Document = document;

    public Document Document { get; }

    public Transform NewTransform() => Transform.Identity;

    public XYZ NewXYZ(double x, double y, double z) => new XYZ(x, y, z);

    public Line NewLineBound(XYZ start, XYZ end) => Line.CreateBound(start, end);

    public FilteredElementCollector NewFilteredElementCollector() => new FilteredElementCollector(Document);

    public FamilyParameter NewFamilyParameter(string name, ForgeTypeId groupTypeId, ForgeTypeId specTypeId, bool isInstance = false) =>
        InTransaction("New family parameter", () => Document.FamilyManager.AddParameter(name, groupTypeId, specTypeId, isInstance));

    /// <summary>A plane through the origin square to the normal.</summary>
    public ReferencePlane NewReferencePlane(XYZ origin, XYZ normal)
    {
        XYZ n = normal.Normalize();
        XYZ along = (System.Math.Abs(n.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX).CrossProduct(n).Normalize();
        return InTransaction("New reference plane", () => Document.FamilyCreate.NewReferencePlane(origin, origin.Add(along), n.CrossProduct(along), null));
    }

    public View3D CreateIsometric(ElementId viewFamilyTypeId) => InTransaction("New 3D view", () => View3D.CreateIsometric(Document, viewFamilyTypeId));

    public ElectricalLoadClassification NewElectricalLoadClassification(string name) =>
        InTransaction("New load classification", () => ElectricalLoadClassification.Create(Document, name));

    public void RotateElement(Element element, Line axis, double angle) =>
        InTransaction("Rotate", () => { ElementTransformUtils.RotateElement(Document, element.Id, axis, angle); return 0; });

    /// <summary>Sets the family's category; the taxonomy code goes into its classification parameter.</summary>
    public void SetFamilyCategory(BuiltInCategory category, string taxonomyCode) => InTransaction("Family category", () =>
    {
        Document.OwnerFamily.FamilyCategory = new Category(new ElementId(category), category.ToString());
        if (!string.IsNullOrEmpty(taxonomyCode))
            Document.OwnerFamily.AddParameter(new Autodesk.Revit.DB.Parameter("Classification", taxonomyCode));
        return 0;
    });

    private T InTransaction<T>(string name, Func<T> change)
    {
        if (Document.IsModifiable)
            return change();
        using (var transaction = new RevitTransaction(Document, name))
        {
            T result = change();
            transaction.Commit();
            return result;
        }
    }
}
