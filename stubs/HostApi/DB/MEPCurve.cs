// Stand-in for the CAD host's data-model API: MEPCurve, a duct, pipe or conduit run along a line.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class MEPCurve : Element
    {
        /// <summary>Makes the run of the type on the level between the points, with its size parameters; needs an open transaction.</summary>
        internal static T Create<T>(Document document, T curve, ElementId typeId, ElementId levelId, XYZ start, XYZ end, params BuiltInParameter[] sizes) where T : MEPCurve
        {
            if (!(document.GetElement(typeId) is ElementType) || !(document.GetElement(levelId) is Level))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The type or the level does not exist.", "typeId");
            curve.Location = new LocationCurve(Line.CreateBound(start, end));
            curve.TypeId = typeId;
            curve.LevelId = levelId;
            foreach (BuiltInParameter size in sizes)
                curve.AddParameter(new Parameter(size.ToString(), 0.5, size));
            document.CreateElement(curve);
            curve.Name = document.GetElement(typeId).Name;
            return curve;
        }
    }
}
