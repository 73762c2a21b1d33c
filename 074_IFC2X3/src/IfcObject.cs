#pragma warning disable 1591

namespace IFC2X3
{
    using EbInstanceModel;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
/// Definition from ISO/CD 10303-44: definition/declaration from the domain or application point of view.NOTE   An object in Industry Foundation Classes represents the participation of an object in the building process. It may or may not define the physical boundary of an object. In this sense, the occurrence of an object may be (physically) void (e.g. space) or the object completely exists from a physical standpoint (e.g. product). Only occurrences of of subtypes are allowed to be instantiated in an Exchange File.In Industry Foundation Classes, <CODE>IfcObject</CODE>s are used to represent specific kinds of component in a building project. The objects may be presented in a graphical representation or may have a non-graphical representation.
    /// </summary>
    /// <remarks>
/// Definition from IAI: An object or an 'object item' can represent a physical or conceptual object. All kinds of things that one tends to name in reality such as elements (walls, windows, ducts, pipes, equipment), resources (labour, construction materials, assets), processes (test, payment, delivery), or organizations (client, architect company, steelworks company),  are defined as objects.
    /// </remarks>
    public class IfcObject : IfcObjectDefinition
	{
		#region Attributes
		/// <summary>
/// An optionally given user defined type to accommodate for a more specific type than the declared entity class name. This allows for not existing enumeration values to be provided.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLabel ObjectType;

		#endregion

		#region Reverse Properties
		/// <summary>
/// Reference to the relationships that define the type or the properties of the object.
		/// </summary>
		[EbInstanceModel.InverseAttribute()]
		public List<IfcRelDefines> IsDefinedBy;

		#endregion

		#region Constructors

		/// <summary>
		/// Instances are usually subtypes; each subtype overrides WriteToP21 and lists every
		/// attribute again rather than calling this one.
		/// </summary>
		public IfcObject() : base() {} 
		#endregion

		#region Methods

		public override void WriteToP21(StreamWriter p21File)
		{
			// The upper-cased runtime type name is the STEP entity keyword, e.g. an IfcObject
			// instance writes "IFCOBJECT(".
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Each optional attribute follows one rule: null writes "$" (unset), IsDerived writes
			// "*" (value derived by a supertype redeclaration), otherwise the value writes itself.
			if(GlobalId == null)
				p21File.Write("$");
			else if (GlobalId.IsDerived)
				p21File.Write("*");
			else
				GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			// OwnerHistory is another instance, so it is written as a reference "#" plus its
			// entity instance number (EIN), not inline; e.g. EIN 5 writes "#5".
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
			// Five attributes, e.g. IFCOBJECT('id',#5,$,$,$) when only the first two are set.
			p21File.Write(")");
		}

		#endregion
	} // class
} // namespace

#pragma warning restore 1591
