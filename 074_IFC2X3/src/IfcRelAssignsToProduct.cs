using System;
using System.IO;
using EbInstanceModel;


namespace IFC2X3
{
	/// <summary>
	/// <para>IFC Entity: IfcRelAssignsToProduct</para>
    /// <para>Definition from IAI: It is a container for those specialized relationships that represent specific assignments of an object to a product with an assignment type.</para>
    /// </summary>
    public class IfcRelAssignsToProduct : IfcRelAssigns
    {
        /// <summary>
        /// Instance attribute indicates the product entity and its STEP ID to which the process or resource is assigned.
        /// </summary>
        [ImmediateAttribute] public IfcProduct RelatingProduct;

        /// <summary>
        /// Constructor
        /// </summary>
        public IfcRelAssignsToProduct() : base() { }

        /// <summary>
        /// <see cref="EbInstanceModel.P21Base.WriteToP21"/>
        /// </summary>
        /// <param name="p21File"></param>
        public override void WriteToP21(StreamWriter p21File)
        {
            // The inherited attribute sequence is duplicated rather than reused, because the
            // parent closes the parenthesis itself. RelatingProduct becomes the seventh value.
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (GlobalId == null) p21File.Write("$");
            else if (GlobalId.IsDerived) p21File.Write("*");
            else GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if (OwnerHistory == null) p21File.Write("$");
            else if (OwnerHistory.IsDerived) p21File.Write("*");
            else p21File.Write("#" + OwnerHistory.EIN);
            p21File.Write(",");
            if (Name == null) p21File.Write("$");
            else if (Name.IsDerived) p21File.Write("*");
            else Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Description == null) p21File.Write("$");
            else if (Description.IsDerived) p21File.Write("*");
            else Description.WriteToP21(p21File);
            p21File.Write(",");
            // This throws when RelatedObjects is null, since only the scalar attributes are
            // guarded.
            RelatedObjects.WriteToP21(p21File);
            p21File.Write(",");
            if (RelatedObjectsType == null) p21File.Write("$");
            else if (RelatedObjectsType.IsDerived) p21File.Write("*");
            else RelatedObjectsType.WriteToP21(p21File);
            p21File.Write(",");
            // A product that is flagged IsDerived writes "*" even when it is set, so the flag
            // takes priority over the reference.
            if (RelatingProduct == null) p21File.Write("$");
            else if (RelatingProduct.IsDerived) p21File.Write("*");
            else p21File.Write("#" + RelatingProduct.EIN);
            p21File.Write(")");
        }
    }
}
