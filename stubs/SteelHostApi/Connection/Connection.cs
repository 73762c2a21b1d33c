// Stand-in for the steel host's connection API: a connection, its means (a bolt or weld pattern) and the objects it drives.
using System.Collections.Generic;
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.AdvanceSteel.Connection
{
    public class Connection : ActiveConstructionElement
    {
        public List<AtomicElement> Means { get; } = new List<AtomicElement>();

        public int getNumberOfMeans() => Means.Count;

        public AtomicElement getMeans(int index) => index >= 0 && index < Means.Count ? Means[index] : null;
    }
}
