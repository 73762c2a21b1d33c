#pragma warning disable 1591

namespace IFC2X3
{
    using EbInstanceModel;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// An IfcObject that identifies an actor, i.e. a person, an organization, or both.
    /// </summary>
    /// <remarks>
/// Definition from IAI: The actor class is used to identify actors, persons or organizations, within the project context.
    /// </remarks>
    public class IfcActor : IfcObject
	{
		#region Attributes
		/// <summary>
		/// Specification of an actor either as as person, organization, or both.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcActorSelect TheActor; // IfcActorSelect

		#endregion

		#region Reverse Properties
		/// <summary>
/// Association of the <CODE>IfcActor</CODE> with different activities.
		/// </summary>
		[EbInstanceModel.InverseAttribute()]
		public List<IfcRelAssignsToActor> IsActingUpon;

		#endregion

		#region Constructors

		/// <summary>
		/// Fields start unset, so a new instance writes "$" for every optional attribute until they
		/// are assigned.
		/// </summary>
		public IfcActor() : base() {} 
		#endregion

		#region Methods

		public override void WriteToP21(StreamWriter p21File)
		{
			// The entity keyword comes from the runtime type, so a subclass that fails to override
			// this method still writes its own name, but only the attributes listed here.
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if(GlobalId == null)
				p21File.Write("$");
			else if (GlobalId.IsDerived)
				p21File.Write("*");
			else
				GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			if(OwnerHistory == null)
				p21File.Write("$");
			else if (OwnerHistory.IsDerived)
				p21File.Write("*");
			else
				p21File.Write("#" + OwnerHistory.EIN);
			p21File.Write(",");
			if(Name == null)
				p21File.Write("$");
			else if (Name.IsDerived)
				p21File.Write("*");
			else
				Name.WriteToP21(p21File);
			p21File.Write(",");
			if(Description == null)
				p21File.Write("$");
			else if (Description.IsDerived)
				p21File.Write("*");
			else
				Description.WriteToP21(p21File);
			p21File.Write(",");
			if(ObjectType == null)
				p21File.Write("$");
			else if (ObjectType.IsDerived)
				p21File.Write("*");
			else
				ObjectType.WriteToP21(p21File);
			p21File.Write(",");
			// TheActor is tested through its Value and then dereferenced, so the TheActor field
			// itself must be assigned before writing, even when empty, or this line throws.
			if(TheActor.Value == null)
				p21File.Write("$");
			else if (TheActor.Value.IsDerived)
				p21File.Write("*");
			else
				TheActor.WriteToP21(p21File);
			// Attributes are written in schema order with no trailing comma; adding or reordering
			// a field here shifts every later position a reader expects.
			p21File.Write(")");
		}

		#endregion
	} // class
} // namespace

#pragma warning restore 1591
