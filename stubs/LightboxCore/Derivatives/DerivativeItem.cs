// Stands in for the association engine library: DerivativeItem, a node of a derivative (a resource or a geometry).
namespace LightboxCore.Derivatives
{
    public class DerivativeItem
    {
        public enum DerivativeItemRole
        {
            Unknown,
            Hash,
            GraphicsFileType,
            Graphics3D,
            Graphics2D,
            Thumbnail
        }

        public DerivativeItemRole Role { get; set; }
        public string Guid { get; set; }
        public string Name { get; set; }
    }
}
