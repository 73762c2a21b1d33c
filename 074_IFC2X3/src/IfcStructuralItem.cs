using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// An item related to the structural analysis model, to which structural loadings and results can be attached.
    /// </summary>
    /// <remarks>
    /// <para>Definition from IAI:</para>
    /// <para>This entity defines any potential model item, to which loading and results resulting from the (analytical) modelling of the structure can be attached.</para>
    /// </remarks>
    public class IfcStructuralItem : IfcProduct
    {

        /// <summary>
        /// Reference to the structural activity, which links the structural model entity.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>The reference to the structural activity, which links the structural model entity.</para>
        /// </remarks>
        [InverseAttribute()]
        public List<IfcRelConnectsStructuralActivity> AssignedStructuralActivity;

        /// <summary>Constructor for IfcStructuralItem</summary>
        public IfcStructuralItem()
        {
        }

        /// <summary>
        /// Writes the seven IfcProduct attributes only. The inverse AssignedStructuralActivity list
        /// is not part of the record.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            // Subclasses that keep this method inherit this exact attribute list under their own
            // upper-cased name.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            //write out attributes
            if (GlobalId == null) p21File.Write("$");
            else if (GlobalId.IsDerived) p21File.Write("*");
            else { GlobalId.WriteToP21(p21File); }
            // The separators keep a fixed slot count of seven, so an unset attribute still takes
            // its place as "$".
            p21File.Write(",");
            if (OwnerHistory == null) p21File.Write("$");
            else if (OwnerHistory.IsDerived) p21File.Write("*");
            else { p21File.Write("#" + OwnerHistory.EIN); }
            p21File.Write(",");
            if (Name == null) p21File.Write("$");
            else if (Name.IsDerived) p21File.Write("*");
            else { Name.WriteToP21(p21File); }
            p21File.Write(",");
            if (Description == null) p21File.Write("$");
            else if (Description.IsDerived) p21File.Write("*");
            else { Description.WriteToP21(p21File); }
            p21File.Write(",");
            if (ObjectType == null) p21File.Write("$");
            else if (ObjectType.IsDerived) p21File.Write("*");
            else { ObjectType.WriteToP21(p21File); }
            p21File.Write(",");
            // Placement and representation are written as "#EIN" references and need their targets
            // numbered before this is called.
            if (ObjectPlacement == null) p21File.Write("$");
            else if (ObjectPlacement.IsDerived) p21File.Write("*");
            else { p21File.Write("#" + ObjectPlacement.EIN); }
            p21File.Write(",");
            if (Representation == null) p21File.Write("$");
            else if (Representation.IsDerived) p21File.Write("*");
            else { p21File.Write("#" + Representation.EIN); }
            // Nothing is written after the closing bracket, so the caller supplies the instance
            // prefix and the terminating semicolon.
            p21File.Write(")");
        }
    }
}
