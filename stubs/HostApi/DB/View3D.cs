// Stand-in for the CAD host's data-model API: View3D.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class View3D : View
    {
        /// <summary>Hides the analytical model's categories in the view.</summary>
        public bool AreAnalyticalModelCategoriesHidden { get; set; }

        /// <summary>True for a category the view can hide: any category but the view's own annotations.</summary>
        public bool CanCategoryBeHidden(ElementId categoryId) => categoryId != null && categoryId != ElementId.InvalidElementId;

        private bool m_isPerspective;

        private readonly RenderingSettings m_renderingSettings = new RenderingSettings();

        public View3D()
        {
            AddParameter(new Parameter("Phase", ElementId.InvalidElementId, BuiltInParameter.VIEW_PHASE));
            AddParameter(new Parameter("Phase Filter", ElementId.InvalidElementId, BuiltInParameter.VIEW_PHASE_FILTER));
            ViewType = ViewType.ThreeD;
        }

        /// <summary>
        /// Revit has no such property; its section box is read by GetSectionBox and set by
        /// SetSectionBox.
        /// </summary>
        public BoundingBoxXYZ SectionBox { get; set; } = new BoundingBoxXYZ();

        public BoundingBoxXYZ GetSectionBox() => SectionBox;

        public bool IsSectionBoxActive { get; set; }

        public RenderingSettings GetRenderingSettings() => m_renderingSettings;

        public bool IsPerspective => m_isPerspective;

        /// <summary>
        /// This is settable here; in Revit IsLocked is read-only and changes only by locking or
        /// unlocking the view's saved orientation.
        /// </summary>
        public bool IsLocked { get; set; }

        public ElementId AnalysisDisplayStyleId { get; set; } = ElementId.InvalidElementId;

        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            if (document.GetElement(viewFamilyTypeId) is not ViewFamilyType { ViewFamily: ViewFamily.ThreeDimensional })
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The type is not a 3D view family type.", "viewFamilyTypeId");
            }

            var view = new View3D { Name = "{3D} " + (document.Elements.OfType<View3D>().Count() + 1), TypeId = viewFamilyTypeId };
            view.SetOrientation(new ViewOrientation3D(new XYZ(1, 1, 1), new XYZ(-1, -1, 2).Normalize(), new XYZ(-1, -1, -1).Normalize()));
            return document.CreateElement(view);
        }

        public ViewOrientation3D GetOrientation() => new ViewOrientation3D(Origin, UpDirection, ViewDirection.Negate());

        public void SetOrientation(ViewOrientation3D newViewOrientation3D)
        {
            if (IsLocked)
            {
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The view is locked.");
            }

            ViewOrientation3D old = GetOrientation();
            Modify(() => Orient(old));
            Orient(newViewOrientation3D);
        }

        public bool CanToggleBetweenPerspectiveAndIsometric() => !IsLocked;

        public void ToggleToIsometric() => Toggle(false);

        public void ToggleToPerspective() => Toggle(true);

        private void Toggle(bool perspective)
        {
            if (!CanToggleBetweenPerspectiveAndIsometric())
            {
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The view cannot be toggled.");
            }

            bool old = m_isPerspective;
            Modify(() => m_isPerspective = old);
            m_isPerspective = perspective;
        }

        private void Orient(ViewOrientation3D orientation)
        {
            Origin = orientation.EyePosition;
            UpDirection = orientation.UpDirection;
            ViewDirection = orientation.ForwardDirection.Negate();
            RightDirection = orientation.ForwardDirection.CrossProduct(orientation.UpDirection);
        }
    }
}
