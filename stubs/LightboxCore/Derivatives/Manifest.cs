// Stands in for the association engine library: Manifest, the derivative service's list of a version's derivatives.
using System.Collections.Generic;

namespace LightboxCore.Derivatives
{
    public class Manifest
    {
        public string Urn { get; set; }
        public string Region { get; set; }
        public string Status { get; set; }
        public List<Derivative> Derivatives { get; set; } = new List<Derivative>();
    }
}
