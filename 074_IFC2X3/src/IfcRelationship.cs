/*
 * Writes this relationship as one entity record: the runtime type name in upper case, then
 * GlobalId, OwnerHistory, Name and Description in that order, comma-separated inside parentheses.
 */
using System;
using System.IO;
using EbInstanceModel;             


namespace IFC2X3
{
	/// <summary>
	/// <para>IFC Entity: IfcRelationship</para>
    /// <para>Definition from IAI: It is a container for the subtypes of the IfcRelationship.</para>
    /// </summary>
    public class IfcRelationship : IfcRoot
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IfcRelationship() : base() {  }
    
        /// <summary>
        /// <see cref="EbInstanceModel.P21Base.WriteToP21"/>
        /// </summary>
        /// <param name="p21File"></param>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // Each attribute is written as "$" when null, "*" when marked derived, otherwise as
            // its own value.
            if (GlobalId == null) p21File.Write("$");
            else if (GlobalId.IsDerived) p21File.Write("*");
            else GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            // OwnerHistory is written as a reference, "#" plus its EIN, rather than inline; an EIN
            // of 12 gives "#12".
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
            // Only the closing parenthesis is written, so any record terminator or line break is
            // left to the caller.
            p21File.Write(")");
        }
    }
}
