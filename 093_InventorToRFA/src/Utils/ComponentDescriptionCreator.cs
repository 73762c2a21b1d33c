/*
 * Turns a BIM component description into Revit family content by setting the family's category and
 * adding family parameters for its model properties. Create first maps the description's category
 * name to a BuiltInCategory, falling back to Generic Models, and passes it with a classification
 * code to the object factory. It then walks the model properties, reuses a matching built-in
 * family parameter or creates a new one in a group mapped from the property's group name, and sets
 * the value according to the property's concrete type. Each property runs in its own transaction
 * and try block, so one failing property is logged and the rest still proceed.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace InventorToRFA.Utils
{
    /// <inheritdoc />
    internal class ComponentDescriptionCreator : IComponentDescriptionCreator
    {
        /// <summary>
        /// Supplies the family document for transactions and creates new family parameters; the
        /// same instance also sets the family category.
        /// </summary>
        private readonly IRevitObjectFactory _revitObjectFactory;
        /// <summary>
        /// Keys are display names matched exactly, with the default case-sensitive string comparer,
        /// so "doors" would miss "Doors" and fall back to Generic Models in Create.
        /// </summary>
        private readonly Dictionary<string, BuiltInCategory> _categoryNameToBuiltInCategory = new Dictionary<string, BuiltInCategory> {
            { "Abutments", BuiltInCategory.OST_BridgeAbutments },
            { "Air Terminals", BuiltInCategory.OST_DuctTerminal },
            { "Audio Visual Devices", BuiltInCategory.OST_AudioVisualDevices },
            { "Bearings", BuiltInCategory.OST_BridgeBearings },
            { "Bridge Cables", BuiltInCategory.OST_BridgeCables },
            { "Bridge Decks", BuiltInCategory.OST_BridgeDecks },
            { "Bridge Framing", BuiltInCategory.OST_BridgeFraming },
            { "Cable Tray Fittings", BuiltInCategory.OST_CableTrayFitting },
            { "Casework", BuiltInCategory.OST_Casework },
            { "Columns", BuiltInCategory.OST_Columns },
            { "Communication Devices", BuiltInCategory.OST_CommunicationDevices },
            { "Conduit Fittings", BuiltInCategory.OST_ConduitFitting },
            { "Curtain Panels", BuiltInCategory.OST_CurtainWallPanels },
            { "Data Devices", BuiltInCategory.OST_DataDevices },
            { "Doors", BuiltInCategory.OST_Doors },
            { "Duct Accessories", BuiltInCategory.OST_DuctAccessory },
            { "Duct Fittings", BuiltInCategory.OST_DuctFitting },
            { "Electrical Equipment", BuiltInCategory.OST_ElectricalEquipment },
            { "Electrical Fixtures", BuiltInCategory.OST_ElectricalFixtures },
            { "Entourage", BuiltInCategory.OST_Entourage },
            { "Expansion Joints", BuiltInCategory.OST_ExpansionJoints },
            { "Fire Alarm Devices", BuiltInCategory.OST_FireAlarmDevices },
            { "Fire Protection", BuiltInCategory.OST_FireProtection },
            { "Food Service Equipment", BuiltInCategory.OST_FoodServiceEquipment },
            { "Furniture", BuiltInCategory.OST_Furniture },
            { "Furniture Systems", BuiltInCategory.OST_FurnitureSystems },
            { "Generic Models", BuiltInCategory.OST_GenericModel },
            { "Lighting Devices", BuiltInCategory.OST_LightingDevices },
            { "Lighting Fixtures", BuiltInCategory.OST_LightingFixtures },
            { "Mechanical Control Devices", BuiltInCategory.OST_MechanicalControlDevices },
            { "Mechanical Equipment", BuiltInCategory.OST_MechanicalEquipment },
            { "Medical Equipment", BuiltInCategory.OST_MedicalEquipment },
            { "Nurse Call Devices", BuiltInCategory.OST_NurseCallDevices },
            { "Piers", BuiltInCategory.OST_BridgePiers },
            { "Pipe Accessories", BuiltInCategory.OST_PipeAccessory },
            { "Pipe Fittings", BuiltInCategory.OST_PipeFitting },
            { "Planting", BuiltInCategory.OST_Planting },
            { "Plumbing Equipment", BuiltInCategory.OST_PlumbingEquipment },
            { "Plumbing Fixtures", BuiltInCategory.OST_PlumbingFixtures },
            { "Railings", BuiltInCategory.OST_StairsRailing },
            { "Security Devices", BuiltInCategory.OST_SecurityDevices },
            { "Signage", BuiltInCategory.OST_Signage },
            { "Site", BuiltInCategory.OST_Site },
            { "Specialty Equipment", BuiltInCategory.OST_SpecialityEquipment },
            { "Sprinklers", BuiltInCategory.OST_Sprinklers },
            { "Structural Columns", BuiltInCategory.OST_StructuralColumns },
            { "Structural Connections", BuiltInCategory.OST_StructConnections },
            { "Structural Foundations", BuiltInCategory.OST_StructuralFoundation },
            { "Structural Framing", BuiltInCategory.OST_StructuralFraming },
            { "Structural Stiffeners", BuiltInCategory.OST_StructuralStiffener },
            { "Structural Tendons", BuiltInCategory.OST_StructuralTendons },
            { "Telephone Devices", BuiltInCategory.OST_TelephoneDevices },
            { "Temporary Structures", BuiltInCategory.OST_TemporaryStructure },
            { "Vertical Circulation", BuiltInCategory.OST_VerticalCirculation },
            { "Vibration Management", BuiltInCategory.OST_VibrationManagement },
            { "Windows", BuiltInCategory.OST_Windows },
        };

        /// <summary>
        /// Filled once in the constructor from RevitAPIWrapper and used in Create to decide whether
        /// a property name refers to a built-in parameter instead of a new one.
        /// </summary>
        private readonly Dictionary<string, BuiltInParameter> _propertyNameToBuiltInParameterMap;

        public ComponentDescriptionCreator(IRevitObjectFactory revitObjectFactory)
        {
            _revitObjectFactory = revitObjectFactory;
            _propertyNameToBuiltInParameterMap = RevitAPIWrapper.GetPropertyNameToBuiltInParameterMap();
        }

        /// <inheritdoc />
        public void Create(BIMComponentDescription bimComponentDescription, FamilyManager familyMgr)
        {
            try
            {
                // Generic Models is the fallback when the description names no category or an
                // unknown one.
                BuiltInCategory revitCategory = BuiltInCategory.OST_GenericModel;
                if (!string.IsNullOrWhiteSpace(bimComponentDescription.RevitCategory))
                {
                    // On a miss TryGetValue overwrites the out variable with the enum's default
                    // value, so the fallback must be assigned again below.
                    if (!_categoryNameToBuiltInCategory.TryGetValue(bimComponentDescription.RevitCategory, out revitCategory))
                    {
                        revitCategory = BuiltInCategory.OST_GenericModel;
                    }
                }
                // Classification wins whenever it is non-null, even if it is empty; OmniClass is
                // used only when Classification is null.
                string taxonomyCode = bimComponentDescription.Classification ?? bimComponentDescription.OmniClass;
                _revitObjectFactory.SetFamilyCategory(revitCategory, taxonomyCode);
            }
            catch (TransactionFailException)
            {
                // TransactionFailuresAsExceptions occasionally throws this error and
                // stops the family creation in its tracks.
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException)
            {
                // OmniClass couldn't be interpreted.
            }

            // Add a parameter for each model property.
            ModelPropertyCollection modelProperties = bimComponentDescription.ModelProperties;
            // Properties are handled in collection order; a later property with the same name
            // finds the parameter an earlier one created and skips it, because that parameter is
            // not built-in.
            foreach (var modelProperty in modelProperties)
            {
                // The try sits inside the loop so an exception from lookup, creation or setting is
                // logged and only that property is lost.
                try
                {
                    // The group only matters when a new parameter is created; reused parameters
                    // keep their existing group.
                    ForgeTypeId revitParameterGroup = BIMCategoryToRevitCategory(modelProperty.ModelProperty.GroupName);
                    string parameterName = modelProperty.ModelProperty.Name;
                    // The built-in lookup uses the outer item's Name, while the parameter name for
                    // the lookup by name and for creation comes from the inner ModelProperty.
                    bool foundBuiltInParameter = _propertyNameToBuiltInParameterMap.TryGetValue(modelProperty.Name, out BuiltInParameter builtInParameter);
                    FamilyParameter familyParameter = null;
                    if (foundBuiltInParameter)
                    {
                        // A property that maps to a built-in parameter always has its value
                        // written, overriding whatever the family holds.
                        familyParameter = familyMgr.get_Parameter(builtInParameter);
                    }
                    if (familyParameter == null)
                    {
                        // get_Parameter returns null when no family parameter has this name, which
                        // leads to a new parameter being created below.
                        familyParameter = familyMgr.get_Parameter(parameterName);
                        // An existing non-built-in parameter with the same name is left untouched
                        // and no transaction is opened for it.
                        if (familyParameter != null)
                        {
                            // Can't override family parameter with a new value
                            continue;
                        }
                    }

                    // Parameter creation and value setting modify the family document, so they are
                    // wrapped in a transaction named for the operation.
                    using (RevitTransaction t = new RevitTransaction(_revitObjectFactory.Document, "Create model properties parameter"))
                    {
                        // Create or update the parameter
                        switch (modelProperty.ModelProperty)
                        {
                            // Revit stores Yes/No parameters as integers, so true becomes 1 and
                            // false becomes 0.
                            case ModelPropertyBool modelPropertyBool:
                                Logger.Log($"Setting YesNo {parameterName} to {(modelPropertyBool.Value ? 1 : 0)}");
                                if (familyParameter == null)
                                {
                                    familyParameter = _revitObjectFactory.NewFamilyParameter(parameterName, revitParameterGroup, SpecTypeId.Boolean.YesNo);
                                }
                                familyMgr.Set(familyParameter, modelPropertyBool.Value ? 1 : 0);
                                break;
                            case ModelPropertyString modelPropertyString:
                                Logger.Log($"Setting Text {parameterName} to {modelPropertyString.Value}");
                                if (familyParameter == null)
                                {
                                    familyParameter = _revitObjectFactory.NewFamilyParameter(parameterName, revitParameterGroup, SpecTypeId.String.Text);
                                }
                                familyMgr.Set(familyParameter, modelPropertyString.Value);
                                break;
                            case ModelPropertyInt modelPropertyInt:
                                Logger.Log($"Setting Integer {parameterName} to {modelPropertyInt.Value}");
                                if (familyParameter == null)
                                {
                                    familyParameter = _revitObjectFactory.NewFamilyParameter(parameterName, revitParameterGroup, SpecTypeId.Int.Integer);
                                }
                                // A reused built-in parameter may store something other than a
                                // number; in that case the value is skipped, but the transaction
                                // still commits.
                                if (familyParameter.StorageType == StorageType.Integer || familyParameter.StorageType == StorageType.Double)
                                {
                                    familyMgr.Set(familyParameter, modelPropertyInt.Value);
                                }
                                break;
                            case ModelPropertyDecimal modelPropertyDecimal:
                                Logger.Log($"Setting Currency {parameterName} to {modelPropertyDecimal}");
                                if (familyParameter == null)
                                {
                                    // A currency parameter is created and then set from the
                                    // property's text form with SetValueString, which parses it as
                                    // a formatted value instead of taking a raw number.
                                    familyParameter = _revitObjectFactory.NewFamilyParameter(parameterName, revitParameterGroup, SpecTypeId.Currency);
                                }
                                familyMgr.SetValueString(familyParameter, modelPropertyDecimal.ToString());
                                break;
                            case ModelPropertyDateTime modelPropertyDateTime:
                                Logger.Log($"Setting DateTime(Text) {parameterName} to {modelPropertyDateTime.Value:d}");
                                if (familyParameter == null)
                                {
                                    // Dates are stored as text, not as a numeric spec, so the
                                    // value becomes a string.
                                    familyParameter = _revitObjectFactory.NewFamilyParameter(parameterName, revitParameterGroup, SpecTypeId.String.Text);
                                }
                                // The "d" format gives the short date pattern of the current
                                // culture, so the same date can produce different text on
                                // different machines.
                                familyMgr.Set(familyParameter, modelPropertyDateTime.Value.ToString("d"));
                                break;
                            case ModelPropertyDouble modelPropertyDouble:
                                Logger.Log($"Setting Number {parameterName} to {modelPropertyDouble.Value}");
                                if (familyParameter == null)
                                {
                                    familyParameter = _revitObjectFactory.NewFamilyParameter(parameterName, revitParameterGroup, SpecTypeId.Number);
                                }
                                familyMgr.Set(familyParameter, modelPropertyDouble.Value);
                                break;
                            case ModelPropertyParameter modelPropertyParameter:
                                Logger.Log($"Setting Parameter {parameterName} to {modelPropertyParameter.Value.Expression}");
                                Parameter parameter = modelPropertyParameter.Value;
                                if (familyParameter == null)
                                {
                                    // The spec type is derived from the parameter's units, so a
                                    // length-based parameter receives a unit-aware spec instead of
                                    // plain Number.
                                    ForgeTypeId revitParameterType = FamilyParameterCreator.GetRevitParameterType(parameter.Units);
                                    familyParameter = _revitObjectFactory.NewFamilyParameter(parameterName, revitParameterGroup, revitParameterType);
                                }
                                // Text parameters take the expression as literal text; all other
                                // storage types get it through SetValueString, which interprets
                                // the expression as a formatted value in the parameter's units.
                                if (familyParameter.StorageType == StorageType.String)
                                {
                                    familyMgr.Set(familyParameter, parameter.Expression);
                                }
                                else
                                {
                                    familyMgr.SetValueString(familyParameter, parameter.Expression);
                                }
                                break;
                        }
                        // Commit runs even when no case matched, so an unrecognised property type
                        // leaves an empty committed transaction and no parameter.
                        t.Commit();
                    }
                }
                catch (Exception e)
                {
                    // Only this property is lost; logging keeps the loop going so the remaining
                    // properties are still processed.
                    Logger.Log(e);
                }
            }
        }

        /// <summary>
        /// Maps a BIM property group name to a Revit parameter group; for example "dimensions"
        /// becomes Geometry, and "construction_type" and "identity_data" both become Identity Data.
        /// Any name not listed, null included, falls to the discard arm and lands in the model
        /// properties group.
        /// </summary>
        private static ForgeTypeId BIMCategoryToRevitCategory(string bimCategory)
        {
            return bimCategory switch {
            "construction_type" => GroupTypeId.IdentityData,
            "dimensions" => GroupTypeId.Geometry,
            "electrical" => GroupTypeId.Electrical,
            "electrical_loads" => GroupTypeId.ElectricalLoads,
            "identity_data" => GroupTypeId.IdentityData,
            "mechanical" => GroupTypeId.Mechanical,
            "mechanical_airflow" => GroupTypeId.MechanicalAirflow,
            "materials_and_finishes" => GroupTypeId.Materials,
            "plumbing" => GroupTypeId.Plumbing,
            _ => GroupTypeId.AdskModelProperties
        };
    }
    }
}
