// Stand-in for the steel host's modelling API: the base of parts and compound structures that carry position numbers.
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class MainAlias : ActiveConstructionElement
    {
        public string Material { get; set; } = "";
        private bool? m_isMainPart;

        /// <summary>True for a part that heads its assembly: as set, else a part (not a bolt group, weld or connector) that no shop joint attaches to another part (a joint's first part heads it).</summary>
        public bool IsMainPart
        {
            get => m_isMainPart ?? (!(this is Modelling.BoltPattern || this is Modelling.WeldPattern || this is Modelling.Connector) && !ShopJoints().Any(j => j.parts.IndexOf(this) > 0));
            set => m_isMainPart = value;
        }
        public string PreliminaryPartNumber { get; set; } = "";
        public string SinglePartNumber { get; set; } = "";
        public string MainPartNumber { get; set; } = "";
        /// <summary>Delivery date as text; null when none is set.</summary>
        public string DeliveryDate { get; set; }

        public string GetSinglePartPositionNumber() => SinglePartNumber;

        public string GetMainPartPositionNumber() => MainPartNumber;

        public void GetNumberingStatus(ref bool numberable, ref bool individuallyNumbered)
        {
            numberable = true;
            individuallyNumbered = false;
        }

        /// <summary>For a bolt group or weld the parts it joins; for a part its assembly: the part, the parts shop joints attach to it
        /// or to each other, and those joints. The location is not used.</summary>
        public virtual void GetConnectedObjects(out IEnumerable<CADLink.Database.ObjectId> ids, AtomicElement.eAssemblyLocation location = AtomicElement.eAssemblyLocation.kAll)
        {
            if (this is Modelling.BoltPattern || this is Modelling.WeldPattern)
            {
                ((AtomicElement)this).GetConnectedElements(out ids);
                return;
            }
            var found = new List<FilerObject> { this };
            var joints = ShopJoints();
            for (int i = 0; i < found.Count; i++)
                foreach (var (joint, parts) in joints)
                    if (!found.Contains(joint) && parts.Contains(found[i]))
                    {
                        found.Add(joint);
                        found.AddRange(parts.Where(p => !found.Contains(p)).ToList());
                    }
            ids = found.ConvertAll(o => o.GetObjectId());
        }

        /// <summary>The model's bolt groups and welds that join parts in the shop, each with the parts it joins.</summary>
        private static List<(FilerObject joint, List<FilerObject> parts)> ShopJoints()
        {
            var joints = new List<(FilerObject joint, List<FilerObject> parts)>();
            foreach (FilerObject o in DocumentManagement.DocumentManager.GetCurrentDocument().CurrentCADDatabase.Objects)
                if (o.IsInDb && o is Modelling.BoltPattern b && b.AssemblyLocation == AtomicElement.eAssemblyLocation.kInShop)
                    joints.Add((b, b.Connected));
                else if (o.IsInDb && o is Modelling.WeldPattern w && w.AssemblyLocation == AtomicElement.eAssemblyLocation.kInShop)
                    joints.Add((w, w.Connected));
            return joints;
        }

        /// <summary>The part's volume (mm³).</summary>
        public double Volume { get; set; }
    }
}
