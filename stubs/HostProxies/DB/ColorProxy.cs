// Stand-in for the CAD host's managed proxy layer: ColorProxy, the proxy side of a colour (the host's packed 0x00BBGGRR value).
namespace Autodesk.Revit.Proxy.DB;

public sealed class ColorProxy
{
    private readonly uint m_color;

    public ColorProxy(uint color)
    {
        m_color = color;
    }

    public ColorProxy(byte red, byte green, byte blue) : this((uint)(red | green << 8 | blue << 16))
    {
    }

    public byte Red => (byte)m_color;

    public byte Green => (byte)(m_color >> 8);

    public byte Blue => (byte)(m_color >> 16);

    /// <summary>The packed colour as the host stores it.</summary>
    public uint getAColor() => m_color;
}
