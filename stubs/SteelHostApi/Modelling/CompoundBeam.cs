// Stand-in for the steel host's modelling API: a beam built of several parts (its compound elements).
using System.Collections.Generic;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class CompoundBeam : Beam
    {
        public CompoundBeam(string sectionName, Point3d start, Point3d end, Vector3d up) : base(sectionName, start, end, up)
        {
        }

        public List<MainAlias> Elements { get; } = new List<MainAlias>();

        public void getCompoundElements(ref MainAlias[] elements) => elements = Elements.ToArray();

        public override void GetConnectedObjects(out IEnumerable<CADLink.Database.ObjectId> ids, AtomicElement.eAssemblyLocation location)
        {
            ids = Elements.ConvertAll(e => e.GetObjectId());
        }

        public override bool IsKindOf(eObjectType type) => type == eObjectType.kCompoundBeam || base.IsKindOf(type);
    
        /// <summary>Builds the parts the compound beam is made of (none are modelled here: the beam stays one part).</summary>
        public void CreateComponents()
        {
        }
}
}
