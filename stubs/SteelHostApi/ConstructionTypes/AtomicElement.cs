// Stand-in for the steel host's modelling API: a physical part (role, material, numbering and list flags, features).
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class AtomicElement : MainAlias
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
        public enum EStructuralMember
        {
            eUndef = 0,
            eBeam,
            eColumn,
            eBracing,
            eOtherMember
        }

        public enum eFalseTrue
        {
            kFalse = 0,
            kTrue = 1
        }

        public eFalseTrue MainPartUsedForBOM { get; set; } = eFalseTrue.kTrue;
        public eFalseTrue MainPartUsedForNumbering { get; set; } = eFalseTrue.kTrue;
        public eFalseTrue SinglePartUsedForBOM { get; set; } = eFalseTrue.kTrue;
        public eFalseTrue SinglePartUsedForNumbering { get; set; } = eFalseTrue.kTrue;
        public string ItemNumber { get; set; } = "";
        public double Weight { get; set; }

        public IReadOnlyList<FilerObject> Features => m_features;

        /// <summary>Adds a feature (hole, shortening, notch, contour) to the part and writes it.</summary>
        public void AddFeature(FilerObject feature)
        {
            m_features.Add(feature);
            if (feature is Modelling.Feature f) f.Owner = this;
        }

        /// <summary>The ids of the parts this element joins (a bolt group's or weld's connected parts).</summary>
        public void GetConnectedElements(ref IEnumerable<Autodesk.AdvanceSteel.CADLink.Database.ObjectId> ids, int reserved)
        {
            var list = new List<Autodesk.AdvanceSteel.CADLink.Database.ObjectId>();
            if (this is Modelling.BoltPattern b) foreach (FilerObject o in b.Connected) list.Add(o.GetObjectId());
            if (this is Modelling.WeldPattern w) foreach (FilerObject o in w.Connected) list.Add(o.GetObjectId());
            ids = list;
        }

        public override string ToString() => GetType().Name + (Role != "" ? " " + Role : "");
    }
}
