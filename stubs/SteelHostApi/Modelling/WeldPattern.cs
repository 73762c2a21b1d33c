// Stand-in for the steel host's modelling API: a weld joining parts (seam position, weld type, thickness).
using Autodesk.AdvanceSteel.ConstructionTypes;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class WeldPattern : AtomicElement
    {
        public enum eSeamPosition
        {
            eSeamPositionSingle,
            kLeft,
            kRight,
            kFront,
            kBack
        }

        public enum eWeldType
        {
            kNone,
            kFillet,
            kButt,
            kSquare,
            kV,
            kBevel
        }

        public eSeamPosition SeamPosition { get; private set; }
        public eWeldType WeldType { get; private set; }
        public double Thickness { get; set; }
        public List<FilerObject> Connected { get; } = new List<FilerObject>();

        public override eObjectType Type() => eObjectType.kWeld;

        public void SetWeldType(eSeamPosition position, eWeldType type)
        {
            SeamPosition = position;
            WeldType = type;
        }

        /// <summary>Joins the parts with this weld, in the shop or on site as given.</summary>
        public void Connect(FilerObject[] objects, eAssemblyLocation location = eAssemblyLocation.kInShop)
        {
            Connected.AddRange(objects);
            AssemblyLocation = location;
        }
    
        public eWeldType GetWeldType() => WeldType;

        /// <summary>The main seam's effective throat (its thickness).</summary>
        public double MainEffectiveThroat => Thickness;

        public double Length { get; set; }

        public eAssemblyLocation AssemblyLocation { get; set; }

        public string AdditionalData { get; set; } = "";

        public Geometry.Point3d CenterPoint
        {
            get
            {
                CS.GetCoordSystem(out Geometry.Point3d o, out Geometry.Vector3d x, out Geometry.Vector3d y, out Geometry.Vector3d z);
                return o;
            }
        }

        public override bool IsKindOf(eObjectType type) => type == eObjectType.kWeldPattern || base.IsKindOf(type);
}
}
