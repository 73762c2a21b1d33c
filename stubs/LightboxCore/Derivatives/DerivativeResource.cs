// Stands in for the association engine library: DerivativeResource, a downloadable file of a derivative.
namespace LightboxCore.Derivatives
{
    public class DerivativeResource : DerivativeItem
    {
        public string Urn { get; set; }
        public string Mime { get; set; }
    }
}
