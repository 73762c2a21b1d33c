namespace IFC2X3
{
	#region ENTITY IfcDoor
	#region Source
///<remarks>
///<b>ENTITY IfcDoor<br></b>
///The door element is the representation of a buildings open space for enabling penetration in walls or slabs. Doors provide operational access r egularly between adjacent spaces. Besides connecting spaces they provide connection between the exterior and interior of a building. It includes the representation of the door linings (if defined). Opening or operating sys tems would be defined as parts (type IfcDoorPanel) of the door. Doors can also serve as emergency exits if the facility for emergency door operation is provided. If there is a door type provided then defining properties should be given in the IfcDoorType entity. The IfcDoorType and its property information can be overridden at each instance.
///The IfcDoor occurrence can be specified and quantified using the IfcElementQuantity, and the following list of IfcPropertySet. IfcPropertySetDefinition:
///<ul>
///<li>Pset_DoorCommon</li>
///</ul>
///In case of changes to the parameter definition, the above same for the IfcDoor.
///HISTORY New entity in IFC2x.
///IFC2x2 CHANGE Inverse PredefinedType for the IfcDoorType added.
///IFC2x2 CHANGE Inverse HasCoverings changed to IsCoveredBy .
///<b>Example:</b>
///See IfcDoorType for example.
///Definition from IAI: An Interior or Exterior Door, forming an space closure, filling a (usually relative small) opening in a wall or roof.
///<b>ATTRIBUTE OverallHeight<br></b>
///The overall height of the door (or of the frame) with overall height being defined .
///<b>ATTRIBUTE OverallWidth<br></b>
///The overall width of the door (or of the frame) with overall width being defined .
///</remarks>
	#endregion
	#region Implementation
	public class IfcDoor : IfcBuildingElement
	{
		// ENTITY IfcBuildingElement 
		/// <summary>ATTRIBUTE OverallHeight</summary>
		[EbInstanceModel.Immediate]
		public IfcPositiveLengthMeasure OverallHeight;
		/// <summary>ATTRIBUTE OverallWidth</summary>
		[EbInstanceModel.Immediate]
		public IfcPositiveLengthMeasure OverallWidth;

		///<summary> Write this instance to a p21 file </summary>
		public override void WriteToP21(System.IO.StreamWriter p21File) 
		{
			// Part 21 records are positional, so the attributes below must stay in the schema's
			// order: the inherited ones first (GlobalId, OwnerHistory, Name, Description,
			// ObjectType, ObjectPlacement, Representation, Tag), then OverallHeight and
			// OverallWidth. Reordering, dropping or adding a slot shifts every later value into
			// the wrong attribute for any reader. The keyword comes from the runtime type,
			// uppercased, so "IfcDoor" becomes "IFCDOOR". A subclass that does not override this
			// method would write its own name with only these ten slots.
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Every slot follows the same three-way rule. Null is written as "$" (unset). An
			// instance flagged IsDerived is written as "*". Anything else writes its own value.
			// The null test must come first, because IsDerived is read from the instance and would
			// throw on null.
			if (this.GlobalId == null)
				p21File.Write("$");
			else if ((this.GlobalId).IsDerived == true)
				p21File.Write("*");
			else
				this.GlobalId.WriteToP21(p21File);
			// The comma separates slots and is written even when the next value is "$" or "*", so
			// the record always has exactly ten values.
			p21File.Write(",");
			// OwnerHistory is a linked entity, so it is written as a reference, not inline. EIN 5
			// becomes "#5". That number must match the one under which the owner history record
			// appears in the same file, or the reference dangles.
			if (this.OwnerHistory == null)
				p21File.Write("$");
			else if ((this.OwnerHistory).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.OwnerHistory.EIN);
			p21File.Write(",");
			if (this.Name == null)
				p21File.Write("$");
			else if ((this.Name).IsDerived == true)
				p21File.Write("*");
			else
				this.Name.WriteToP21(p21File);
			p21File.Write(",");
			if (this.Description == null)
				p21File.Write("$");
			else if ((this.Description).IsDerived == true)
				p21File.Write("*");
			else
				this.Description.WriteToP21(p21File);
			p21File.Write(",");
			if (this.ObjectType == null)
				p21File.Write("$");
			else if ((this.ObjectType).IsDerived == true)
				p21File.Write("*");
			else
				this.ObjectType.WriteToP21(p21File);
			p21File.Write(",");
			// ObjectPlacement and Representation are references like OwnerHistory. For example,
			// EINs 20 and 30 give "#20,#30". Value attributes such as Name or Tag delegate to
			// their own WriteToP21 instead, which decides their quoting and format.
			if (this.ObjectPlacement == null)
				p21File.Write("$");
			else if ((this.ObjectPlacement).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.ObjectPlacement.EIN);
			p21File.Write(",");
			if (this.Representation == null)
				p21File.Write("$");
			else if ((this.Representation).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.Representation.EIN);
			p21File.Write(",");
			if (this.Tag == null)
				p21File.Write("$");
			else if ((this.Tag).IsDerived == true)
				p21File.Write("*");
			else
				this.Tag.WriteToP21(p21File);
			p21File.Write(",");
			// OverallHeight and OverallWidth are this entity's own attributes, so they occupy
			// slots nine and ten, after Tag. With only the door's own data set, a record could
			// read IFCDOOR(...,$,$) where both sizes are unset.
			if (this.OverallHeight == null)
				p21File.Write("$");
			else if ((this.OverallHeight).IsDerived == true)
				p21File.Write("*");
			else
				this.OverallHeight.WriteToP21(p21File);
			p21File.Write(",");
			if (this.OverallWidth == null)
				p21File.Write("$");
			else if ((this.OverallWidth).IsDerived == true)
				p21File.Write("*");
			else
				this.OverallWidth.WriteToP21(p21File);
			// The record ends with ")" and no terminator or entity number. Anything needed before
			// the keyword or after the parenthesis is left to the caller.
			p21File.Write(")");
		}
	}
	#endregion
	#endregion
	#region ENTITY IfcFooting
	#region Source
///<remarks>
///<b>ENTITY IfcFooting<br></b>
///A footing is a reinforced concrete element which is used to transfer loads to the ground.
///The entity has the attribute PredefinedType added, from IFC1.0 to IFC2x3. The attribute contains a list of frequently occurring types, the default value .NOTDEFINED. indicates the need for a user-defined type.
///In case of user-defined load bearing structures, the provision of additional, user-defined product types or user-defined construction methods inside IfcBuildingElement may be required. The process of adding these properties (User Defined Property Sets) has been added to IFC1.5, and includes the possibility of deriving new subtypes from all kind of building elements.
///At the subtype of footing the footing type as well as the construction type can be further detailed.
///The pile does not provide information about the underlying subsoil conditions. Separate data models may be used to define such information, but this can from outside (e.g. GIS systems) as well be linked to support the specification of foundation piles.
///The IfcPile does not provide information about the capability to take either structural or non-structural loads. These capabilities should be provide through a property set that can be added to the pile type.
///NOTE: In earlier versions, a predefined type BORE was included. It has been removed from IFC2x, as a bore is not a building element.
///<b>Geometric Representation and Placement:</b>
///IfcFooting has an optional geometric representation which can be defined in several ways, and defines the physical shape of the occurrence. The geometric representation is recommended to be expressed as swept solid m odel. It can also be represented as cover and as fill element (both are assigned to an opening element).
///The geometric representation is placed within the world coordinate system (absolute placement). The exact location can be offset using the local placement within an IfcSpatialStructureElement (defining the footing absolute reference l ocation).
///NOT SPECIFIED The relative placement matrix of the footing within the spatial structure is not specified by the attribute ObjectPlacement. It is given by the attribute GlobalPosition of the pile. The IfcElementAssembly will by default be placed relative to the IfcSite entity.
///<b>COORDINATION MODEL USAGE VIEW</b>
///<b>Description:</b> A footing occurrence that represents a standard footing. It is adapted to the specific use within a spatial structure element (using usage parameters). The use definition is the same as the type definition, while property sets can override property values of properties defined in type information.
///<b>Role:</b> holder of design information. Creates attachment surfaces (given by openings), can be aggregated into assemblies, and provides quantities for costs.
///GEOMETRIC REPRESENTATION The definition is the same as that of the footing occurrence.
///CONTENT OF ASSIGNED PROPERTY SETS The definition is the same as that of the footing occurrence.
///HISTORY New entity in IFC2x3.
///IFC2x CHANGE The IfcFootingTypeEnum changed to IfcFootingTypeEnum .
///Definition from IAI: a substructure element which applies loads from fou ndation and/or superstructure to the ground.
///<b>ATTRIBUTE PredefinedType<br></b>
///Identifies the predefined types of a footing element from which the type required may be set, in case the enumeration does not match type required, the value is USERDEFINED and the ObjectType should be set to the specific type.
///HISTORY New attribute in IFC2x3.
///</remarks>
	#endregion
	#region Implementation
	public class IfcFooting : IfcBuildingElement
	{
		// ENTITY IfcBuildingElement 
		/// <summary>ATTRIBUTE PredefinedType</summary>
		[EbInstanceModel.Immediate]
		public IfcFootingTypeEnum PredefinedType;

		///<summary> Write this instance to a p21 file </summary>
		public override void WriteToP21(System.IO.StreamWriter p21File) 
		{
			// Same positional layout as the door: eight inherited slots, then PredefinedType as
			// the ninth and last. The keyword is "IFCFOOTING", taken from the runtime type name.
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Null becomes "$", IsDerived becomes "*", and otherwise the value writes itself. Null
			// is tested before IsDerived is read.
			if (this.GlobalId == null)
				p21File.Write("$");
			else if ((this.GlobalId).IsDerived == true)
				p21File.Write("*");
			else
				this.GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			// Linked owner history is written as "#" plus its EIN, for example "#5". That number
			// must be the entity number of the owner history record in the same file.
			if (this.OwnerHistory == null)
				p21File.Write("$");
			else if ((this.OwnerHistory).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.OwnerHistory.EIN);
			p21File.Write(",");
			if (this.Name == null)
				p21File.Write("$");
			else if ((this.Name).IsDerived == true)
				p21File.Write("*");
			else
				this.Name.WriteToP21(p21File);
			p21File.Write(",");
			if (this.Description == null)
				p21File.Write("$");
			else if ((this.Description).IsDerived == true)
				p21File.Write("*");
			else
				this.Description.WriteToP21(p21File);
			p21File.Write(",");
			if (this.ObjectType == null)
				p21File.Write("$");
			else if ((this.ObjectType).IsDerived == true)
				p21File.Write("*");
			else
				this.ObjectType.WriteToP21(p21File);
			p21File.Write(",");
			// Placement and representation are also references by EIN and follow the same
			// numbering rule as OwnerHistory.
			if (this.ObjectPlacement == null)
				p21File.Write("$");
			else if ((this.ObjectPlacement).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.ObjectPlacement.EIN);
			p21File.Write(",");
			if (this.Representation == null)
				p21File.Write("$");
			else if ((this.Representation).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.Representation.EIN);
			p21File.Write(",");
			if (this.Tag == null)
				p21File.Write("$");
			else if ((this.Tag).IsDerived == true)
				p21File.Write("*");
			else
				this.Tag.WriteToP21(p21File);
			p21File.Write(",");
			// PredefinedType is compared with null and asked for IsDerived, so it must be a
			// reference type here. Unset becomes "$", and a set value writes itself through its
			// own WriteToP21.
			if (this.PredefinedType == null)
				p21File.Write("$");
			else if ((this.PredefinedType).IsDerived == true)
				p21File.Write("*");
			else
				this.PredefinedType.WriteToP21(p21File);
			// Nine values in total. The caller adds whatever must surround the record.
			p21File.Write(")");
		}
	}
	#endregion
	#endregion
	#region ENTITY IfcMember
	#region Source
///<remarks>
///<b>ENTITY IfcMember<br></b>
///A Member, e.g a linear element to bear loads. It is often an element being part of an framed structure construction.
///The entity provides the physical representation (occurrence) of members. It can be optionally typed by IfcMemberType, which allows to specify common attributes given to all occurrences (types) of members. The attribute Predefi nedType of the member type then is not inherited to the member occurrence. Instead the inverse relationship ships for objectification should be used to identif y the currently relevant type. It can also be optionally detailed by attaching property sets using the IfcRe lDefinesByProperties r elationship or by defining quantities using the Ifc[xx]MeasureProperty (x being L for length, A for area and V f or volume).
///The name of the member can StandardCaseStandardCase be used to distinguish member types by enterprise-specific or industry specific standard naming, like ISA, W etc. (Note: this use of the name is also typically found in equi pment that is built from structural shapes, so that structural shapes can be reused in multiple ways by multiple equipment types.).
///The quantities for costing are given through the MeasureProperty attached to the IfcMember.
///Note: subclassing pattern changed in IFC Release 2.0. IFC Release 1.0 implementations used subclassing not only to refine the semantic meaning of their parent classes (as originally prescribed), but also to (mis)use the subclassification for defining design element occurrences, distinguishing different physical shape representations, and to source multiple different inheritances. The latter (multiple inheritance) has explicitly been excluded by the fundamental rules of IFC. The former (the distinction of design elem ent occurrences and physical shapes) has shown not to be suitable to the real world needs.
///To correct this common erroneous interpretation, the subclassing pattern us ed after IFC Release 2.0 has been revised to (only) show semantic relationships. This change is reflected in the IFC syntax (specified through the schema definition language EXPRESS). Most notably the subtypes of IfcBuildingElement (IfcBeam, IfcMember, etc.) have been removed since they were used erroneously to distinguish physically different shapes only. All subtypes of IfcBuildingElementComponent have also been removed.
///Note: in IFC Release 1.5.1 there were an additional set of entities provid ed, that could have been used to represent parametric form of specific standardized elements. Those standard case entities were only provided for a set of specific beams and columns. In IFC Release 2.0 this mechanism will be used in a more general way, so the previously used entities IfcIShape etc. have been removed. Any implementation that seeks to provide a listing of IFC standard sections should do so with specific logic, or through a user defended property set that references standard tabular data.
///HISTORY New entity in IFC Release 1.0.
///IFC2x2 CHANGE Inverse PredefinedType for the IfcMemberType added.
///<b>Example:</b>
///See <a href="http://www.steptools.com/support/stdev_docs/ifc2x/examples/img/ifc2x-beam-column.jpg">IfcColumn</a> for an example.
///Definition from ISO/CD 10303-225: A single structural member of a buildin g system.
///Definition from IAI: a linear element that forms part of a framed structure, providing reinforcement and support to the overall structure.
///</remarks>
	#endregion
	#region Implementation
	public class IfcMember : IfcBuildingElement
	{
		// ENTITY IfcBuildingElement 

		///<summary> Write this instance to a p21 file </summary>
		public override void WriteToP21(System.IO.StreamWriter p21File) 
		{
			// IfcMember adds no attributes, so its record has only the eight inherited slots, in
			// the order shown. The keyword is "IFCMEMBER". For example, a member with everything
			// unset except a GlobalId writes the GlobalId followed by seven "$".
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Null becomes "$", IsDerived becomes "*", and otherwise the value writes itself. The
			// null check guards the IsDerived read.
			if (this.GlobalId == null)
				p21File.Write("$");
			else if ((this.GlobalId).IsDerived == true)
				p21File.Write("*");
			else
				this.GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			// A reference is written as "#" plus EIN. The referenced record must carry that same
			// number in the file.
			if (this.OwnerHistory == null)
				p21File.Write("$");
			else if ((this.OwnerHistory).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.OwnerHistory.EIN);
			p21File.Write(",");
			if (this.Name == null)
				p21File.Write("$");
			else if ((this.Name).IsDerived == true)
				p21File.Write("*");
			else
				this.Name.WriteToP21(p21File);
			p21File.Write(",");
			if (this.Description == null)
				p21File.Write("$");
			else if ((this.Description).IsDerived == true)
				p21File.Write("*");
			else
				this.Description.WriteToP21(p21File);
			p21File.Write(",");
			if (this.ObjectType == null)
				p21File.Write("$");
			else if ((this.ObjectType).IsDerived == true)
				p21File.Write("*");
			else
				this.ObjectType.WriteToP21(p21File);
			p21File.Write(",");
			if (this.ObjectPlacement == null)
				p21File.Write("$");
			else if ((this.ObjectPlacement).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.ObjectPlacement.EIN);
			p21File.Write(",");
			if (this.Representation == null)
				p21File.Write("$");
			else if ((this.Representation).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.Representation.EIN);
			p21File.Write(",");
			if (this.Tag == null)
				p21File.Write("$");
			else if ((this.Tag).IsDerived == true)
				p21File.Write("*");
			else
				this.Tag.WriteToP21(p21File);
			// The record closes after Tag. An attribute added to this class would need its own
			// slot written here, after Tag, to keep the positions aligned.
			p21File.Write(")");
		}
	}
	#endregion
	#endregion
	#region ENTITY IfcPile
	#region Source
///<remarks>
///<b>ENTITY IfcPile<br></b>
///A pile is a structural element which is Usually made of concrete (either cast in place or prefabricated) although lately also steel h ave become popular. Piles are used for deep foundations where shallow foundations cannot spread the load enough to avoid ground failure. Piles are g roups of one or more slender prismatic members connected to a pile cap structure, which are driven, jacked, vibrated, bored, or cast into the underlying soil to transfer loads to layers of the earth with greater loadbearing capacity.
///The IfcPile does not provide information about the underlying subsoil conditions. Separate data models may be used to define such information, but this can from outside (e.g. GIS systems) as well be linked to support the specification of foundation piles.
///The IfcPile does not provide information about the capability to take either structural or non-structural loads. These capabilities should be provide through a property set that can be added to the pile type.
///<b>Geometric Representation and Placement:</b>
///IfcPile has an optional geometric representation which can be defined in several ways, and defines the physical shape of the occurrence. The geometric representation is recommended to be expressed as swept solid m odel. It can also be represented as cover and as fill element (both are assigned to an opening element).
///The geometric representation is placed within the world coordinate system (absolute placement). The exact location can be offset using the local placement of the pile within an IfcSpatialStructureElement (defining the pile absol ute reference location).
///NOT SPECIFIED The relative placement matrix of the pile within the spatial structure is not specified by the attribute ObjectPlacement. It is given by the attribute GlobalPosition of the pile. The IfcElementAssembly will by default be placed relative to the IfcSite entity.
///<b>COORDINATION MODEL USAGE VIEW</b>
///<b>Description:</b> A pile occurrence that represents a standard pile. It is adapted to the specific use within a spatial structure element (using usage parameters). The use definition is the same as the type definition, while property sets can override property values of properties defined in type information.
///<b>Role:</b> holder of design information. Creates attachment surfaces (given by openings), can be aggregated into assemblies, and provides quantities for costs.
///GEOMETRIC REPRESENTATION The definition is the same as that of the pile occurrence.
///CONTENT OF ASSIGNED PROPERTY SETS The definition is the same as that of the pile occurrence.
///HISTORY New entity in IFC2x3.
///IFC2x CHANGE The IfcPileTypeEnum changed to IfcPileTypeEnum .
///Definition from ISO/CD 10303-225: An element placed in the soil by drivin g, jacking, vibrating, or boring. It is usually slender compared to its length, e.g a structural member having the cross-sectional dimensions of the order of 1/10 of its length (according to ISO 2394/1973).
///Definition from IAI: an element forming a deep foundation.
///<b>ATTRIBUTE PredefinedType<br></b>
///Identifies the predefined types of a pile element from which the type required may be set, in case the enumeration does not match type required, the value is USERDEFINED and the ObjectType should be set to the specific type.
///HISTORY New attribute in IFC2x3.
///<b>ATTRIBUTE ConstructionType<br></b>
///Identifies the type of construction used to build the pile, allows the further specification of piles. If the provide enumeration does not match the construction required, either USERDEFINED is set and the ObjectType should be set to the specific construction type or supply a more specific material constituent set.
///HISTORY New attribute in IFC2x.
///</remarks>
	#endregion
	#region Implementation
	public class IfcPile : IfcBuildingElement
	{
		// ENTITY IfcBuildingElement 
		/// <summary>ATTRIBUTE PredefinedType</summary>
		[EbInstanceModel.Immediate]
		public IfcPileTypeEnum PredefinedType;
		/// <summary>ATTRIBUTE ConstructionType</summary>
		[EbInstanceModel.Immediate]
		public IfcPileConstructionEnum ConstructionType;

		///<summary> Write this instance to a p21 file </summary>
		public override void WriteToP21(System.IO.StreamWriter p21File) 
		{
			// IfcPile has ten slots: the eight inherited ones, then PredefinedType, then
			// ConstructionType. Swapping the last two would still produce a well-formed line but
			// would assign each enum to the wrong attribute.
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Null becomes "$", IsDerived becomes "*", and otherwise the value writes itself, with
			// null tested first.
			if (this.GlobalId == null)
				p21File.Write("$");
			else if ((this.GlobalId).IsDerived == true)
				p21File.Write("*");
			else
				this.GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			// The owner history reference is "#" plus EIN, for example EIN 5 gives "#5".
			if (this.OwnerHistory == null)
				p21File.Write("$");
			else if ((this.OwnerHistory).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.OwnerHistory.EIN);
			p21File.Write(",");
			if (this.Name == null)
				p21File.Write("$");
			else if ((this.Name).IsDerived == true)
				p21File.Write("*");
			else
				this.Name.WriteToP21(p21File);
			p21File.Write(",");
			if (this.Description == null)
				p21File.Write("$");
			else if ((this.Description).IsDerived == true)
				p21File.Write("*");
			else
				this.Description.WriteToP21(p21File);
			p21File.Write(",");
			if (this.ObjectType == null)
				p21File.Write("$");
			else if ((this.ObjectType).IsDerived == true)
				p21File.Write("*");
			else
				this.ObjectType.WriteToP21(p21File);
			p21File.Write(",");
			// Placement and representation references use the same EIN rule. A zero or unassigned
			// EIN would still be written as a number.
			if (this.ObjectPlacement == null)
				p21File.Write("$");
			else if ((this.ObjectPlacement).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.ObjectPlacement.EIN);
			p21File.Write(",");
			if (this.Representation == null)
				p21File.Write("$");
			else if ((this.Representation).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.Representation.EIN);
			p21File.Write(",");
			if (this.Tag == null)
				p21File.Write("$");
			else if ((this.Tag).IsDerived == true)
				p21File.Write("*");
			else
				this.Tag.WriteToP21(p21File);
			p21File.Write(",");
			// Slot nine is PredefinedType. Unset becomes "$".
			if (this.PredefinedType == null)
				p21File.Write("$");
			else if ((this.PredefinedType).IsDerived == true)
				p21File.Write("*");
			else
				this.PredefinedType.WriteToP21(p21File);
			p21File.Write(",");
			// Slot ten is ConstructionType, the last value before ")".
			if (this.ConstructionType == null)
				p21File.Write("$");
			else if ((this.ConstructionType).IsDerived == true)
				p21File.Write("*");
			else
				this.ConstructionType.WriteToP21(p21File);
			// Ten values in total, with no terminator written here.
			p21File.Write(")");
		}
	}
	#endregion
	#endregion
	#region ENTITY IfcPlate
	#region Source
///<remarks>
///<b>ENTITY IfcPlate<br></b>
///The plate element defines a two-ways element with bending resistance. This element is provided for the usage parameter level.
///The IfcPlate entity defines the class for the element traditionally recog nized as T-Beams. Besides the ability to hold structural capacity, plates are also used for elements other than construction elements.
///Although IfcPlate is normally used for structurally bearing, plate shaped elements, it does also support the use for furnishing elements. Structural elements should be either declared with the Pset_PlateCommon property sets or with a material layer set usage.
///The IfcPlate will be used for steel plates with the plate profile defini tion using the IfcMaterialProfile , which includes a rectangular profile. It will be used for concrete slabs with the material layer usage definition using the IfcMaterialLayerSet .
///For plates that are defined as concrete elements, the material bound using the IfcMaterialLayerSet .
///<b>Geometric Use Definitions:</b>
///IfcPlate has an optional geometric representation which can be defined as an extruded plate area (IfcExtrudedAreaSolid) or through its bounding shape (IfcBoundingBox). The extruded area solid is IfcRectangleProfileDef took describe a standard box profile. The local placement coordinate system in this case defines the start of the plate extrusion.
///It can also be represented as cover and as fill element (both are assigned to an opening element).
///<b>Coordinate System:</b>
///IfcPlate supports the local placement usage user-defined local coordinate system (IfcLocalPlacement), which is used to define the whereabouts of the geometric representation relative to the placement coordinate system of the parent entity. The local placement coordinate system of the IfcSpatialStructure (e.g. IfcBuildingStorey) is recommended to use. The geometric representation of the roof coordinate system is generally placed within world coordinate system (absolute placement). Roof instances may be positioned using the local placement.
///<b>Placement Use:</b>
///The placement of both the geometric representation and the roof within a dedicated IfcSpatialStructureElement is done using a relative placement. As default, the IfcPlate relative placement should refer to the local placement of the IfcSpatialStructureElement.
///<b>COORDINATION MODEL USAGE VIEW</b>
///<b>Description:</b> A slab occurrence that represents a standard slab. It is adapted to the specific use within a spatial structure element (using usage parameters). The use definition is the same as the type definition, while property sets can override property values of properties defined in type information.
///<b>Role:</b> holder of design information. Creates attachment surfaces (given by openings), can be aggregated into assemblies, and provides quantities for costs.
///GEOMETRIC REPRESENTATION The representation definition is as follows, in addition to the definition of the slab occurrence:
///ExtrudedAreaSolidslab coordinate system; the extruded area can be one of IfcRectangleProfileDef; the column is extruded into the positive z-direction; extrusion depth is size in z-axis defining the height of the plate.
///BoundingBoxslab coordinate system; box defines the bounding box of the plate, with Depth defining the height.
///CONTENT OF ASSIGNED PROPERTY SETS The definition is the same as that of the beam occurrence.
///HISTORY New entity in IFC Release 1.0.
///Definition from IAI: a very slender structural element, long in 2 dimens ions, arbitrarily thin in the remaining dimension and designed to withstand out-of-plane loading.
///</remarks>
	#endregion
	#region Implementation
	public class IfcPlate : IfcBuildingElement
	{
		// ENTITY IfcBuildingElement 

		///<summary> Write this instance to a p21 file </summary>
		public override void WriteToP21(System.IO.StreamWriter p21File) 
		{
			// IfcPlate adds no attributes, so, like IfcMember, its record is only the eight
			// inherited slots. The keyword is "IFCPLATE".
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Null becomes "$", IsDerived becomes "*", and otherwise the value writes itself. The
			// IsDerived read happens only on non-null instances.
			if (this.GlobalId == null)
				p21File.Write("$");
			else if ((this.GlobalId).IsDerived == true)
				p21File.Write("*");
			else
				this.GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			// The owner history reference is "#" plus EIN. It must match the number of the owner
			// history record in the same file.
			if (this.OwnerHistory == null)
				p21File.Write("$");
			else if ((this.OwnerHistory).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.OwnerHistory.EIN);
			p21File.Write(",");
			if (this.Name == null)
				p21File.Write("$");
			else if ((this.Name).IsDerived == true)
				p21File.Write("*");
			else
				this.Name.WriteToP21(p21File);
			p21File.Write(",");
			if (this.Description == null)
				p21File.Write("$");
			else if ((this.Description).IsDerived == true)
				p21File.Write("*");
			else
				this.Description.WriteToP21(p21File);
			p21File.Write(",");
			if (this.ObjectType == null)
				p21File.Write("$");
			else if ((this.ObjectType).IsDerived == true)
				p21File.Write("*");
			else
				this.ObjectType.WriteToP21(p21File);
			p21File.Write(",");
			// Placement and representation are written as references by EIN, never inline.
			if (this.ObjectPlacement == null)
				p21File.Write("$");
			else if ((this.ObjectPlacement).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.ObjectPlacement.EIN);
			p21File.Write(",");
			if (this.Representation == null)
				p21File.Write("$");
			else if ((this.Representation).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.Representation.EIN);
			p21File.Write(",");
			if (this.Tag == null)
				p21File.Write("$");
			else if ((this.Tag).IsDerived == true)
				p21File.Write("*");
			else
				this.Tag.WriteToP21(p21File);
			// The record closes after Tag.
			p21File.Write(")");
		}
	}
	#endregion
	#endregion
	#region ENTITY IfcRailing
	#region Source
///<remarks>
///<b>ENTITY IfcRailing<br></b>
///It is used to connect a stair or ramp with a floor construction or building. It can include a balustrade to avoid people falling down.
///The IfcRailing entity is optionally typed with IfcRailingType, which can define additional attributes and properties. It also occurs as dashed elements at the IfcWall as subelements. They then are assigned to the hosting IfcWall. The railing has an optional geometric representation which can be defined in several ways, and defines the physical shape of the object. If it is provided, it should be expressed as a swept solid model and must be consistent with the stair run length and height. If the railing is assigned to an IfcWall, the method MappedRepresentation must be used to define the geometric representation of the railing. If the railing object represents the IfcStairRailingLanding, the mapped representation should cover the total run length of the stair to which it is attached.
///The geometric representation is usually placed relative to the object placement defining the stair placement coordinate system.
///<b>Example:</b>
///TBD (see <a href="http://www.steptools.com/support/stdev_docs/ifc2x/examples/img/ifc2x-stair.jpg">IfcStair.</a> for an example view)
///<b>ATTRIBUTE PredefinedType<br></b>
///Indicates the type of railing within the scope of instances of IfcRailingType.
///</remarks>
	#endregion
	#region Implementation
	public class IfcRailing : IfcBuildingElement
	{
		// ENTITY IfcBuildingElement 
		/// <summary>ATTRIBUTE PredefinedType</summary>
		[EbInstanceModel.Immediate]
		public IfcRailingTypeEnum PredefinedType;

		///<summary> Write this instance to a p21 file </summary>
		public override void WriteToP21(System.IO.StreamWriter p21File) 
		{
			// IfcRailing has nine slots: the eight inherited ones, then PredefinedType. The
			// keyword is "IFCRAILING".
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Null becomes "$", IsDerived becomes "*", and otherwise the value writes itself, with
			// the null check first.
			if (this.GlobalId == null)
				p21File.Write("$");
			else if ((this.GlobalId).IsDerived == true)
				p21File.Write("*");
			else
				this.GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			// The owner history reference is "#" plus EIN, for example "#5".
			if (this.OwnerHistory == null)
				p21File.Write("$");
			else if ((this.OwnerHistory).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.OwnerHistory.EIN);
			p21File.Write(",");
			if (this.Name == null)
				p21File.Write("$");
			else if ((this.Name).IsDerived == true)
				p21File.Write("*");
			else
				this.Name.WriteToP21(p21File);
			p21File.Write(",");
			if (this.Description == null)
				p21File.Write("$");
			else if ((this.Description).IsDerived == true)
				p21File.Write("*");
			else
				this.Description.WriteToP21(p21File);
			p21File.Write(",");
			if (this.ObjectType == null)
				p21File.Write("$");
			else if ((this.ObjectType).IsDerived == true)
				p21File.Write("*");
			else
				this.ObjectType.WriteToP21(p21File);
			p21File.Write(",");
			// Placement and representation references follow the same EIN rule.
			if (this.ObjectPlacement == null)
				p21File.Write("$");
			else if ((this.ObjectPlacement).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.ObjectPlacement.EIN);
			p21File.Write(",");
			if (this.Representation == null)
				p21File.Write("$");
			else if ((this.Representation).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.Representation.EIN);
			p21File.Write(",");
			if (this.Tag == null)
				p21File.Write("$");
			else if ((this.Tag).IsDerived == true)
				p21File.Write("*");
			else
				this.Tag.WriteToP21(p21File);
			p21File.Write(",");
			// PredefinedType is the ninth and final slot. Unset becomes "$".
			if (this.PredefinedType == null)
				p21File.Write("$");
			else if ((this.PredefinedType).IsDerived == true)
				p21File.Write("*");
			else
				this.PredefinedType.WriteToP21(p21File);
			// Nine values, closed here with no terminator.
			p21File.Write(")");
		}
	}
	#endregion
	#endregion
	#region ENTITY IfcRamp
	#region Source
///<remarks>
///<b>ENTITY IfcRamp<br></b>
///A ramp is a facility typically used to enable easy level change accessibility. It is suitable even for wheel chair users. It can occur in several shapes supporting straight configuration, multiple straight paths (cre ating a zigzag ramp), or curved ramp.
///It can also be used as an element to be combined with a stair (to for example a ramp, which leads down (or up) the stair and to the floor. This is done by adding an enumerate STAIR_LANDING, STAIR_WINDER, and SEGMENTED to the shape type definition.
///Note that an IfcRamp is only a construction element. It can not be used to connect two different spatial structure elements, e.g. a floor and a building or two floors. This is achieved using the IfcTransportElement (here the attribute TranportType indicates .RAMP.).
///<b>Geometric Representation and Placement:</b>
///IfcRamp has an optional geometric representation which can be defined in several ways, and defines the physical shape of the occurrence. The geometric representation is recommended to be expressed as swept solid m odel. It can also be represented as cover and as fill element (both are assigned to an opening element).
///The geometric representation is placed within the world coordinate system (absolute placement). The exact location can be offset using the local placement usage of the ramp within an IfcSpatialStructureElement (defining the ramp absolute reference location).
///NOT SPECIFIED The relative placement matrix of the ramp within the spatial structure is not specified by the attribute ObjectPlacement. It is given by the attribute RelativePositionAndOrientation of the ramp. The IfcElementAssembly will by default be placed relative to the IfcSite entity.
///<b>COORDINATION MODEL USAGE VIEW</b>
///<b>Description:</b> A ramp occurrence that represents a standard ramp. It is adapted to the specific use within a spatial structure element (using usage parameters). The use definition is the same as the type definition, while property sets can override property values of properties defined in type information.
///<b>Role:</b> holder of design information. Creates attachment surfaces (given by openings), can be aggregated into assemblies, and provides quantities for costs.
///GEOMETRIC REPRESENTATION The definition is the same as that of the ramp occurrence.
///CONTENT OF ASSIGNED PROPERTY SETS The definition is the same as that of the ramp occurrence.
///HISTORY New entity in IFC2x2.
///Definition from IAI: a circulation element that provides support for accessibility between floors with a slope of less than 1:10.
///<b>ATTRIBUTE ShapeType<br></b>
///A specific style, possibly referring to a manufacturer's name of the ramp can be specified. If no style is specified, only the ShapeType should be specified. In the case that a manufacturer style has been specified, then the specific style is indicated.
///</remarks>
	#endregion
	#region Implementation
	public class IfcRamp : IfcBuildingElement
	{
		// ENTITY IfcBuildingElement 
		/// <summary>ATTRIBUTE ShapeType</summary>
		[EbInstanceModel.Immediate]
		public IfcRampTypeEnum ShapeType;

		///<summary> Write this instance to a p21 file </summary>
		public override void WriteToP21(System.IO.StreamWriter p21File) 
		{
			// IfcRamp has nine slots: the eight inherited ones, then ShapeType. Its own attribute
			// is named ShapeType rather than PredefinedType, but it holds the same ninth position.
			// The keyword is "IFCRAMP".
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Null becomes "$", IsDerived becomes "*", and otherwise the value writes itself. Null
			// is checked before IsDerived.
			if (this.GlobalId == null)
				p21File.Write("$");
			else if ((this.GlobalId).IsDerived == true)
				p21File.Write("*");
			else
				this.GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			// The owner history reference is "#" plus EIN. The number must match the owner history
			// record's number in the file.
			if (this.OwnerHistory == null)
				p21File.Write("$");
			else if ((this.OwnerHistory).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.OwnerHistory.EIN);
			p21File.Write(",");
			if (this.Name == null)
				p21File.Write("$");
			else if ((this.Name).IsDerived == true)
				p21File.Write("*");
			else
				this.Name.WriteToP21(p21File);
			p21File.Write(",");
			if (this.Description == null)
				p21File.Write("$");
			else if ((this.Description).IsDerived == true)
				p21File.Write("*");
			else
				this.Description.WriteToP21(p21File);
			p21File.Write(",");
			if (this.ObjectType == null)
				p21File.Write("$");
			else if ((this.ObjectType).IsDerived == true)
				p21File.Write("*");
			else
				this.ObjectType.WriteToP21(p21File);
			p21File.Write(",");
			// Placement and representation are references by EIN.
			if (this.ObjectPlacement == null)
				p21File.Write("$");
			else if ((this.ObjectPlacement).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.ObjectPlacement.EIN);
			p21File.Write(",");
			if (this.Representation == null)
				p21File.Write("$");
			else if ((this.Representation).IsDerived == true)
				p21File.Write("*");
			else
				p21File.Write("#" + this.Representation.EIN);
			p21File.Write(",");
			if (this.Tag == null)
				p21File.Write("$");
			else if ((this.Tag).IsDerived == true)
				p21File.Write("*");
			else
				this.Tag.WriteToP21(p21File);
			p21File.Write(",");
			// ShapeType is the ninth and final slot. Unset becomes "$".
			if (this.ShapeType == null)
				p21File.Write("$");
			else if ((this.ShapeType).IsDerived == true)
				p21File.Write("*");
			else
				this.ShapeType.WriteToP21(p21File);
			// Nine values, closed here. The caller supplies anything that surrounds the record.
			p21File.Write(")");
		}
	}
	#endregion
	#endregion
}
