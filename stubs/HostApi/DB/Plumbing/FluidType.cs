// Stand-in for the CAD host's data-model API: FluidType, a fluid with its table of temperatures.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Plumbing
{
    public class FluidType : ElementType, IEnumerable
    {
        public List<FluidTemperature> Temperatures { get; set; } = new List<FluidTemperature>();
        public IEnumerator GetEnumerator() => Temperatures.GetEnumerator();
    }
}
