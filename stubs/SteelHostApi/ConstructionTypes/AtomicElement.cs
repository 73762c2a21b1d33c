// Stand-in for the steel host's modelling API: a physical part (role, material, numbering and list flags, features).
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class AtomicElement : MainAlias
    {
        public enum eAssemblyLocation
        {
            kOnSite,
            kSiteDrill,
            kInShop,
            kOnSiteDrill,
            kOBSOLeTE_ASSEMBLY_LOCATION_FACTORY,
            kAll,
            kConnection
        }

        private readonly List<FilerObject> m_features = new List<FilerObject>();

        public string Coating { get; set; } = "";
        public string CoatingDescription { get; set; } = "";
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
    
        /// <summary>The ids of the parts this element joins; the second argument is not used.</summary>
        public void GetConnectedElements(out IEnumerable<Autodesk.AdvanceSteel.CADLink.Database.ObjectId> ids, long reserved = 0)
        {
            IEnumerable<Autodesk.AdvanceSteel.CADLink.Database.ObjectId> found = null;
            GetConnectedElements(ref found, (int)reserved);
            ids = found;
        }

        public int NumFeatures() => m_features.Count;

        /// <summary>The ids of the part's features; the flag is not used.</summary>
        public IEnumerable<Autodesk.AdvanceSteel.CADLink.Database.ObjectId> GetFeatures(bool reserved = false)
        {
            var ids = new List<Autodesk.AdvanceSteel.CADLink.Database.ObjectId>();
            foreach (FilerObject f in m_features) ids.Add(f.GetObjectId());
            return ids;
        }

        /// <summary>The part's bodies (one box body, when the part knows its extent).</summary>
        public void GetModelerBodyList(Modeler.BodyContext.eBodyContext context, out Modeler.ModelerBody[] bodies)
        {
            Modeler.Body body = GetBody(context);
            bodies = body == null ? new Modeler.ModelerBody[0] : new[] { new Modeler.ModelerBody(body) };
        }

        /// <summary>The part's body as a box; null for parts without one.</summary>
        protected virtual Modeler.Body GetBody(Modeler.BodyContext.eBodyContext context) => null;

        /// <summary>The resolver the elements of another application that steel objects use are found by.</summary>
        public static Modeler.IExternalElementResolver ExternalResolver { get; private set; }

        public static void RegisterExternalResolver(Modeler.IExternalElementResolver resolver) => ExternalResolver = resolver;

        /// <summary>The connection (bolts, welds) the element belongs to; null when none.</summary>
        public Connection.Connection Connection { get; set; }

        public Connection.Connection GetConnection() => Connection;

        /// <summary>Updates the element's connection properties from the connection it is a means of.</summary>
        public void UpdateYourselfAsConnectionMeans() => markChanged(false);
}
}
