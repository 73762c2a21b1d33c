// Stand-in for the CAD host's data-model API: CustomExporter, the host's walk of a 3D view for an export context: each element's shape, its faces by material, as meshes.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class CustomExporter : APIObject
    {
        private readonly Document m_document;
        private readonly IExportContext m_context;

        public CustomExporter(Document document, IExportContext context)
        {
            m_document = document ?? throw new Exceptions.ArgumentNullException("document");
            m_context = context ?? throw new Exceptions.ArgumentNullException("context");
        }

        public bool IncludeGeometricObjects { get; set; } = true;

        public bool ShouldStopOnError { get; set; } = true;

        public void Export(View3D view) => Export(new List<ElementId> { view.Id });

        public void Export(IList<ElementId> viewIds)
        {
            if (!m_context.Start())
                return;
            foreach (ElementId viewId in viewIds)
            {
                if (!(m_document.GetElement(viewId) is View3D view))
                    throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "Only 3D views can be exported.", "viewIds");
                if (m_context.OnViewBegin(new ViewNode(view.Id, Camera(view), view.Name)) == RenderNodeAction.Proceed && IncludeGeometricObjects)
                {
                    // Only the document's DirectShape elements are walked, whether or not the view
                    // shows them, and no instance, link, face or light callbacks are made. Revit
                    // sends every element visible in the view through those callbacks.
                    foreach (DirectShape shape in m_document.Elements.OfType<DirectShape>().ToList())
                    {
                        if (m_context.IsCanceled())
                            break;
                        if (m_context.OnElementBegin(shape.Id) == RenderNodeAction.Proceed)
                            ExportShape(shape.GetShape());
                        m_context.OnElementEnd(shape.Id);
                    }
                }
                m_context.OnViewEnd(view.Id);
            }
            m_context.Finish();
        }

        private void ExportShape(IList<GeometryObject> shape)
        {
            foreach (GeometryObject geometry in shape)
            {
                IEnumerable<(ElementId material, Mesh mesh)> meshes = geometry is Solid solid
                    ? solid.Faces.Cast<Face>().Select(f => (f.MaterialElementId, f.Triangulate()))
                    : geometry is Mesh single ? new[] { (ElementId.InvalidElementId, single) } : Enumerable.Empty<(ElementId, Mesh)>();
                foreach (var (materialId, mesh) in meshes)
                {
                    m_context.OnMaterial(new MaterialNode(materialId, Appearance(m_document.GetElement(materialId) as Material)));
                    m_context.OnPolymesh(new PolymeshTopology(mesh));
                }
            }
        }

        /// <summary>The stand-in's rendering appearance of a material: a generic asset of its colour.</summary>
        private static Visual.Asset Appearance(Material material)
        {
            Color color = material?.Color ?? new Color(127, 127, 127);
            var asset = new Visual.Asset(material?.Name ?? "Default", Visual.AssetType.Appearance);
            asset.Add(new Visual.AssetPropertyString("UIDefinition", "Mats\\Generic\\GenericUI.xml"));
            asset.Add(new Visual.AssetPropertyDoubleArray4d("generic_diffuse", new[] { color.Red / 255.0, color.Green / 255.0, color.Blue / 255.0, 1.0 }));
            asset.Add(new Visual.AssetPropertyDouble("generic_transparency", (material?.Transparency ?? 0) / 100.0));
            asset.Add(new Visual.AssetPropertyDouble("generic_glossiness", 0.5));
            asset.Add(new Visual.AssetPropertyBoolean("common_Tint_toggle", false));
            return asset;
        }

        /// <summary>The view's camera: its crop box gives the film size.</summary>
        private static CameraInfo Camera(View3D view)
        {
            BoundingBoxXYZ box = view.CropBox;
            double width = box.Max.X - box.Min.X, height = box.Max.Y - box.Min.Y;
            return new CameraInfo
            {
                HorizontalExtent = width > 0 ? width : 1, VerticalExtent = height > 0 ? height : 1,
                TargetDistance = 1, NearDistance = 0, FarDistance = 1000, IsPerspective = view.IsPerspective
            };
        }
    }
}
