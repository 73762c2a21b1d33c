#pragma warning disable 1591

namespace IFC2X3
{
    using EbInstanceModel;
    using System;
    using System.IO;
    using System.Linq;

    /// <summary>
/// An actor that occupies a space or uses an asset.
    /// </summary>
    /// <remarks>
/// Definition from IAI: An occupant is an actor who occupies the space. It incorporates all the properties of an IfcActor.
    /// </remarks>
    public class IfcOccupant : IfcActor
	{
		#region Attributes
		/// <summary>
		/// The predefined occupant type from IfcOccupantTypeEnum.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcOccupantTypeEnum PredefinedType;

		#endregion

		#region Constructors

		/// <summary>
		/// A subtype line repeats all inherited IfcActor attributes first, then appends
		/// PredefinedType last.
		/// </summary>
		public IfcOccupant() : base() {} 
		#endregion

		#region Methods

		public override void WriteToP21(StreamWriter p21File)
		{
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
			// As in IfcActor, the TheActor field must be non-null here; only its Value may be
			// null.
			if(TheActor.Value == null)
				p21File.Write("$");
			else if (TheActor.Value.IsDerived)
				p21File.Write("*");
			else
				TheActor.WriteToP21(p21File);
			p21File.Write(",");
			// PredefinedType goes last because positions in the instance line follow inheritance
			// order: six IfcActor attributes, then this one.
			if(PredefinedType == null)
				p21File.Write("$");
			else if (PredefinedType.IsDerived)
				p21File.Write("*");
			else
				PredefinedType.WriteToP21(p21File);
			// The line ends with seven attributes separated by six commas.
			p21File.Write(")");
		}

		#endregion
	} // class
} // namespace

#pragma warning restore 1591
