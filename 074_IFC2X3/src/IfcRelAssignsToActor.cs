using System;
using System.IO;
using EbInstanceModel;


namespace IFC2X3
{
	/// <summary>
	/// <para>IFC Entity: IfcRelAssignsToActor</para>
    /// <para>Definition from IAI: It is a container for those specialized relationships that represent specific assignments of a process or object to an actor with an assignment type.</para>
    /// </summary>
    public class IfcRelAssignsToActor : IfcRelAssigns
    {
        /// <summary>
        /// The actor that is assigned. It is the STEP ID of the IfcActor entity. 
        /// </summary>
        [ImmediateAttribute] public IfcActor RelatingActor;
        /// <summary>
        /// Instance attribute in which the role of the actor is defined, including the IfcActorRole STEP ID.
        /// </summary>
        [ImmediateAttribute] public IfcActorRole ActingRole;

        /// <summary>
        /// Constructor
        /// </summary>
        public IfcRelAssignsToActor() : base() { }

        /// <summary>
        /// <see cref="EbInstanceModel.P21Base.WriteToP21"/>
        /// </summary>
        /// <param name="p21File"></param>
        public override void WriteToP21(StreamWriter p21File)
        {
            // This copies the parent sequence instead of calling the base method, because the base
            // writes the closing parenthesis. Changes to the shared attributes must be repeated in
            // every subtype.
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
             // An unassigned RelatedObjects throws here, after the first four attributes have
             // already reached the stream.
             RelatedObjects.WriteToP21(p21File);
            p21File.Write(",");
            if (RelatedObjectsType == null) p21File.Write("$");
            else if (RelatedObjectsType.IsDerived) p21File.Write("*");
            else RelatedObjectsType.WriteToP21(p21File);
            p21File.Write(",");
            // RelatingActor is the seventh value and ActingRole the eighth, following the
            // inherited six.
            if (RelatingActor == null) p21File.Write("$");
            else if (RelatingActor.IsDerived) p21File.Write("*");
            else p21File.Write("#" + RelatingActor.EIN);
            p21File.Write(",");
            // A null role writes "$", so the role is optional in the output. Both references
            // require the target instances to be written elsewhere in the same file.
            if (ActingRole == null) p21File.Write("$");
            else if (ActingRole.IsDerived) p21File.Write("*");
            else p21File.Write("#" + ActingRole.EIN);
            p21File.Write(")");
        }
    }
}
