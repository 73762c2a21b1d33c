using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;


namespace IFC2X3
{
	/// <summary>
	/// <para>IFC Entity: IfcRelDecomposes</para>
    /// <para>Definition from IAI: It is a container for those specialized relationships that represent specific decomposition relationships.</para>
    /// </summary>
    public class IfcRelDecomposes : IfcRelationship
    {
        /// <summary>
        /// This instance attribute indicates the relation element from which the decomposition relationship is established, including the IfcObjectDefinition STEP ID.
        /// </summary>
        [ImmediateAttribute] public IfcObjectDefinition RelatingObject;
        /// <summary>
        /// This instance attribute indicates the relation elements to which the decomposition relationship is established, including the IfcObjectDefinition STEP ID.
        /// </summary>
        [ImmediateAttribute] public List<IfcObjectDefinition> RelatedObjects;

        /// <summary>
        /// Constructor
        /// </summary>
        public IfcRelDecomposes() : base() { }

        /// <summary>
        /// <see cref="EbInstanceModel.P21Base.WriteToP21"/>
        /// </summary>
        /// <param name="p21File"></param>
        public override void WriteToP21(StreamWriter p21File)
        {
            // The keyword is the runtime class name in upper case, so a subclass that does not
            // override this method would still write its own name but only these attributes.
            // Renaming a class changes the written keyword.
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
            // Unset writes "$" and a derived value writes "*". Otherwise only the instance number
            // is written as "#" plus EIN, so the referenced object must carry its own line in the
            // same file.
            if (RelatingObject == null) p21File.Write("$");
            else if (RelatingObject.IsDerived) p21File.Write("*");
            else p21File.Write("#" + RelatingObject.EIN);
            p21File.Write(",");
            // RelatedObjects has no null check, so writing a record whose list was never assigned
            // throws and leaves a partial line in the stream.
            RelatedObjects.WriteToP21(p21File);
            // Attribute order here must match the schema order. Six values follow the keyword,
            // e.g. IFCRELDECOMPOSES('...',#5,$,$,#10,(#11,#12)).
            p21File.Write(")");
        }
    }
}
