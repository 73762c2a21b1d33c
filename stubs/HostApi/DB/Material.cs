// Stand-in for the CAD host's data-model API: Material.
namespace Autodesk.Revit.DB
{
    public class Material : Element
    {
        private Color m_color = new Color(127, 127, 127);
        private int m_transparency;

        public Color Color
        {
            get => m_color;
            set
            {
                Color old = m_color;
                Modify(() => m_color = old);
                m_color = value;
            }
        }

        public int Transparency
        {
            get => m_transparency;
            set
            {
                int old = m_transparency;
                Modify(() => m_transparency = old);
                m_transparency = value;
            }
        }
    }
}
