// Stand-in for the steel host's modelling API: a physical part (role, material, numbering and list flags, features).
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class AtomicElement : FilerObject
    {
        public enum eAssemblyLocation
        {
            kInShop,
            kOnSite,
            kSiteDrill,
            kOnSiteDrill
        }

        private readonly List<FilerObject> m_features = new List<FilerObject>();

        public string Role { get; set; } = "";
        public string Material { get; set; } = "";
        public string Coating { get; set; } = "";
        public bool MainPartUsedForBOM { get; set; } = true;
        public bool MainPartUsedForNumbering { get; set; } = true;
        public bool SinglePartUsedForBOM { get; set; } = true;
        public bool SinglePartUsedForNumbering { get; set; } = true;

        public IReadOnlyList<FilerObject> Features => m_features;

        /// <summary>Adds a feature (hole, shortening, notch, contour) to the part and writes it.</summary>
        public void AddFeature(FilerObject feature)
        {
            m_features.Add(feature);
            if (feature is Feature f) f.Owner = this;
        }

        public override string ToString() => GetType().Name + (Role != "" ? " " + Role : "");
    }
}
