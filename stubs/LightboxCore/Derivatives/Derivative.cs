// Stands in for the association engine library: Derivative, one output of the derivative service.
using System.Collections.Generic;

namespace LightboxCore.Derivatives
{
    public class Derivative
    {
        public string Name { get; set; }
        public string OutputType { get; set; }
        public string Status { get; set; }
        public List<DerivativeItem> Children { get; set; } = new List<DerivativeItem>();
    }
}
