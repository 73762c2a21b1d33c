/*
 * Serializes four kinds of structural boundary condition as Part 21 entity records. Each class
 * holds its stiffness values as public fields and overrides WriteToP21 to emit the upper-case
 * runtime type name, then a parenthesised, comma-separated attribute list. Every attribute goes
 * through the same three-way test: null writes "$", a value whose IsDerived flag is set writes
 * "*", and any other value is written by its own WriteToP21. The inherited Name always comes
 * first, followed by the class's own fields in declaration order. IfcBoundaryNodeConditionWarping
 * extends IfcBoundaryNodeCondition but re-emits all of the parent's attributes itself before
 * adding its own, so the two methods must stay in step.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3 {
    /// <summary>
    /// Holds six stiffness-by-length values, three linear and three rotational, one for each of the
    /// X, Y and Z axes; any of them may be left null, and it is then written as unset.
    /// </summary>
    public class IfcBoundaryEdgeCondition : IfcBoundaryCondition {
        /// <summary>
        /// The linear stiffness-by-length values are written as the second to fourth attributes,
        /// straight after Name.
        /// </summary>
        [Immediate()]
        public IfcModulusOfLinearSubgradeReactionMeasure LinearStiffnessByLengthX;
        [Immediate()]
        public IfcModulusOfLinearSubgradeReactionMeasure LinearStiffnessByLengthY;
        [Immediate()]
        public IfcModulusOfLinearSubgradeReactionMeasure LinearStiffnessByLengthZ;
        /// <summary>
        /// The rotational counterparts are written as the fifth to seventh attributes.
        /// </summary>
        [Immediate()]
        public IfcModulusOfRotationalSubgradeReactionMeasure RotationalStiffnessByLengthX;
        [Immediate()]
        public IfcModulusOfRotationalSubgradeReactionMeasure RotationalStiffnessByLengthY;
        [Immediate()]
        public IfcModulusOfRotationalSubgradeReactionMeasure RotationalStiffnessByLengthZ;

        public IfcBoundaryEdgeCondition() : base() {}

        /// <summary>
        /// Emits seven attributes. For example, with Name and LinearStiffnessByLengthX set,
        /// LinearStiffnessByLengthY derived and the rest null, the output is
        /// IFCBOUNDARYEDGECONDITION(&lt;Name&gt;,&lt;X&gt;,*,$,$,$,$), where the bracketed parts
        /// are whatever those values write. Nothing is written before the type name or after the
        /// closing parenthesis, so any instance label or terminator is left to the caller.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File) {
            // The name comes from the runtime type, so a subclass that inherited this method
            // without overriding it would print its own name with this class's attribute list.
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // Name is declared on IfcBoundaryCondition. It is tested first because it is the first
            // positional attribute.
            if (this.Name == null) { p21File.Write("$"); }
            else if (((P21Base)this.Name).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.Name)).WriteToP21(p21File);
            }
            // The commas are written unconditionally, so the attribute count stays fixed even when
            // values are null or derived. Readers of the record match attributes by position, not
            // by name.
            p21File.Write(",");
            if (this.LinearStiffnessByLengthX == null) { p21File.Write("$"); }
            else if (((P21Base)this.LinearStiffnessByLengthX).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.LinearStiffnessByLengthX)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.LinearStiffnessByLengthY == null) { p21File.Write("$"); }
            else if (((P21Base)this.LinearStiffnessByLengthY).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.LinearStiffnessByLengthY)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.LinearStiffnessByLengthZ == null) { p21File.Write("$"); }
            else if (((P21Base)this.LinearStiffnessByLengthZ).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.LinearStiffnessByLengthZ)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.RotationalStiffnessByLengthX == null) { p21File.Write("$"); }
            else if (((P21Base)this.RotationalStiffnessByLengthX).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.RotationalStiffnessByLengthX)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.RotationalStiffnessByLengthY == null) { p21File.Write("$"); }
            else if (((P21Base)this.RotationalStiffnessByLengthY).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.RotationalStiffnessByLengthY)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.RotationalStiffnessByLengthZ == null) { p21File.Write("$"); }
            else if (((P21Base)this.RotationalStiffnessByLengthZ).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.RotationalStiffnessByLengthZ)).WriteToP21(p21File);
            }
            p21File.Write(")");
        }

    }

    /// <summary>
    /// The face variant holds three linear stiffness-by-area values, one per axis, and has no
    /// rotational terms.
    /// </summary>
    public class IfcBoundaryFaceCondition : IfcBoundaryCondition {
        [Immediate()]
        public IfcModulusOfSubgradeReactionMeasure LinearStiffnessByAreaX;
        [Immediate()]
        public IfcModulusOfSubgradeReactionMeasure LinearStiffnessByAreaY;
        [Immediate()]
        public IfcModulusOfSubgradeReactionMeasure LinearStiffnessByAreaZ;

        public IfcBoundaryFaceCondition() : base() {}

        /// <summary>
        /// Writes four attributes: Name, then X, Y and Z. For example, a set Name with all three
        /// stiffnesses null gives IFCBOUNDARYFACECONDITION(&lt;Name&gt;,$,$,$).
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.Name == null) { p21File.Write("$"); }
            else if (((P21Base)this.Name).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.Name)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.LinearStiffnessByAreaX == null) { p21File.Write("$"); }
            else if (((P21Base)this.LinearStiffnessByAreaX).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.LinearStiffnessByAreaX)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.LinearStiffnessByAreaY == null) { p21File.Write("$"); }
            else if (((P21Base)this.LinearStiffnessByAreaY).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.LinearStiffnessByAreaY)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.LinearStiffnessByAreaZ == null) { p21File.Write("$"); }
            else if (((P21Base)this.LinearStiffnessByAreaZ).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.LinearStiffnessByAreaZ)).WriteToP21(p21File);
            }
            p21File.Write(")");
        }

    }

    /// <summary>
    /// The node variant holds a linear and a rotational stiffness measure for each axis. It is also
    /// the base class of IfcBoundaryNodeConditionWarping, whose serializer repeats these six
    /// fields.
    /// </summary>
    public class IfcBoundaryNodeCondition : IfcBoundaryCondition {
        [Immediate()]
        public IfcLinearStiffnessMeasure LinearStiffnessX;
        [Immediate()]
        public IfcLinearStiffnessMeasure LinearStiffnessY;
        [Immediate()]
        public IfcLinearStiffnessMeasure LinearStiffnessZ;
        [Immediate()]
        public IfcRotationalStiffnessMeasure RotationalStiffnessX;
        [Immediate()]
        public IfcRotationalStiffnessMeasure RotationalStiffnessY;
        [Immediate()]
        public IfcRotationalStiffnessMeasure RotationalStiffnessZ;

        public IfcBoundaryNodeCondition() : base() {}

        /// <summary>
        /// Writes seven attributes in the order Name, linear X/Y/Z, then rotational X/Y/Z. The
        /// warping subclass relies on this same order for its first seven attributes.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.Name == null) { p21File.Write("$"); }
            else if (((P21Base)this.Name).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.Name)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.LinearStiffnessX == null) { p21File.Write("$"); }
            else if (((P21Base)this.LinearStiffnessX).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.LinearStiffnessX)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.LinearStiffnessY == null) { p21File.Write("$"); }
            else if (((P21Base)this.LinearStiffnessY).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.LinearStiffnessY)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.LinearStiffnessZ == null) { p21File.Write("$"); }
            else if (((P21Base)this.LinearStiffnessZ).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.LinearStiffnessZ)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.RotationalStiffnessX == null) { p21File.Write("$"); }
            else if (((P21Base)this.RotationalStiffnessX).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.RotationalStiffnessX)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.RotationalStiffnessY == null) { p21File.Write("$"); }
            else if (((P21Base)this.RotationalStiffnessY).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.RotationalStiffnessY)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.RotationalStiffnessZ == null) { p21File.Write("$"); }
            else if (((P21Base)this.RotationalStiffnessZ).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.RotationalStiffnessZ)).WriteToP21(p21File);
            }
            p21File.Write(")");
        }

    }

    /// <summary>
    /// Adds a warping stiffness to the node condition's six stiffness values.
    /// </summary>
    public class IfcBoundaryNodeConditionWarping : IfcBoundaryNodeCondition {
        [Immediate()]
        public IfcWarpingMomentMeasure WarpingStiffness;

        public IfcBoundaryNodeConditionWarping() : base() {}

        /// <summary>
        /// Does not call the base method, because that would close the parenthesis after seven
        /// attributes. Instead it writes the same seven itself and appends WarpingStiffness as the
        /// eighth. Any field added to or reordered in IfcBoundaryNodeCondition must be mirrored
        /// here.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.Name == null) { p21File.Write("$"); }
            else if (((P21Base)this.Name).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.Name)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.LinearStiffnessX == null) { p21File.Write("$"); }
            else if (((P21Base)this.LinearStiffnessX).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.LinearStiffnessX)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.LinearStiffnessY == null) { p21File.Write("$"); }
            else if (((P21Base)this.LinearStiffnessY).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.LinearStiffnessY)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.LinearStiffnessZ == null) { p21File.Write("$"); }
            else if (((P21Base)this.LinearStiffnessZ).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.LinearStiffnessZ)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.RotationalStiffnessX == null) { p21File.Write("$"); }
            else if (((P21Base)this.RotationalStiffnessX).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.RotationalStiffnessX)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.RotationalStiffnessY == null) { p21File.Write("$"); }
            else if (((P21Base)this.RotationalStiffnessY).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.RotationalStiffnessY)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.RotationalStiffnessZ == null) { p21File.Write("$"); }
            else if (((P21Base)this.RotationalStiffnessZ).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.RotationalStiffnessZ)).WriteToP21(p21File);
            }
            // This comma opens the eighth attribute. WarpingStiffness follows the inherited ones,
            // so the supertype's attributes lead the record.
            p21File.Write(",");
            if (this.WarpingStiffness == null) { p21File.Write("$"); }
            else if (((P21Base)this.WarpingStiffness).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.WarpingStiffness)).WriteToP21(p21File);
            }
            p21File.Write(")");
        }

    }
}
