// Stand-in for the CAD host's data-model API: Floor, made from boundary loops on a level, optionally sloped along an arrow; its top face and shape editor.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Floor : HostObject
    {
        private SlabShapeEditor m_shapeEditor;

        /// <summary>The boundary loops it was made from, the outer one first.</summary>
        public IList<CurveLoop> Profile { get; private set; } = new List<CurveLoop>();

        /// <summary>The slope arrow, or null for a flat floor; the floor rises along it by the slope angle.</summary>
        public Line SlopeArrow { get; private set; }

        public FloorType FloorType
        {
            get => Document?.GetElement(GetTypeId()) as FloorType;
            set => ChangeTypeId(value.Id);
        }

        /// <summary>The sketch holding the floor's boundary; invalid for a floor made without one.</summary>
        public ElementId SketchId { get; set; } = ElementId.InvalidElementId;

        public double Slope { get; private set; }

        /// <summary>Makes a floor of the type on the level; needs an open transaction.</summary>
        public static Floor Create(Document document, IList<CurveLoop> profile, ElementId floorTypeId, ElementId levelId, bool isStructural, Line slopeArrow, double slope)
        {
            if (profile == null || profile.Count == 0 || profile.Any(l => l.IsOpen()))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The profile is not a set of closed loops.", nameof(profile));
            var floor = new Floor { Profile = profile.ToList(), SlopeArrow = slopeArrow, Slope = slopeArrow == null ? 0 : slope };
            floor.Category = new Category(new ElementId(BuiltInCategory.OST_Floors), nameof(BuiltInCategory.OST_Floors));
            document.CreateElement(floor);
            floor.TypeId = floorTypeId;
            floor.LevelId = levelId;
            floor.AddParameter(new Parameter("Structural", isStructural ? 1 : 0, BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL));
            floor.AddParameter(new Parameter("Height Offset From Level", 0.0, BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM));
            return floor;
        }

        /// <summary>
        /// The point of the face vertically above or below the point: the level's elevation plus the offset,
        /// raised along the slope arrow (the stand-in's floors have no thickness, so both faces coincide).
        /// </summary>
        public XYZ GetVerticalProjectionPoint(XYZ point, FloorFace floorFace)
        {
            double z = (Document?.GetElement(LevelId) as Level)?.Elevation ?? 0;
            z += get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM)?.AsDouble() ?? 0;
            if (SlopeArrow != null)
            {
                XYZ direction = new XYZ(SlopeArrow.Direction.X, SlopeArrow.Direction.Y, 0).Normalize();
                XYZ start = SlopeArrow.GetEndPoint(0);
                z += new XYZ(point.X - start.X, point.Y - start.Y, 0).DotProduct(direction) * Math.Tan(Slope);
            }
            return new XYZ(point.X, point.Y, z);
        }

        public SlabShapeEditor GetSlabShapeEditor() => m_shapeEditor ??= new SlabShapeEditor(this);
    }
}
