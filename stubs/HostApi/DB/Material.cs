// Stand-in for the CAD host's data-model API: Material.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Material : Element
    {
        private Color m_color = new Color(127, 127, 127);
        private int m_transparency;

        /// <summary>The class the material is listed under (e.g. "Concrete").</summary>
        public string MaterialClass { get; set; } = "";

        /// <summary>The property set element holding the material's structural asset; InvalidElementId when none.</summary>
        public ElementId StructuralAssetId { get; set; } = ElementId.InvalidElementId;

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

        /// <summary>A copy of the material under the name, which no other material may have; needs an open transaction.</summary>
        public Material Duplicate(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || Document.Elements.OfType<Material>().Any(m => m.Name == name))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The name is empty or in use.", "name");
            var copy = new Material { Category = Category, Color = Color, Transparency = Transparency };
            Document.CreateElement(copy);
            copy.Name = name;
            return copy;
        }
    }
}
