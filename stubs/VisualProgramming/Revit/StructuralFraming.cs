// Stand-in for the visual-programming host's CAD-host node library: StructuralFraming, a graph's beam, brace or column.
using Revit.GeometryConversion;
using RevitServices.Persistence;
using RevitServices.Transactions;
using DB = Autodesk.Revit.DB;

namespace Revit.Elements
{
    public class StructuralFraming : Element
    {
        private readonly DB.FamilyInstance _instance;
        internal StructuralFraming(DB.FamilyInstance instance) => _instance = instance;
        public override DB.Element InternalElement => _instance;

        public static StructuralFraming BeamByCurve(Autodesk.DesignScript.Geometry.Curve curve, Level level, FamilyType structuralFramingType) =>
            ByCurve(curve, level, structuralFramingType, DB.Structure.StructuralType.Beam);

        public static StructuralFraming ColumnByCurve(Autodesk.DesignScript.Geometry.Curve curve, Level level, FamilyType structuralColumnType) =>
            ByCurve(curve, level, structuralColumnType, DB.Structure.StructuralType.Column);

        /// <summary>
        /// This stub creates a new instance on every call, while Dynamo for Revit binds the created
        /// element to its node and updates it on later runs.
        /// </summary>
        private static StructuralFraming ByCurve(Autodesk.DesignScript.Geometry.Curve curve, Level level, FamilyType type, DB.Structure.StructuralType structuralType)
        {
            var document = DocumentManager.Instance.CurrentDBDocument;
            TransactionManager.Instance.EnsureInTransaction(document);
            var instance = document.Create.NewFamilyInstance(curve.ToRevitType(), (DB.FamilySymbol)type.InternalElement,
                                                             (DB.Level)level?.InternalElement, structuralType);
            TransactionManager.Instance.TransactionTaskDone();
            return new StructuralFraming(instance);
        }
    }
}
