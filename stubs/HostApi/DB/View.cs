// Stand-in for the CAD host's data-model API: View.
using System.Collections.Generic;
using System.Linq;
namespace Autodesk.Revit.DB
{
    public class View : Element
    {
        private BoundingBoxXYZ m_cropBox = new BoundingBoxXYZ();
        private readonly DirectContext3D.DirectContext3DHandleOverrides m_handleOverrides = new DirectContext3D.DirectContext3DHandleOverrides();

        /// <summary>The view's temporary modes (reveal hidden elements and so on).</summary>
        public TemporaryViewModes TemporaryViewModes { get; } = new TemporaryViewModes();

        public bool CropBoxActive { get; set; }

        /// <summary>Whether coordination-model handles are hidden in the view.</summary>
        public bool AreCoordinationModelHandlesHidden { get; set; }

        /// <summary>The view's visibility and graphics overrides of direct-context handles.</summary>
        public DirectContext3D.DirectContext3DHandleOverrides GetDirectContext3DHandleOverrides() => m_handleOverrides;
        private int m_scale = 100;
        private DisplayStyle m_displayStyle = DisplayStyle.Wireframe;
        private ElementId m_viewTemplateId = ElementId.InvalidElementId;

        /// <summary>
        /// This is settable here, as is IsTemplate; in Revit both are read-only and fixed when the
        /// view is made.
        /// </summary>
        public ViewType ViewType { get; set; } = ViewType.Undefined;

        public ViewDiscipline Discipline { get; set; } = ViewDiscipline.Architectural;

        /// <summary>The model-to-projection transforms of the view, each with the region it holds in: one, the identity, here.</summary>
        public IList<TransformWithBoundary> GetModelToProjectionTransforms() =>
            new List<TransformWithBoundary> { new TransformWithBoundary(Transform.Identity, new CurveLoop()) };

        /// <summary>True for a view of an assembly.</summary>
        public bool IsAssemblyView { get; set; }

        /// <summary>True when the view maps model to sheet coordinates; a plan, section or drafting view here.</summary>
        public bool HasViewTransforms() => ViewType != ViewType.Undefined && ViewType != ViewType.Schedule && ViewType != ViewType.DrawingSheet;

        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;

        public SunAndShadowSettings SunAndShadowSettings { get; set; } = new SunAndShadowSettings();

        public bool IsTemplate { get; set; }

        /// <summary>Views other than templates and browsers can be printed.</summary>
        public bool CanBePrinted => !IsTemplate && ViewType != ViewType.ProjectBrowser && ViewType != ViewType.SystemBrowser;

        public bool CanModifyDisplayStyle() => !IsTemplate;

        private readonly System.Collections.Generic.HashSet<ElementId> m_hidden = new System.Collections.Generic.HashSet<ElementId>();

        /// <summary>
        /// Unlike the setters below, this registers no Modify step to restore the old set; Revit
        /// records hiding in the open transaction and rejects elements that cannot be hidden.
        /// </summary>
        public void HideElements(System.Collections.Generic.ICollection<ElementId> elementIds)
        {
            foreach (ElementId id in elementIds) m_hidden.Add(id);
        }

        public void UnhideElements(System.Collections.Generic.ICollection<ElementId> elementIds)
        {
            foreach (ElementId id in elementIds) m_hidden.Remove(id);
        }

        internal bool IsElementHidden(ElementId id) => m_hidden.Contains(id);

        private readonly System.Collections.Generic.Dictionary<long, bool> m_hiddenCategories = new System.Collections.Generic.Dictionary<long, bool>();

        private readonly System.Collections.Generic.Dictionary<long, ElementId> m_colorFillSchemes = new System.Collections.Generic.Dictionary<long, ElementId>();

        public ElementId GetColorFillSchemeId(ElementId categoryId) =>
            m_colorFillSchemes.TryGetValue(categoryId.Value, out ElementId id) ? id : ElementId.InvalidElementId;

        public void SetColorFillSchemeId(ElementId categoryId, ElementId schemeId)
        {
            ElementId old = GetColorFillSchemeId(categoryId);
            Modify(() => m_colorFillSchemes[categoryId.Value] = old);
            m_colorFillSchemes[categoryId.Value] = schemeId;
        }

        public bool GetCategoryHidden(ElementId categoryId) => m_hiddenCategories.TryGetValue(categoryId.Value, out bool hidden) && hidden;

        /// <summary>
        /// Any category is accepted here, while Revit throws for a category that cannot be hidden
        /// in the view.
        /// </summary>
        public void SetCategoryHidden(ElementId categoryId, bool hide)
        {
            bool old = GetCategoryHidden(categoryId);
            Modify(() => m_hiddenCategories[categoryId.Value] = old);
            m_hiddenCategories[categoryId.Value] = hide;
        }

