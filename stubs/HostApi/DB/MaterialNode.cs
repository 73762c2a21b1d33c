// Stand-in for the CAD host's data-model API: MaterialNode, the material of the meshes exported next.
namespace Autodesk.Revit.DB
{
    public class MaterialNode : RenderNode
    {
        private readonly Visual.Asset m_appearance, m_override;

        public MaterialNode(ElementId materialId, Visual.Asset appearance, Visual.Asset appearanceOverride = null)
        {
            MaterialId = materialId;
            m_appearance = appearance;
            m_override = appearanceOverride;
        }

        public ElementId MaterialId { get; }

        public bool HasOverriddenAppearance => m_override != null;

        public Visual.Asset GetAppearance() => m_appearance;

        public Visual.Asset GetAppearanceOverride() => m_override;
    }
}
