/*
 * Writes a three-dimensional placement as one P21 entity record, with Location, Axis and
 * RefDirection emitted as references in that fixed order. Each reference slot becomes "$" when the
 * field is null, "*" when the referenced object reports IsDerived, and otherwise "#" plus its
 * instance number. The full constructor sets Location, which is inherited from IfcPlacement, along
 * with the two optional directions.
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// A location with an optional Z axis (Axis) and X direction (RefDirection) in three dimensions.
    /// </summary>
    public partial class IfcAxis2Placement3D : IfcPlacement
    {
        [EbInstanceModel.ImmediateAttribute]
        public IfcDirection Axis;

        [EbInstanceModel.ImmediateAttribute]
        public IfcDirection RefDirection;

        public IfcAxis2Placement3D() : base()
        {
        }

        public IfcAxis2Placement3D(IfcCartesianPoint location, IfcDirection axis = null, IfcDirection refDirection = null) : base()
        {
            this.Location = location;
            this.Axis = axis;
            this.RefDirection = refDirection;
        }

        /// <summary>
        /// Location first, as in the base class, then Axis and RefDirection: IFCAXIS2PLACEMENT3D(#3,#4,$).
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            // The record name comes from the runtime type, uppercased, so a subclass that inherits
            // this method writes its own name instead of IFCAXIS2PLACEMENT3D.
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.Location == null)
                p21File.Write("$");
            else if (this.Location.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + Location.EIN);
            // The commas fix each attribute's position, and dropping one would shift every later
            // value into the wrong slot.
            p21File.Write(",");
            if (this.Axis == null)
                p21File.Write("$");
            else if (this.Axis.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + Axis.EIN);
            p21File.Write(",");
            if (this.RefDirection == null)
                p21File.Write("$");
            else if (this.RefDirection.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + RefDirection.EIN);
            p21File.Write(")");
        }
    }
}