        private readonly System.Collections.Generic.Dictionary<long, OverrideGraphicSettings> m_elementOverrides = new System.Collections.Generic.Dictionary<long, OverrideGraphicSettings>();
        private readonly System.Collections.Generic.Dictionary<long, OverrideGraphicSettings> m_categoryOverrides = new System.Collections.Generic.Dictionary<long, OverrideGraphicSettings>();

        public OverrideGraphicSettings GetElementOverrides(ElementId elementId) =>
            new OverrideGraphicSettings(m_elementOverrides.TryGetValue(elementId.Value, out OverrideGraphicSettings o) ? o : null);

        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings) => SetOverrides(m_elementOverrides, elementId, overrideGraphicSettings);

        public OverrideGraphicSettings GetCategoryOverrides(ElementId categoryId) =>
            new OverrideGraphicSettings(m_categoryOverrides.TryGetValue(categoryId.Value, out OverrideGraphicSettings o) ? o : null);

        public void SetCategoryOverrides(ElementId categoryId, OverrideGraphicSettings overrideGraphicSettings) => SetOverrides(m_categoryOverrides, categoryId, overrideGraphicSettings);

        /// <summary>Whether the view can draw the category otherwise: a category the UI lists.</summary>
        public bool IsCategoryOverridable(ElementId categoryId) => Document != null && Category.GetCategory(Document, categoryId)?.IsVisibleInUI == true;

        private void SetOverrides(System.Collections.Generic.Dictionary<long, OverrideGraphicSettings> map, ElementId id, OverrideGraphicSettings settings)
        {
            bool had = map.TryGetValue(id.Value, out OverrideGraphicSettings old);
            Modify(() => { if (had) map[id.Value] = old; else map.Remove(id.Value); });
            map[id.Value] = new OverrideGraphicSettings(settings);
        }

        /// <summary>The ids of the parameters a template does not control: all of them unless set.</summary>
        public System.Collections.Generic.ICollection<ElementId> GetNonControlledTemplateParameterIds() =>
            GetOrderedParameters().Select(p => p.Id).Where(id => !ControlledTemplateParameterIds.Contains(id.Value)).ToList();

        /// <summary>The parameters this view, as a template, controls (the stand-in's way to set a template up).</summary>
        public System.Collections.Generic.ISet<long> ControlledTemplateParameterIds { get; } = new System.Collections.Generic.HashSet<long>();

        /// <summary>Whether the detail level is the view's own, not its template's.</summary>
        public bool CanModifyDetailLevel() =>
            !(Document?.GetElement(ViewTemplateId) is View template && template.ControlledTemplateParameterIds.Contains((long)BuiltInParameter.VIEW_DETAIL_LEVEL));

        /// <summary>The view this one depends on (its "VIEW_DEPENDENCY_PARENT_VIEW"), or the invalid id.</summary>
        public ElementId GetPrimaryViewId() => get_Parameter(BuiltInParameter.VIEW_DEPENDENCY_PARENT_VIEW)?.AsElementId() ?? ElementId.InvalidElementId;

        public XYZ Origin { get; protected set; } = XYZ.Zero;

        public XYZ RightDirection { get; protected set; } = XYZ.BasisX;

        public XYZ UpDirection { get; protected set; } = XYZ.BasisY;

        public XYZ ViewDirection { get; protected set; } = XYZ.BasisZ;

        public BoundingBoxUV Outline => new BoundingBoxUV(m_cropBox.Min.X / m_scale, m_cropBox.Min.Y / m_scale, m_cropBox.Max.X / m_scale, m_cropBox.Max.Y / m_scale);

        public BoundingBoxXYZ CropBox
        {
            get => m_cropBox;
            set
            {
                BoundingBoxXYZ old = m_cropBox;
                Modify(() => m_cropBox = old);
                m_cropBox = value;
            }
        }

        /// <summary>
        /// Any int is stored here, while Revit rejects scales outside 1 to 24000.
        /// </summary>
        public int Scale
        {
            get => m_scale;
            set
            {
                int old = m_scale;
                Modify(() => m_scale = old);
                m_scale = value;
            }
        }

        public DisplayStyle DisplayStyle
        {
            get => m_displayStyle;
            // No CanModifyDisplayStyle check is made, so a template's style changes too; Revit
            // throws when the style cannot be modified.
            set
            {
                DisplayStyle old = m_displayStyle;
                Modify(() => m_displayStyle = old);
                m_displayStyle = value;
            }
        }

        /// <summary>
        /// Any id is stored here, while Revit throws unless the id is the invalid id or a template
        /// that fits this view.
        /// </summary>
        public ElementId ViewTemplateId
        {
            get => m_viewTemplateId;
            set
            {
                ElementId old = m_viewTemplateId;
                Modify(() => m_viewTemplateId = old);
                m_viewTemplateId = value;
            }
        }
    }
}
