// Stands in for the association engine library: DerivativeGeometryItem, a file of a model view.
namespace LightboxCore.Derivatives
{
    public class DerivativeGeometryItem
    {
        public string Role { get; set; }
        public string Urn { get; set; }
        public string Mime { get; set; }
    }
}
