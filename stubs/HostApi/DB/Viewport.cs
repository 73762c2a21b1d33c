// Stand-in for the CAD host's data-model API: Viewport, a view placed on a sheet.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Viewport : Element
    {
        public ElementId ViewId { get; set; } = ElementId.InvalidElementId;

        public ElementId SheetId { get; set; } = ElementId.InvalidElementId;

        private XYZ m_boxCenter = XYZ.Zero;

        public XYZ GetBoxCenter() => m_boxCenter;

        /// <summary>The viewport's outline on the sheet: here a point at its centre.</summary>
        public Outline GetBoxOutline() => new Outline(m_boxCenter, m_boxCenter);

        /// <summary>Maps the view's projection onto the sheet: a move to the viewport's centre.</summary>
        public Transform GetProjectionToSheetTransform() => Transform.CreateTranslation(m_boxCenter);

        public void SetBoxCenter(XYZ point)
        {
            XYZ old = m_boxCenter;
            Modify(() => m_boxCenter = old);
            m_boxCenter = point;
        }

        /// <summary>Places the view on the sheet centred on the point; a view is placed on one sheet at most.</summary>
        public static Viewport Create(Document document, ElementId viewSheetId, ElementId viewId, XYZ point)
        {
            if (!(document.GetElement(viewSheetId) is ViewSheet))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The id is not a sheet.", "viewSheetId");
            if (!(document.GetElement(viewId) is View) || document.Elements.OfType<Viewport>().Any(v => v.ViewId == viewId))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The view can't be added to the sheet.", "viewId");
            var viewport = new Viewport { ViewId = viewId, SheetId = viewSheetId, m_boxCenter = point };
            viewport.Category = new Category(new ElementId(BuiltInCategory.OST_Viewports), nameof(BuiltInCategory.OST_Viewports));
            return document.CreateElement(viewport);
        }
    }
}
