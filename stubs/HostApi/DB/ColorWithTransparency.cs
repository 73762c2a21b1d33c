// Stand-in for the CAD host's data-model API: ColorWithTransparency.
namespace Autodesk.Revit.DB
{
    public class ColorWithTransparency : APIObject
    {
        private readonly uint m_red, m_green, m_blue, m_transparency;

        public ColorWithTransparency(uint red, uint green, uint blue, uint transparency)
        {
            m_red = red;
            m_green = green;
            m_blue = blue;
            m_transparency = transparency;
        }

        public uint GetRed() => m_red;

        public uint GetGreen() => m_green;

        public uint GetBlue() => m_blue;

        public uint GetTransparency() => m_transparency;
    }
}
