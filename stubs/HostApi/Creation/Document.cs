// Stand-in for the CAD host's data-model API: Creation.Document, the factory of a project's elements (the members the parts call).
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
    public class Document
    {
        private readonly Autodesk.Revit.DB.Document m_document;

        internal Document(Autodesk.Revit.DB.Document document) => m_document = document;

        public Autodesk.Revit.DB.Architecture.RoomTag NewRoomTag(LinkElementId roomId, UV point, ElementId viewId) =>
            NewTag(new Autodesk.Revit.DB.Architecture.RoomTag(), roomId.HostElementId, point, viewId);

        public Autodesk.Revit.DB.Mechanical.SpaceTag NewSpaceTag(Autodesk.Revit.DB.Mechanical.Space space, UV point, View view) =>
            NewTag(new Autodesk.Revit.DB.Mechanical.SpaceTag(), space.Id, point, view.Id);

        public AreaTag NewAreaTag(ViewPlan areaView, Area area, UV point) => NewTag(new AreaTag(), area.Id, point, areaView.Id);

        /// <summary>Places the tag of the room, space or area in the view at the point; needs an open transaction.</summary>
        private T NewTag<T>(T tag, ElementId taggedId, UV point, ElementId viewId) where T : SpatialElementTag
        {
            if (!(m_document.GetElement(taggedId) is SpatialElement) || !(m_document.GetElement(viewId) is View))
                throw new Autodesk.Revit.Exceptions.ArgumentException(new Autodesk.Revit.Exceptions.FunctionId(), "The element or the view does not exist.", "viewId");
            tag.TaggedId = taggedId;
            tag.OwnerViewId = viewId;
            tag.Location = new LocationPoint(new XYZ(point.U, point.V, 0));
            return m_document.CreateElement(tag);
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType)
        {
            if (symbol == null || !symbol.IsActive)
                throw new Autodesk.Revit.Exceptions.ArgumentException(new Autodesk.Revit.Exceptions.FunctionId(), "The symbol is not active.", "symbol");
            var instance = new FamilyInstance();
            m_document.CreateElement(instance);
            instance.TypeId = symbol.Id;
            instance.Name = symbol.Name;
            instance.Location = new LocationPoint(location);
            return instance;
        }

        /// <summary>A rectangular opening in the wall between the two corners.</summary>
        public Opening NewOpening(Wall wall, XYZ pntStart, XYZ pntEnd)
        {
            return m_document.CreateElement(new Opening { Host = wall, BoundaryRect = new System.Collections.Generic.List<XYZ> { pntStart, pntEnd } });
        }

        /// <summary>An opening of the profile cut through the host (a floor, roof or ceiling).</summary>
        public Opening NewOpening(Element hostElement, CurveArray profile, bool bPerpendicularFace)
        {
            return m_document.CreateElement(new Opening { Host = hostElement, BoundaryCurves = profile });
        }

        /// <summary>A model line of the curve on the sketch plane.</summary>
        public ModelCurve NewModelCurve(Curve curve, SketchPlane sketchPlane)
        {
            var modelCurve = m_document.CreateElement(new ModelCurve());
            modelCurve.Location = new LocationCurve(curve);
            return modelCurve;
        }

        /// <summary>A beam, brace or column along the curve on the level; needs an active symbol.</summary>
        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            FamilyInstance instance = NewFamilyInstance(curve.GetEndPoint(0), symbol, structuralType);
            var category = structuralType == StructuralType.Column ? BuiltInCategory.OST_StructuralColumns : BuiltInCategory.OST_StructuralFraming;
            instance.Category = new Category(new ElementId(category), category.ToString());
            instance.StructuralType = structuralType;
            instance.Location = new LocationCurve(curve);
            if (level != null) instance.LevelId = level.Id;
            return instance;
        }

        /// <summary>An instance at the point, hosted by the element, on the level; needs an active symbol.</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType)
        {
            FamilyInstance instance = NewFamilyInstance(location, symbol, structuralType);
            instance.Host = host;
            if (level != null) instance.LevelId = level.Id;
            return instance;
        }
    }
}
