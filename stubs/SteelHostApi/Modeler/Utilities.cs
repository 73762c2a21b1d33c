// Stand-in for the steel host's modeler API: registration of external modeler factories and the modeler type in use.
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.Modeler
{
    public static class Utilities
    {
        private static readonly List<IExternalModelerFactory> s_factories = new List<IExternalModelerFactory>();

        /// <summary>Registers the factory; the modeler type it makes (its index).</summary>
        public static int RegisterExternalModelerFactory(IExternalModelerFactory factory)
        {
            s_factories.Add(factory);
            return s_factories.Count - 1;
        }

        public static IExternalModelerFactory GetFactory(int modelerType) => modelerType >= 0 && modelerType < s_factories.Count ? s_factories[modelerType] : null;

        public static int ModelerType { get; private set; }

        public static void SetModelerType(int type) => ModelerType = type;
    }
}
