/*
 * Builds AISC_EM11 property sets and one element quantity set that attach steel detailing data
 * from Advance Steel objects to an IFC2X3 model. Each public method is standalone: it gets a fresh
 * global id and the shared owner history from the ContextIFC singleton, fills a property list
 * through PropertiesUtils, registers the result with EarlyBindingInstanceModel.Add and returns it.
 * Some values come from the element passed in. Others are looked up in the Advance Steel data
 * repositories or fetched by reflection from a loaded assembly. Material and DrawingNumber can
 * return null, and in that case nothing is added to the model.
 */
namespace IFCPlugin
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using Autodesk.AdvanceSteel.ConstructionTypes;
	using Autodesk.AdvanceSteel.Modelling;
	using EbInstanceModel;
	using IFC2X3;
	using AstorBaseObjes = ASDataObjects.AstorBase;

	/// <summary>
	/// Stateless holder of static factory methods; the regions group them by the level they
	/// describe: part within assembly, subassembly, and product items such as bolts, nuts, washers
	/// and welds.
	/// </summary>
	internal class AISC_EM11_Psets
	{
		#region Part of assembly level

		/// <summary>
		/// Emits piece marks for a part; IndicationMark and BarCode are always written with a null
		/// value, so the set keeps a fixed shape of five properties.
		/// </summary>
		public static IfcPropertySet PieceIdentification(
			Autodesk.AdvanceSteel.ConstructionTypes.MainAlias obj,
			IfcUnit unit,
			bool useMainPartNumber = false)
		{
			IfcPropertySet pset = new IfcPropertySet();
			pset.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId();
			pset.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
			pset.Name = "AISC_EM11_Pset_PieceIdentification";
			pset.Description = null;

			List<IfcProperty> properties = new List<IfcProperty>();

			string sPositionNumber = obj.GetSinglePartPositionNumber();
			// When the caller asks for the main part number, it replaces the single part number
			// that was read just above; only one of the two ends up in PieceMark.
			if (useMainPartNumber)
				sPositionNumber = obj.GetMainPartPositionNumber();		
			properties.Add(PropertiesUtils.CreatePropertySingleValue("PieceMark", null, typeof(IfcIdentifier), sPositionNumber, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("IndicationMark", null, typeof(IfcIdentifier), null, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("MainPieceTag", null, typeof(IfcBoolean), obj.IsMainPart, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("PrelimMark", null, typeof(IfcIdentifier), obj.PreliminaryPartNumber, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("BarCode", null, typeof(IfcIdentifier), null, unit));

			pset.HasProperties = properties;
			EarlyBindingInstanceModel.Add(pset);
			return pset;
		}

		/// <summary>
		/// Holds a single LayoutTolerance property set to the literal 1e-3; the passed object is
		/// not read.
		/// </summary>
		public static IfcPropertySet ToleranceForLayout(
			Autodesk.AdvanceSteel.ConstructionTypes.MainAlias obj,
			IfcUnit unit)
		{
			IfcPropertySet pset = new IfcPropertySet();
			pset.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId();
			pset.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
			pset.Name = "AISC_EM11_Pset_ToleranceForLayout";
			pset.Description = null;

			List<IfcProperty> properties = new List<IfcProperty>();

			// The value goes in as written with no unit conversion, unlike the lengths in Bolt,
			// Nut and Washer.
			properties.Add(PropertiesUtils.CreatePropertySingleValue("LayoutTolerance", null, typeof(IfcPositiveLengthMeasure), 1e-3, unit));

			pset.HasProperties = properties;
			EarlyBindingInstanceModel.Add(pset);
			return pset;
		}

		/// <summary>
		/// Describes castellation with an enumeration of four allowed shapes and six length
		/// properties, each fixed at the literal 1 whatever object is passed.
		/// </summary>
		public static IfcPropertySet Castellation(
			Autodesk.AdvanceSteel.ConstructionTypes.MainAlias obj,
			IfcUnit unit)
		{
			IfcPropertySet pset = new IfcPropertySet();
			pset.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId();
			pset.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
			pset.Name = "AISC_EM11_Pset_Castellation";
			pset.Description = null;

			List<IfcProperty> properties = new List<IfcProperty>();

			List<object> enums = new List<object>() { "Circular", "Hexagonal", "Octagonal", "Undefined" };
			// The enumeration lists the allowed values; the enumerated property built next points
			// at it but gets an empty selection list, so no shape is picked.
			IfcPropertyEnumeration ifcEnum = PropertiesUtils.CreatePropertyEnumeration("PEnum_Castellation", typeof(IfcIdentifier), enums, unit);
			properties.Add(PropertiesUtils.CreatePropertyEnumeratedValue("CastellationType", null, typeof(IfcIdentifier), new List<object>(), ifcEnum));

			properties.Add(PropertiesUtils.CreatePropertySingleValue("CastellationEndPostWidth1", null, typeof(IfcPositiveLengthMeasure), 1, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("CastellationEndPostWidth2", null, typeof(IfcPositiveLengthMeasure), 1, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("CastellationSpacing", null, typeof(IfcPositiveLengthMeasure), 1, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("CastellationHeight", null, typeof(IfcPositiveLengthMeasure), 1, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("CastellationWidth", null, typeof(IfcPositiveLengthMeasure), 1, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("CastellationDepth", null, typeof(IfcPositiveLengthMeasure), 1, unit));

			pset.HasProperties = properties;
			EarlyBindingInstanceModel.Add(pset);
			return pset;
		}

		/// <summary>
		/// Maps a material group number to a type label: 1 gives Steel, 2 Concrete, 3 Timber; 4 and
		/// any other value, such as 0 or 7, give Others.
		/// </summary>
		private static string ConvertMaterialTypeToStr(int matGroup)
		{
			string materialType = "Others";
			switch (matGroup)
			{
				case 1:
					materialType = "Steel";
					break;
				case 2:
					materialType = "Concrete";
					break;
				case 3:
					materialType = "Timber";
					break;
				case 4:
				default:
					materialType = "Others";
					break;
			}

			return materialType;
		}
		/// <summary>
		/// Looks up the element's material in the material repository and builds the set only when
		/// a matching record is found; otherwise it returns null and registers nothing.
		/// </summary>
		public static IfcPropertySet Material(
			Autodesk.AdvanceSteel.ConstructionTypes.MainAlias obj,
			IfcUnit unit)
		{
			IfcPropertySet pset = null;
			
			// The repository is disposed when the using block ends, so every read from it,
			// including material.Group, happens inside the block.
			using (var repository = ASRepository.RepositoryFactory.GetRepository<AstorBaseObjes.Material>())
			{
				string sMat = "Key";
				// Selects the single record whose Key column equals the element's material name.
				var material = repository.Select(new ASRepository.Criteria.SingleSelByPropValue<AstorBaseObjes.Material, string>(sMat, obj.Material));
				if (material != null)
                {
					pset = new IfcPropertySet();
					pset.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId();
					pset.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
					pset.Name = "AISC_EM11_Pset_Material";
					pset.Description = null;

					List<IfcProperty> properties = new List<IfcProperty>();
					properties.Add(PropertiesUtils.CreatePropertySingleValue("MaterialID", null, typeof(IfcIdentifier), material.Key, unit));
					properties.Add(PropertiesUtils.CreatePropertySingleValue("MateriaGrade", null, typeof(IfcIdentifier), null, unit));
					properties.Add(PropertiesUtils.CreatePropertySingleValue("MaterialCertification", null, typeof(IfcIdentifier), null, unit));

					// A missing group is treated as 4, so a record with a null Group is reported
					// as Others.
					string materialType = ConvertMaterialTypeToStr(material.Group ?? 4);
					properties.Add(PropertiesUtils.CreatePropertySingleValue("MaterialType", null, typeof(IfcIdentifier), materialType, unit));

					pset.HasProperties = properties;
					EarlyBindingInstanceModel.Add(pset);
				}
			}

			return pset;
		}

		/// <summary>
		/// Writes Status and ChangeStatus as enumerated values holding Default, with no enumeration
		/// reference passed, plus StatusApproved set to true.
		/// </summary>
		public static IfcPropertySet StatusInformation(
			Autodesk.AdvanceSteel.ConstructionTypes.MainAlias obj,
			IfcUnit unit)
		{
			IfcPropertySet pset = new IfcPropertySet();
			pset.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId();
			pset.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
			pset.Name = "AISC_EM11_Pset_StatusInformation";
			pset.Description = null;

			List<IfcProperty> properties = new List<IfcProperty>();

			List<object> enums = new List<object>() { "Default", "ReadyForProcurement", "ReadyForMill", "IssuedForFabrication" };
			properties.Add(PropertiesUtils.CreatePropertyEnumeratedValue("Status", null, typeof(IfcLabel), new List<object>() { "Default" }, null));
			properties.Add(PropertiesUtils.CreatePropertyEnumeratedValue("ChangeStatus", null, typeof(IfcLabel), new List<object>() { "Default" }, null));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("StatusApproved", null, typeof(IfcBoolean), true, unit));

			pset.HasProperties = properties;
			EarlyBindingInstanceModel.Add(pset);
			return pset;
		}

		/// <summary>
		/// Contains one VersionNumber identifier with a null value.
		/// </summary>
		public static IfcPropertySet VersionInformation(
			Autodesk.AdvanceSteel.ConstructionTypes.MainAlias obj,
			IfcUnit unit)
		{
			IfcPropertySet pset = new IfcPropertySet();
			pset.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId();
			pset.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
			pset.Name = "AISC_EM11_Pset_VersionInformation";
			pset.Description = null;

			List<IfcProperty> properties = new List<IfcProperty>();
			properties.Add(PropertiesUtils.CreatePropertySingleValue("VersionNumber", null, typeof(IfcIdentifier), null, unit));

			pset.HasProperties = properties;
			EarlyBindingInstanceModel.Add(pset);
			return pset;
		}

		/// <summary>
		/// Collects the detail drawing names for the element's main part by reflection and returns
		/// null if any step cannot be carried out or no drawing value survives.
		/// </summary>
		public static IfcPropertySet DrawingNumber(
			Autodesk.AdvanceSteel.ConstructionTypes.MainAlias obj,
			IfcUnit unit)
		{
			IfcPropertySet pset = null;

			// If the assembly cannot be loaded, the method skips everything and returns null.
			Assembly asmAS = Utils.TryLoadAssembly("ASMgd");
			if (asmAS != null)
			{
				Type[] types = asmAS.GetTypes();
				if (types != null && types.Length > 0)
				{
					// The class is matched by name only, ignoring case, and the first class that
					// matches is used.
					var kernelServicesType = types.Where(t => t.IsClass && t.Name.Equals("KernelServices", StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
					if (kernelServicesType != null)
					{
						// Creating the instance requires a public parameterless constructor on the
						// found class.
						object kernelServices = Activator.CreateInstance(kernelServicesType);

						var getDetailDrawingsOfMethod = kernelServicesType.GetMethod("GetMainPartDetailDrawingsOf");
						// The method is invoked with the main part position number and its result
						// is cast to a string array of drawing paths.
						string[] drawings = (string[])getDetailDrawingsOfMethod.Invoke(kernelServices, new object[] { obj.GetMainPartPositionNumber() });
						int n = drawings.Length;
						for (int i = 0; i < n; i++)
						{
							// remove path
							drawings[i] = System.IO.Path.GetFileNameWithoutExtension(drawings[i]);
						}

						// The property set is created only if the list property holds at least one
						// value. An empty drawing array therefore leads to a null return, not to
						// an empty set.
						var valueList = PropertiesUtils.CreatePropertyListValue("DrawingNumber", null, typeof(IfcIdentifier), drawings.ToList<object>(), unit);
						if (valueList.ListValues.Count > 0)
						{
							pset = new IfcPropertySet();
							pset.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId();
							pset.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
							pset.Name = "AISC_EM11_Pset_DrawingNumber";
							pset.Description = null;

							List<IfcProperty> properties = new List<IfcProperty>();
							properties.Add(valueList);

							pset.HasProperties = properties;
							EarlyBindingInstanceModel.Add(pset);
						}
					}
				}
			}

			return pset;
		}

		/// <summary>
		/// Writes PhaseSequenceID and SequenceLevel as the constant 0 typed as identifiers, and
		/// OnSiteBy from the element's delivery date typed as a timestamp.
		/// </summary>
		public static IfcPropertySet SchedulingInformation(
			Autodesk.AdvanceSteel.ConstructionTypes.MainAlias obj,
			IfcUnit unit)
		{
			IfcPropertySet pset = new IfcPropertySet();
			pset.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId();
			pset.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
			pset.Name = "AISC_EM11_Pset_SchedulingInformation";
			pset.Description = null;

			List<IfcProperty> properties = new List<IfcProperty>();
			properties.Add(PropertiesUtils.CreatePropertySingleValue("PhaseSequenceID", null, typeof(IfcIdentifier), 0, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("SequenceLevel", null, typeof(IfcIdentifier), 0, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("OnSiteBy", null, typeof(IfcTimeStamp), obj.DeliveryDate, unit));

			pset.HasProperties = properties;
			EarlyBindingInstanceModel.Add(pset);
			return pset;
		}
		#endregion

		#region Part of (sub)assembly level
		/// <summary>
		/// All five assembly marks are written with null values; the element is not read.
		/// </summary>
		public static IfcPropertySet AssemblyIdentification(
			Autodesk.AdvanceSteel.ConstructionTypes.MainAlias obj,
			IfcUnit unit)
		{
			IfcPropertySet pset = new IfcPropertySet();
			pset.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId();
			pset.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
			pset.Name = "AISC_EM11_Pset_AssemblyIdentification";
			pset.Description = null;

			List<IfcProperty> properties = new List<IfcProperty>();

			properties.Add(PropertiesUtils.CreatePropertySingleValue("AssemblyMark", null, typeof(IfcIdentifier), null, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("ClientMark", null, typeof(IfcIdentifier), null, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("PrelimMark", null, typeof(IfcIdentifier), null, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("ShippingMark", null, typeof(IfcIdentifier), null, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("BarCode", null, typeof(IfcIdentifier), null, unit));

			pset.HasProperties = properties;
			EarlyBindingInstanceModel.Add(pset);
			return pset;
		}

		/// <summary>
		/// Returns an element quantity set, not a property set, with an empty quantities list. It
		/// is still registered in the model, and no MethodOfMeasurement is given.
		/// </summary>
		public static IfcElementQuantity QuantityInformation(
				Autodesk.AdvanceSteel.ConstructionTypes.MainAlias obj,
				IfcUnit unit)
		{
			IfcElementQuantity qSet = new IfcElementQuantity();
			qSet.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId();
			qSet.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
			qSet.Name = "AISC_EM11_Pset_QuantityInformation";
			qSet.Description = null;
			qSet.MethodOfMeasurement = null;

			List<IfcPhysicalQuantity> quanties = new List<IfcPhysicalQuantity>();
			// The list is assigned before registration so the entity is added with a non-null,
			// empty quantities collection.
			qSet.Quantities = quanties;

			EarlyBindingInstanceModel.Add(qSet);
			return qSet;
		}

		/// <summary>
		/// Records the atomic element's coating description as a one-item list under
		/// SequentialOrder.
		/// </summary>
		public static IfcPropertySet SurfaceTreatment(
				AtomicElement obj,
				IfcUnit unit)
		{
			IfcPropertySet pset = new IfcPropertySet();
			pset.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId();
			pset.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
			pset.Name = "AISC_EM11_Pset_SurfaceTreatment";
			pset.Description = null;

			List<IfcProperty> properties = new List<IfcProperty>();

			var listCoating = PropertiesUtils.CreatePropertyListValue("SequentialOrder", null, typeof(IfcIdentifier), new List<object>() { obj.CoatingDescription }, unit);
			// The list property is kept only when it holds a value, so the returned set may have
			// no properties at all.
			if (listCoating.ListValues.Count > 0)
			{
				properties.Add(listCoating);
			}

			pset.HasProperties = properties;
			EarlyBindingInstanceModel.Add(pset);
			return pset;
		}
		#endregion

		#region Part of product level

		/// <summary>
		/// Fills bolt data from the bolt set record that matches the pattern. If no record matches,
		/// the set is still returned and registered, but with an empty property list.
		/// </summary>
		public static IfcPropertySet Bolt(
			ScrewBoltPattern obj,
			IfcUnit unit)
		{
			IfcPropertySet pset = new IfcPropertySet();
			pset.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId();
			pset.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
			pset.Name = "AISC_EM11_Pset_Bolt";
			pset.Description = null;

			List<IfcProperty> properties = new List<IfcProperty>();

			using (var repository = ASRepository.RepositoryFactory.GetRepository<AstorBaseObjes.SetOfBolt>())
			{
				// The match needs all four columns at once: standard, set, material and diameter,
				// taken from the pattern's standard, bolt assembly, material and screw diameter.
				var setOfBolt = repository.Select(new ASRepository.Criteria.SingleSelByMultipleProps<AstorBaseObjes.SetOfBolt>(new string[] { "Standard", "Set", "Material", "Diameter" },
					new object[] { obj.Standard, obj.BoltAssembly, obj.Material, obj.ScrewDiameter }));

				if (setOfBolt != null)
				{
					// BoltStandard takes the record's Source column and BoltType takes its
					// Standard column.
					properties.Add(PropertiesUtils.CreatePropertySingleValue("BoltStandard", null, typeof(IfcIdentifier), setOfBolt.Source, unit));
					properties.Add(PropertiesUtils.CreatePropertySingleValue("BoltType", null, typeof(IfcIdentifier), setOfBolt.Standard, unit));

					var boltGradeList = PropertiesUtils.CreatePropertyListValue("BoltGrade", null, typeof(IfcIdentifier), new List<object>() { setOfBolt.Material }, unit);
					if (boltGradeList.ListValues.Count > 0)
					{
						properties.Add(boltGradeList);
					}

					// Diameter comes from the repository record while length comes from the
					// pattern itself.
					double boltDiameter = setOfBolt.Diameter;
					double boltLength = obj.ScrewLength;
					// Both lengths are converted to the IFC length unit only when a units manager
					// exists; otherwise the raw values are written.
					if (IFC2X3.UnitsManager.Instance != null)
					{
						boltDiameter = IFC2X3.UnitsManager.Instance.ConvertFromStandardToIFCLengthMeasure(boltDiameter);
						boltLength = IFC2X3.UnitsManager.Instance.ConvertFromStandardToIFCLengthMeasure(boltLength);
					}
					properties.Add(PropertiesUtils.CreatePropertySingleValue("BoltDiameter", null, typeof(IfcPositiveLengthMeasure), boltDiameter, unit));
					properties.Add(PropertiesUtils.CreatePropertySingleValue("BoltLength", null, typeof(IfcPositiveLengthMeasure), boltLength, unit));
					// Uses the same cut-off as FieldWeld in Weld: an assembly location of 0 or 1
					// gives true, and 2 gives false.
					properties.Add(PropertiesUtils.CreatePropertySingleValue("BoltFieldAssembled", null, typeof(IfcBoolean), (int)obj.AssemblyLocation <= 1, unit));
				}
			}

			pset.HasProperties = properties;
			EarlyBindingInstanceModel.Add(pset);
			return pset;
		}

		/// <summary>
		/// Builds a nut set from a nut/bolt record. The caller passes the nut's place in the bolt
		/// assembly, and that value is reused for two properties.
		/// </summary>
		public static IfcPropertySet Nut(
			ASDataObjects.AstorBase.SetNutsBolt obj,
			int nPosition,
			IfcUnit unit)
		{
			IfcPropertySet pset = new IfcPropertySet();
			pset.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId();
			pset.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
			pset.Name = "AISC_EM11_Pset_Nut";
			pset.Description = null;

			List<IfcProperty> properties = new List<IfcProperty>();

			properties.Add(PropertiesUtils.CreatePropertySingleValue("NutStandard", null, typeof(IfcIdentifier), obj.Standard, unit));
			// NutType is always written with a null value.
			properties.Add(PropertiesUtils.CreatePropertySingleValue("NutType", null, typeof(IfcIdentifier), null, unit));

			// The record's diameter is reported as NutSize, converted to the IFC length unit when
			// a units manager is available.
			double nutDiameter = obj.Diameter;
			if (IFC2X3.UnitsManager.Instance != null)
			{
				nutDiameter = IFC2X3.UnitsManager.Instance.ConvertFromStandardToIFCLengthMeasure(nutDiameter);
			}

			properties.Add(PropertiesUtils.CreatePropertySingleValue("NutSize", null, typeof(IfcPositiveLengthMeasure), nutDiameter, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("BoltAssemblySequentialOrder", null, typeof(IfcCountMeasure), nPosition, unit));

			// Any position above zero marks the head side; for example, 1 gives true, while 0 and
			// negative values give false.
			properties.Add(PropertiesUtils.CreatePropertySingleValue("HeadSideNut", null, typeof(IfcBoolean), nPosition > 0, unit));

			pset.HasProperties = properties;
			EarlyBindingInstanceModel.Add(pset);
			return pset;
		}

		/// <summary>
		/// Builds a washer set from the same kind of record as Nut, and its position argument is
		/// interpreted in the same way.
		/// </summary>
		public static IfcPropertySet Washer(
			ASDataObjects.AstorBase.SetNutsBolt obj,
			int nPosition,
			IfcUnit unit)
		{
			IfcPropertySet pset = new IfcPropertySet();
			pset.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId();
			pset.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
			pset.Name = "AISC_EM11_Pset_Washer";
			pset.Description = null;

			List<IfcProperty> properties = new List<IfcProperty>();

			properties.Add(PropertiesUtils.CreatePropertySingleValue("WasherStandard", null, typeof(IfcIdentifier), obj.Standard, unit));

			double nutDiameter = obj.Diameter;
			// A missing height is treated as 0.0 before conversion, and the resulting zero is
			// written as WasherThickness.
			double nutHeight = obj.Height ?? 0.0;
			if (IFC2X3.UnitsManager.Instance != null)
			{
				nutDiameter = IFC2X3.UnitsManager.Instance.ConvertFromStandardToIFCLengthMeasure(nutDiameter);
				nutHeight = IFC2X3.UnitsManager.Instance.ConvertFromStandardToIFCLengthMeasure(nutHeight);
			}

			properties.Add(PropertiesUtils.CreatePropertySingleValue("WasherSize", null, typeof(IfcPositiveLengthMeasure), nutDiameter, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("WasherThickness", null, typeof(IfcPositiveLengthMeasure), nutHeight, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("BoltAssemblySequetialOrder", null, typeof(IfcCountMeasure), nPosition, unit));

			// As in Nut, a position above zero flags the head side: 2 gives true and 0 gives
			// false.
			properties.Add(PropertiesUtils.CreatePropertySingleValue("HeadSideWasher", null, typeof(IfcBoolean), nPosition > 0, unit));

			pset.HasProperties = properties;
			EarlyBindingInstanceModel.Add(pset);
			return pset;
		}
		
		/// <summary>
		/// Builds weld data. The type label is looked up first among single weld types and then
		/// among combined welds, and the geometric values are read directly from the pattern.
		/// </summary>
		public static IfcPropertySet Weld(
			WeldPattern obj,
			IfcUnit unit)
		{
			IfcPropertySet pset = new IfcPropertySet();
			pset.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId();
			pset.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
			pset.Name = "AISC_EM11_Pset_Weld";
			pset.Description = null;

			List<IfcProperty> properties = new List<IfcProperty>();

			using (var repository = ASRepository.RepositoryFactory.GetRepository<AstorBaseObjes.WeldType>())
			{
				string sColName = "Key";
				// The weld type enum value is cast to int to match the Key column of the weld type
				// table.
				var typeWeld = repository.Select(new ASRepository.Criteria.SingleSelByPropValue<AstorBaseObjes.WeldType, int>(sColName, (int)obj.GetWeldType()));
				if (typeWeld != null)
					properties.Add(PropertiesUtils.CreatePropertySingleValue("Type1", null, typeof(IfcLabel), typeWeld.RunName, unit));
				else
				{
					// Only when no single weld type matches is the combined welding table
					// searched, this time with the same value cast to long; if that also fails,
					// Type1 is left out.
					using (var repository2 = ASRepository.RepositoryFactory.GetRepository<AstorBaseObjes.CombiWelding>())
					{
						sColName = "Key";
						var typeCombiWeld = repository2.Select(new ASRepository.Criteria.SingleSelByPropValue<AstorBaseObjes.CombiWelding, long>(sColName, (long)obj.GetWeldType()));
						if (typeCombiWeld != null)
							properties.Add(PropertiesUtils.CreatePropertySingleValue("Type1", null, typeof(IfcLabel), typeCombiWeld.RunName, unit));
					}
				}
			}

			// ProcessName takes the pattern's additional data text, and the three short-named
			// properties take the effective throat, the length and the thickness.
			properties.Add(PropertiesUtils.CreatePropertySingleValue("ProcessName", null, typeof(IfcLabel), obj.AdditionalData, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("a", null, typeof(IfcPositiveLengthMeasure), obj.MainEffectiveThroat, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("l", null, typeof(IfcPositiveLengthMeasure), obj.Length, unit));
			properties.Add(PropertiesUtils.CreatePropertySingleValue("s", null, typeof(IfcPositiveLengthMeasure), obj.Thickness, unit));
			// WeldDescription is always the literal Weld.
			properties.Add(PropertiesUtils.CreatePropertySingleValue("WeldDescription", null, typeof(IfcLabel), "Weld", unit));

			// Assembly location values 0 and 1 count as field welds; anything above 1 counts as
			// shop.
			properties.Add(PropertiesUtils.CreatePropertySingleValue("FieldWeld", null, typeof(IfcBoolean), (int)obj.AssemblyLocation <= 1, unit));

			pset.HasProperties = properties;
			EarlyBindingInstanceModel.Add(pset);
			return pset;
		}
		
		#endregion
	}
}
