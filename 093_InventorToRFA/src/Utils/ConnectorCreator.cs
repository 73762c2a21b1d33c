/*
 * Turns a BIMConnector description into a configured Revit ConnectorElement. Create first asks the
 * location creator for a placed connector element, then picks one of five private builders based
 * on the connector's definition type. Each builder reads the matching definition subtype and,
 * where the shape calls for it, ties the element's size parameters to family parameters found
 * through the element manager. It then registers the element under the BIM connector's id. The
 * duct, pipe and electrical builders also write further built-in parameters inside a
 * RevitTransaction. Revit and transaction failures are logged and rethrown as
 * ConnectorCreatorException, while static helpers translate BIM enums to Revit enums and
 * SetConnectorOrientation may give sized connectors a quarter turn.
 */
using Autodesk.Revit.DB.Structure;
using System;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;

namespace InventorToRFA.Utils
{
    /// <summary>
    /// Keeps no state besides the four collaborators passed to the constructor, so one instance can
    /// build many connectors in turn.
    /// </summary>
    class ConnectorCreator : IConnectorCreator
    {
      
        /// <summary>
        /// Produces the placed ConnectorElement that every builder then configures; its Create is
        /// the first step of this class's Create.
        /// </summary>
        private readonly IConnectorLocationCreator _connectorLocationCreator;
        /// <summary>
        /// Supplies the Document used by each RevitTransaction, the XYZ and bound Line objects and
        /// the element rotation used by SetConnectorOrientation, and new electrical load
        /// classifications.
        /// </summary>
        private readonly IRevitObjectFactory _revitObjectFactory;
        /// <summary>
        /// Looks up family parameters by the ids carried in connector definitions, and records each
        /// configured connector under its BIM id.
        /// </summary>
        private readonly IRevitElementManager _revitElementManager;
        /// <summary>
        /// Binds a connector's built-in size parameter (height, width or diameter) to a family
        /// parameter found by the element manager.
        /// </summary>
        private readonly IRevitParameterUtil _revitParameterUtil;

        /// <summary>
        /// All collaborators are passed in and stored as given; the class creates none of them
        /// itself.
        /// </summary>
        public ConnectorCreator(IRevitObjectFactory revitObjectFactory, IRevitElementManager revitElementManager, 
            IConnectorLocationCreator connectorLocationCreator, IRevitParameterUtil revitParameterUtil)
        {
            _revitObjectFactory = revitObjectFactory;
            _revitElementManager = revitElementManager;
            _connectorLocationCreator = connectorLocationCreator;
            _revitParameterUtil = revitParameterUtil;

        }

        public ConnectorElement Create(BIMConnector bimConnector)
        {
            // A null argument is rejected before anything is created, so no location element is
            // made for it.
            if (bimConnector == null)
                throw new ArgumentNullException(nameof(bimConnector));

            // The placed element is made before the type switch. Each builder receives it,
            // configures it in place and returns that same instance, so Create returns this
            // element or throws.
            var revitConnector = _connectorLocationCreator.Create(bimConnector);

            // Dispatch uses DefinitionType, while each builder casts Definition on its own; the
            // two are expected to agree, for example DuctConnector with a
            // BIMDuctConnectorDefinition.
            switch (bimConnector.DefinitionType)
            {
                case BIMConnector.BIMConnectorDefinitionType.CableTrayConnector:
                    return CreateCableTrayConnector(bimConnector, revitConnector);
                case BIMConnector.BIMConnectorDefinitionType.ConduitConnector:
                    return CreateConduitConnector(bimConnector, revitConnector);
                case BIMConnector.BIMConnectorDefinitionType.ElectricalConnector:
                    return CreateElectricalConnector(bimConnector, revitConnector);
                case BIMConnector.BIMConnectorDefinitionType.DuctConnector:
                    return CreateDuctConnector(bimConnector, revitConnector);
                case BIMConnector.BIMConnectorDefinitionType.PipeConnector:
                    return CreatePipeConnector(bimConnector, revitConnector);
                default:
                    // Any DefinitionType outside the five handled values ends here, after the
                    // location element has already been created by the call above.
                    throw new ConnectorCreatorException("Unknown connector type", ErrorDefinitions.ErrorCode.ErrorCreateConnector);
            }

        }

        /// <summary>
        /// Only a rectangular definition gets its height and width bound and its orientation
        /// checked. Any other shape, or a Definition that is not a BIMCableTrayConnectorDefinition,
        /// leaves the element as placed. Either way the element is registered, and no transaction
        /// is opened here.
        /// </summary>
        private ConnectorElement CreateCableTrayConnector(BIMConnector bimConnector, ConnectorElement revitCableTrayConnector)
        {
            try
            {
                var bimCableTrayConnector = bimConnector.Definition as BIMConnector.BIMCableTrayConnectorDefinition;

                // The null-conditional makes a missing or mistyped definition compare unequal to
                // RectangularShape, so the block is skipped instead of throwing.
                if (BIMConnector.BIMConnectorShape.RectangularShape == bimCableTrayConnector?.ConnectorShape)
                {

                    var heightParameter = _revitElementManager.FindFamilyParameter(bimCableTrayConnector.HeightParameterId);
                    _revitParameterUtil.AssociateElementParameterToFamilyParameter(revitCableTrayConnector, BuiltInParameter.CONNECTOR_HEIGHT, heightParameter);

                    var widthParameter = _revitElementManager.FindFamilyParameter(bimCableTrayConnector.WidthParameterId);
                    _revitParameterUtil.AssociateElementParameterToFamilyParameter(revitCableTrayConnector, BuiltInParameter.CONNECTOR_WIDTH, widthParameter);

                  
                    // The width direction decides whether the connector needs a quarter turn; see
                    // SetConnectorOrientation.
                    SetConnectorOrientation(_revitObjectFactory, revitCableTrayConnector, bimCableTrayConnector.WidthDirection);
                }
                // Registration runs for every connector that gets this far, sized or not,
                // recording the element under bimConnector.Id.
                _revitElementManager.RegisterConnectorElement(bimConnector.Id, revitCableTrayConnector);
                return revitCableTrayConnector;
            }
            catch (TransactionFailException e)
            {
                // Both catch clauses log the original exception, then rethrow it wrapped with the
                // same message and ErrorCreateConnector code, keeping it as the inner exception.
                Logger.Log(e);
                throw new ConnectorCreatorException("Failed to create CableTrayConnector.", e, ErrorDefinitions.ErrorCode.ErrorCreateConnector);
            }
            catch (global::Autodesk.Revit.Exceptions.ApplicationException e)
            {
                Logger.Log(e);
                throw new ConnectorCreatorException("Failed to create CableTrayConnector.", e, ErrorDefinitions.ErrorCode.ErrorCreateConnector);
            }

        }

        /// <summary>
        /// A circular definition has its diameter bound to the family parameter named by
        /// DiameterParameterId. Other shapes and mistyped definitions skip that step but are still
        /// registered; no further parameters are written.
        /// </summary>
        private ConnectorElement CreateConduitConnector(BIMConnector bimConnector, ConnectorElement revitConduitConnector)
        {
            try
            {
                var bimConduitConnector = bimConnector.Definition as BIMConnector.BIMConduitConnectorDefinition;

                if (BIMConnector.BIMConnectorShape.CircularShape == bimConduitConnector?.ConnectorShape)
                {
                    var diameterParameter = _revitElementManager.FindFamilyParameter(bimConduitConnector.DiameterParameterId);

                    _revitParameterUtil.AssociateElementParameterToFamilyParameter(revitConduitConnector, BuiltInParameter.CONNECTOR_DIAMETER, diameterParameter);
                }
                _revitElementManager.RegisterConnectorElement(bimConnector.Id, revitConduitConnector);
                return revitConduitConnector;
            }
            catch (TransactionFailException e)
            {
                Logger.Log(e);
                throw new ConnectorCreatorException("Failed to create ConduitConnector.", e, ErrorDefinitions.ErrorCode.ErrorCreateConnector);
            }
            catch (global::Autodesk.Revit.Exceptions.ApplicationException e)
            {
                Logger.Log(e);
                throw new ConnectorCreatorException("Failed to create ConduitConnector.", e, ErrorDefinitions.ErrorCode.ErrorCreateConnector);
            }
        }

        /// <summary>
        /// Binds size parameters according to shape and registers the element. Then, in one
        /// transaction, it writes flow direction, flow configuration and its value, loss method and
        /// its value, and description.
        /// </summary>
        private ConnectorElement CreateDuctConnector(BIMConnector bimConnector, ConnectorElement revitDuctConnector)
        {
            try
            {
                var bimDuctConnector = bimConnector.Definition as BIMConnector.BIMDuctConnectorDefinition;

                // A Definition that is not a BIMDuctConnectorDefinition returns the placed element
                // at once, unregistered and with no parameters set.
                if (bimDuctConnector == null) return revitDuctConnector;
                // Shapes other than the three handled here fall through the switch with no size
                // binding, but the element is still registered and its flow parameters written.
                switch (bimDuctConnector.ConnectorShape)
                {
                    case BIMConnector.BIMConnectorShape.CircularShape:
                        {
                            var diameterParameter = _revitElementManager.FindFamilyParameter(bimDuctConnector.DiameterParameterId);
                            _revitParameterUtil.AssociateElementParameterToFamilyParameter(revitDuctConnector, BuiltInParameter.CONNECTOR_DIAMETER, diameterParameter);
                        }
                        break;
                    case BIMConnector.BIMConnectorShape.RectangularShape:
                    // Oval is sized like rectangular, with separate height and width, and both get
                    // the orientation check.
                    case BIMConnector.BIMConnectorShape.OvalShape:
                        {
                            var heightParameter = _revitElementManager.FindFamilyParameter(bimDuctConnector.HeightParameterId);
                            _revitParameterUtil.AssociateElementParameterToFamilyParameter(revitDuctConnector, BuiltInParameter.CONNECTOR_HEIGHT, heightParameter);
                            var widthParameter = _revitElementManager.FindFamilyParameter(bimDuctConnector.WidthParameterId);
                            _revitParameterUtil.AssociateElementParameterToFamilyParameter(revitDuctConnector, BuiltInParameter.CONNECTOR_WIDTH, widthParameter);

                            SetConnectorOrientation(_revitObjectFactory, revitDuctConnector, bimDuctConnector.WidthDirection);

                        }
                        break;
                }

                // Registration happens before the transaction starts, so the element stays
                // registered even if a parameter write below throws.
                _revitElementManager.RegisterConnectorElement(bimConnector.Id, revitDuctConnector);

                // All parameter writes share one transaction, and Commit runs only after the last
                // write; an exception on any write skips Commit on its way out of the using block.
                using (var t = new RevitTransaction(_revitObjectFactory.Document, "Set connector properties"))
                {
                    // FlowDirection (System name)
                    var p = revitDuctConnector.get_Parameter(BuiltInParameter.RBS_DUCT_FLOW_DIRECTION_PARAM);
                    var v = GetRevitFlowDirection(bimDuctConnector.FlowDirection);
                    Logger.Log($"Setting {p.Definition.Name} to {v}");
                    // The mapped Revit enum is cast to int because these enum-valued parameters
                    // are set through the integer overload of Set.
                    p.Set((int)v);
                    // DuctFlowConfigurationType
                    p = revitDuctConnector.get_Parameter(BuiltInParameter.RBS_DUCT_FLOW_CONFIGURATION_PARAM);
                    // The configuration is written before its value parameter; the switch below
                    // then writes at most one value matching it.
                    var v1 = GetRevitDuctFlowConfiguration(bimDuctConnector.FlowConfiguration);
                    Logger.Log($"Setting {p.Definition.Name} to {v1}");
                    p.Set((int)v1);
                    // flow
                    switch (bimDuctConnector.FlowConfiguration)
                    {
                        // Preset takes the flow as an expression string parsed by SetValueString.
                        // SystemDuctFlowConfig takes the numeric FlowFactor instead, and
                        // CalculatedDuctFlowConfig writes no flow value at all.
                        case BIMConnector.BIMDuctFlowConfiguration.PresetDuctFlowConfig:
                            p = revitDuctConnector.get_Parameter(BuiltInParameter.RBS_DUCT_FLOW_PARAM);
                            Logger.Log($"Setting {p.Definition.Name} to {bimDuctConnector.FlowValueExpression}");
                            p.SetValueString(bimDuctConnector.FlowValueExpression);
                            break;
                        case BIMConnector.BIMDuctFlowConfiguration.SystemDuctFlowConfig:
                            p = revitDuctConnector.get_Parameter(BuiltInParameter.RBS_DUCT_SYSTEM_FLOW_FACTOR);
                            Logger.Log($"Setting {p.Definition.Name} to {bimDuctConnector.FlowFactor}");
                            p.Set(bimDuctConnector.FlowFactor);
                            break;
                    }

                    // DuctLossMethodType
                    p = revitDuctConnector.get_Parameter(BuiltInParameter.RBS_DUCT_FITTING_LOSS_METHOD_PARAM);
                    // Same pattern as flow: the method is written first. Then the switch writes a
                    // coefficient for KCoefficient or a pressure drop expression for SpecificLoss,
                    // while NoneDuctLossMethod writes nothing further.
                    var v2 = GetRevitDuctLossMethod(bimDuctConnector.LossMethod);
                    Logger.Log($"Setting {p.Definition.Name} to {(int)v2}");
                    p.Set((int)v2);
                    // loss
                    switch (bimDuctConnector.LossMethod)
                    {
                        case BIMConnector.BIMDuctLossMethodType.KCoefficientDuctLossMethod:
                            p = revitDuctConnector.get_Parameter(BuiltInParameter.RBS_DUCT_FITTING_LOSS_COEFF_PARAM);
                            Logger.Log($"Setting {p.Definition.Name} to {bimDuctConnector.LossCoefficient}");
                            p.Set(bimDuctConnector.LossCoefficient);
                            break;
                        case BIMConnector.BIMDuctLossMethodType.SpecificLossDuctLossMethod:
                            p = revitDuctConnector.get_Parameter(BuiltInParameter.RBS_DUCT_FITTING_SPECIFIC_LOSS_PARAMETER);
                            Logger.Log($"Setting {p.Definition.Name} to {bimDuctConnector.PressureDropExpression}");
                            p.SetValueString(bimDuctConnector.PressureDropExpression);
                            break;
                    }
                    // Description
                    p = revitDuctConnector.get_Parameter(BuiltInParameter.ALL_MODEL_DESCRIPTION);
                    Logger.Log($"Setting {p.Definition.Name} to {bimDuctConnector.Description}");
                    // Description is written last, for every duct connector that has a duct
                    // definition.
                    p.Set(bimDuctConnector.Description);
                    t.Commit();
                }
                return revitDuctConnector;
            }
            catch (global::Autodesk.Revit.Exceptions.ApplicationException e)
            {
                // Revit ApplicationException from any step, including a transaction write, is
                // logged and wrapped with the duct-specific message.
                Logger.Log(e);
                throw new ConnectorCreatorException("Failed to create DuctConnector.", e, ErrorDefinitions.ErrorCode.ErrorCreateConnector);
            }
        }

        /// <summary>
        /// Registers the element, then in one transaction writes the description for every
        /// electrical connector. Only balanced or unbalanced power systems also get load
        /// classification, motor flag, power factor and its state, voltage, pole count and apparent
        /// load. No size binding or orientation applies here.
        /// </summary>
        private ConnectorElement CreateElectricalConnector(BIMConnector bimConnector, ConnectorElement revitElectricalConnector)
        {
            try
            {
                var bimElectricalConnector = bimConnector.Definition as BIMConnector.BIMElectricalConnectorDefinition;
                // Registered before any parameter write, as in the duct and pipe builders.
                _revitElementManager.RegisterConnectorElement(bimConnector.Id, revitElectricalConnector);
                using (var t = new RevitTransaction(_revitObjectFactory.Document, "Set connector properties"))
                {
                    // Description
                    var p = revitElectricalConnector.get_Parameter(BuiltInParameter.ALL_MODEL_DESCRIPTION);
                    Logger.Log($"Setting {p.Definition.Name} to {bimElectricalConnector.Description}");
                    p.Set(bimElectricalConnector.Description);

                    // Specific to power connectors
                    var isElectricalPowerSystemType = bimElectricalConnector.SystemType == BIMConnector.BIMElectricalSystemType.PowerBalancedElectricalSystem;
                    // At most one of the two flags can be true. When both are false the system is
                    // not a power system, for example data or fire alarm, and only the description
                    // is written.
                    var isElectricalPowerUnbalancedSystemType = bimElectricalConnector.SystemType == BIMConnector.BIMElectricalSystemType.PowerUnbalancedElectricalSystem;
                    if (isElectricalPowerSystemType || isElectricalPowerUnbalancedSystemType)
                    {
                        // LoadClassification
                        if (!string.IsNullOrEmpty(bimElectricalConnector.LoadClassification))
                        {
                            // Only a non-empty classification name creates a load classification
                            // through the factory, and the parameter stores that object's element
                            // id, not the name. A null or empty name leaves the parameter
                            // untouched.
                            var lc = _revitObjectFactory.NewElectricalLoadClassification(bimElectricalConnector.LoadClassification);
                            p = revitElectricalConnector.get_Parameter(BuiltInParameter.RBS_ELEC_LOAD_CLASSIFICATION_PARAM);
                            Logger.Log($"Setting {p.Definition.Name} to {lc.Id}");
                            p.Set(lc.Id);
                        }

                        //MotorLoad
                        var pLoadMotorLoad = revitElectricalConnector.get_Parameter(BuiltInParameter.RBS_ELEC_LOAD_MOTORLOAD);
                        Logger.Log($"Setting {pLoadMotorLoad.Definition.Name} to {(bimElectricalConnector.HasMotor ? 1 : 0)}");
                        // HasMotor is stored as an integer flag: true becomes 1, false becomes 0.
                        pLoadMotorLoad.Set(bimElectricalConnector.HasMotor ? 1 : 0);

                        //PowerFactor
                        p = revitElectricalConnector.get_Parameter(BuiltInParameter.RBS_ELEC_POWER_FACTOR);
                        Logger.Log($"Setting {p.Definition.Name} to {bimElectricalConnector.PowerFactor}");
                        p.Set(bimElectricalConnector.PowerFactor);

                        //PowerFactorState
                        p = revitElectricalConnector.get_Parameter(BuiltInParameter.RBS_ELEC_POWER_FACTOR_STATE);
                        Logger.Log($"Setting {p.Definition.Name} to {bimElectricalConnector.PowerFactorState}");
                        // The state is mapped to PowerFactorStateType, where any value other than
                        // Leading falls back to Lagging, and the result is then cast to int.
                        p.Set((int)GetRevitElectricalPowerFactorStateType(bimElectricalConnector.PowerFactorState));

                        //VoltageValue
                        p = revitElectricalConnector.get_Parameter(BuiltInParameter.RBS_ELEC_VOLTAGE);
                        Logger.Log($"Setting {p.Definition.Name} to {bimElectricalConnector.VoltageExpression}");
                        // Voltage arrives as an expression string and is parsed with
                        // SetValueString, unlike PowerFactor and NumberOfPoles, which are set as
                        // raw values.
                        p.SetValueString(bimElectricalConnector.VoltageExpression);

                        //NumberOfPoles
                        p = revitElectricalConnector.get_Parameter(BuiltInParameter.RBS_ELEC_NUMBER_OF_POLES);
                        Logger.Log($"Setting {p.Definition.Name} to {bimElectricalConnector.NumberOfPoles}");
                        p.Set(bimElectricalConnector.NumberOfPoles);

                        //ApparentLoad
                        if (isElectricalPowerSystemType)
                        {
                            // A balanced system gets a single total apparent load and no per-phase
                            // values.
                            p = revitElectricalConnector.get_Parameter(BuiltInParameter.RBS_ELEC_APPARENT_LOAD);
                            Logger.Log($"Setting {p.Definition.Name} to {bimElectricalConnector.ApparentLoadExpression}");
                            p.SetValueString(bimElectricalConnector.ApparentLoadExpression);
                        }
                        //ApparentLoadPhase
                        if (isElectricalPowerUnbalancedSystemType)
                        {
                            // An unbalanced system gets one apparent load per phase, gated by pole
                            // count. One pole writes phase 1 only, two poles write phases 1 and 2,
                            // and three or more write all three. Phase 1 is written even when
                            // NumberOfPoles is 0.
                            p = revitElectricalConnector.get_Parameter(BuiltInParameter.RBS_ELEC_APPARENT_LOAD_PHASE_1);
                            Logger.Log($"Setting {p.Definition.Name} to {bimElectricalConnector.ApparentLoadPhase1Expression}");
                            p.SetValueString(bimElectricalConnector.ApparentLoadPhase1Expression);
                            if (bimElectricalConnector.NumberOfPoles >= 2)
                            {
                                p = revitElectricalConnector.get_Parameter(BuiltInParameter.RBS_ELEC_APPARENT_LOAD_PHASE_2);
                                Logger.Log($"Setting {p.Definition.Name} to {bimElectricalConnector.ApparentLoadPhase2Expression}");
                                p.SetValueString(bimElectricalConnector.ApparentLoadPhase2Expression);
                            }
                            if (bimElectricalConnector.NumberOfPoles >= 3)
                            {
                                p = revitElectricalConnector.get_Parameter(BuiltInParameter.RBS_ELEC_APPARENT_LOAD_PHASE_3);
                                Logger.Log($"Setting {p.Definition.Name} to {bimElectricalConnector.ApparentLoadPhase3Expression}");
                                p.SetValueString(bimElectricalConnector.ApparentLoadPhase3Expression);
                            }
                        }
                    }
                    // Commit and the return both sit inside the using block, so a returned element
                    // has had its writes committed; an exception before this point skips Commit.
                    t.Commit();
                    return revitElectricalConnector;
                }
            }
            catch (TransactionFailException e)
            {
                Logger.Log(e);
                throw new ConnectorCreatorException("Failed to create ElectricalConnector.", e, ErrorDefinitions.ErrorCode.ErrorCreateConnector);
            }
            catch (global::Autodesk.Revit.Exceptions.ApplicationException e)
            {
                Logger.Log(e);
                throw new ConnectorCreatorException("Failed to create ElectricalConnector.", e, ErrorDefinitions.ErrorCode.ErrorCreateConnector);
            }
        }

        /// <summary>
        /// Binds the diameter for circular definitions and registers the element. Then, in one
        /// transaction, it writes flow configuration and its value, flow direction, loss method and
        /// its value, slope adjustment and description.
        /// </summary>
        private ConnectorElement CreatePipeConnector(BIMConnector bimConnector, ConnectorElement revitPipeConnector)
        {
            try
            {
                var bimPipeConnector = bimConnector.Definition as BIMConnector.BIMPipeConnectorDefinition;

                // Only circular pipes get a diameter binding; other shapes get no size binding but
                // still receive all flow and loss parameters.
                if (BIMConnector.BIMConnectorShape.CircularShape == bimPipeConnector.ConnectorShape)
                {
                    var diameterParameter = _revitElementManager.FindFamilyParameter(bimPipeConnector.DiameterParameterId); ;
                    _revitParameterUtil.AssociateElementParameterToFamilyParameter(revitPipeConnector, BuiltInParameter.CONNECTOR_DIAMETER, diameterParameter);
                }
                _revitElementManager.RegisterConnectorElement(bimConnector.Id, revitPipeConnector);

                using (var t = new RevitTransaction(_revitObjectFactory.Document, "Set connector properties"))
                {
                    // PipeFlowConfigurationType
                    var p = revitPipeConnector.
                        get_Parameter(BuiltInParameter.RBS_PIPE_FLOW_CONFIGURATION_PARAM);
                    // The configuration is written before the flow value that goes with it.
                    var v = GetRevitPipeFlowConfiguration(bimPipeConnector.FlowConfiguration);
                    Logger.Log($"Setting {p.Definition.Name} to {v}");
                    p.Set((int)v);
                    // flow
                    switch (bimPipeConnector.FlowConfiguration)
                    {
                        // Preset takes a parsed expression. System and fixture-unit configurations
                        // both take the numeric FlowFactor, each written to its own parameter, and
                        // the calculated configuration writes no value.
                        case BIMConnector.BIMPipeFlowConfiguration.PresetPipeFlowConfig:
                            p = revitPipeConnector.get_Parameter(BuiltInParameter.RBS_PIPE_FLOW_PARAM);
                            Logger.Log($"Setting {p.Definition.Name} to {bimPipeConnector.FlowValueExpression}");
                            p.SetValueString(bimPipeConnector.FlowValueExpression);
                            break;
                        case BIMConnector.BIMPipeFlowConfiguration.SystemPipeFlowConfig:
                            p = revitPipeConnector.get_Parameter(BuiltInParameter.RBS_PIPE_SYSTEM_FLOW_FACTOR);
                            Logger.Log($"Setting {p.Definition.Name} to {bimPipeConnector.FlowFactor}");
                            p.Set(bimPipeConnector.FlowFactor);
                            break;
                        case BIMConnector.BIMPipeFlowConfiguration.FixtureUnitsPipeFlowConfig:
                            p = revitPipeConnector.get_Parameter(BuiltInParameter.RBS_PIPE_FIXTURE_UNITS_PARAM);
                            Logger.Log($"Setting {p.Definition.Name} to {bimPipeConnector.FlowFactor}");
                            p.Set(bimPipeConnector.FlowFactor);
                            break;
                    }
                    // FlowDirection (System name)
                    p = revitPipeConnector.get_Parameter(BuiltInParameter.RBS_PIPE_FLOW_DIRECTION_PARAM);
                    var v1 = GetRevitFlowDirection(bimPipeConnector.FlowDirection);
                    Logger.Log($"Setting {p.Definition.Name} to {bimPipeConnector.FlowDirection}");
                    p.Set((int)v1);
                    // PipeLossMethodType
                    p = revitPipeConnector.get_Parameter(BuiltInParameter.RBS_PIPE_FITTING_LOSS_METHOD_PARAM);
                    // The loss method is written as an integer code from
                    // GetRevitPipeLossMethodOption, not as a PipeLossMethodType value cast to int.
                    var v2 = GetRevitPipeLossMethodOption(bimPipeConnector.LossMethod);
                    Logger.Log($"Setting {p.Definition.Name} to {v2}");
                    p.Set(v2);
                    // loss
                    switch (bimPipeConnector.LossMethod)
                    {
                        // As with ducts, only KCoefficient and SpecificLoss write a follow-up
                        // value; NonePipeLossMethod leaves both parameters untouched.
                        case BIMConnector.BIMPipeLossMethodType.KCoefficientPipeLossMethod:
                            p = revitPipeConnector.get_Parameter(BuiltInParameter.RBS_PIPE_FITTING_LOSS_COEFF_PARAM);
                            Logger.Log($"Setting {p.Definition.Name} to {bimPipeConnector.LossCoefficient}");
                            p.Set(bimPipeConnector.LossCoefficient);
                            break;
                        case BIMConnector.BIMPipeLossMethodType.SpecificLossPipeLossMethod:
                            p = revitPipeConnector.get_Parameter(BuiltInParameter.RBS_PIPE_FITTING_SPECIFIC_LOSS_PARAMETER);
                            Logger.Log($"Setting {p.Definition.Name} to {bimPipeConnector.PressureDropExpression}");
                            p.SetValueString(bimPipeConnector.PressureDropExpression);
                            break;
                    }
                    // GetAllowSlopeAdjustments
                    p = revitPipeConnector.get_Parameter(BuiltInParameter.RBS_PIPE_ALLOW_SLOPE_ADJUSTMENT);
                    // Stored as an integer flag: only true becomes 1, and anything else becomes 0.
                    var v3 = bimPipeConnector.AllowSlopeAdjustment == true ? 1 : 0;
                    Logger.Log($"Setting {p.Definition.Name} to {v3}");
                    p.Set(v3);
                    // Description
                    p = revitPipeConnector.get_Parameter(BuiltInParameter.ALL_MODEL_DESCRIPTION);
                    Logger.Log($"Setting {p.Definition.Name} to {bimPipeConnector.Description}");
                    p.Set(bimPipeConnector.Description);
                    t.Commit();
                    return revitPipeConnector;
                }
            }
            catch (TransactionFailException e)
            {
                Logger.Log(e);
                throw new ConnectorCreatorException("Failed to create PipeConnector.", e, ErrorDefinitions.ErrorCode.ErrorCreateConnector);
            }
            catch (global::Autodesk.Revit.Exceptions.ApplicationException e)
            {
                Logger.Log(e);
                throw new ConnectorCreatorException("Failed to create PipeConnector.", e, ErrorDefinitions.ErrorCode.ErrorCreateConnector);
            }
        }

        /// <summary>
        /// Maps the BIM shape to Revit's profile type; any value outside the three listed falls
        /// back to Rectangular.
        /// </summary>
        public static ConnectorProfileType GetRevitConnectorProfileShape(BIMConnector.BIMConnectorShape bimConnectorShape)
        {
            switch (bimConnectorShape)
            {
                case BIMConnector.BIMConnectorShape.CircularShape:
                    return ConnectorProfileType.Round;
                case BIMConnector.BIMConnectorShape.OvalShape:
                    return ConnectorProfileType.Oval;
                case BIMConnector.BIMConnectorShape.RectangularShape:
                    return ConnectorProfileType.Rectangular;
            }
            return ConnectorProfileType.Rectangular;
        }

        /// <summary>
        /// Maps flow direction for both the duct and pipe builders, which cast the result to int;
        /// unknown values default to Bidirectional.
        /// </summary>
        public static FlowDirectionType GetRevitFlowDirection(BIMConnector.BIMFlowDirection bimFlowDirection)
        {
            switch (bimFlowDirection)
            {
                case BIMConnector.BIMFlowDirection.BiDirectionFlowDirection:
                    return FlowDirectionType.Bidirectional;
                case BIMConnector.BIMFlowDirection.InFlowDirection:
                    return FlowDirectionType.In;
                case BIMConnector.BIMFlowDirection.OutFlowDirection:
                    return FlowDirectionType.Out;

            }
            return FlowDirectionType.Bidirectional;
        }

        /// <summary>
        /// Each BIM duct system type maps to its Revit counterpart. Unknown values become
        /// Undefined, the same result as UndefinedDuctSystem.
        /// </summary>
        public static DuctSystemType GetRevitDuctSystemType(BIMConnector.BIMDuctSystemType bimDuctSystemType)
        {
            switch (bimDuctSystemType)
            {
                case BIMConnector.BIMDuctSystemType.ExhaustDuctSystem:
                    return DuctSystemType.ExhaustAir;
                case BIMConnector.BIMDuctSystemType.OtherDuctSystem:
                    return DuctSystemType.Other;
                case BIMConnector.BIMDuctSystemType.ReturnDuctSystem:
                    return DuctSystemType.ReturnAir;
                case BIMConnector.BIMDuctSystemType.SupplyDuctSystem:
                    return DuctSystemType.SupplyAir;
                case BIMConnector.BIMDuctSystemType.UndefinedDuctSystem:
                    return DuctSystemType.Undefined;
            }
            return DuctSystemType.Undefined;
        }

        /// <summary>
        /// Calculated, Preset and System map one to one, and unknown values default to DuctSystem.
        /// The duct builder's value switch is keyed on the BIM value, though, so for an unknown
        /// value it writes no flow value.
        /// </summary>
        public static DuctFlowConfigurationType GetRevitDuctFlowConfiguration(BIMConnector.BIMDuctFlowConfiguration bimDuctFlowConfig)
        {
            switch (bimDuctFlowConfig)
            {
                case BIMConnector.BIMDuctFlowConfiguration.CalculatedDuctFlowConfig:
                    return DuctFlowConfigurationType.Calculated;
                case BIMConnector.BIMDuctFlowConfiguration.PresetDuctFlowConfig:
                    return DuctFlowConfigurationType.Preset;
                case BIMConnector.BIMDuctFlowConfiguration.SystemDuctFlowConfig:
                    return DuctFlowConfigurationType.DuctSystem;
            }
            return DuctFlowConfigurationType.DuctSystem;
        }

        /// <summary>
        /// KCoefficient maps to KFactor, and None and SpecificLoss map to their counterparts;
        /// unknown values default to None.
        /// </summary>
        public static DuctLossMethodType GetRevitDuctLossMethod(BIMConnector.BIMDuctLossMethodType bimDuctLossMethod)
        {
            switch (bimDuctLossMethod)
            {
                case BIMConnector.BIMDuctLossMethodType.KCoefficientDuctLossMethod:
                    return DuctLossMethodType.KFactor;
                case BIMConnector.BIMDuctLossMethodType.NoneDuctLossMethod:
                    return DuctLossMethodType.None;
                case BIMConnector.BIMDuctLossMethodType.SpecificLossDuctLossMethod:
                    return DuctLossMethodType.SpecificLoss;
            }
            return DuctLossMethodType.None;
        }

        /// <summary>
        /// Nine BIM electrical system types map one to one; anything else becomes
        /// UndefinedSystemType.
        /// </summary>
        public static ElectricalSystemType GetRevitElectricalSystemType(BIMConnector.BIMElectricalSystemType bimElectricalSystemType)
        {
            switch (bimElectricalSystemType)
            {
                case BIMConnector.BIMElectricalSystemType.CommunicationElectricalSystem:
                    return ElectricalSystemType.Communication;
                case BIMConnector.BIMElectricalSystemType.ControlsElectricalSystem:
                    return ElectricalSystemType.Controls;
                case BIMConnector.BIMElectricalSystemType.DataElectricalSystem:
                    return ElectricalSystemType.Data;
                case BIMConnector.BIMElectricalSystemType.FireAlarmElectricalSystem:
                    return ElectricalSystemType.FireAlarm;
                case BIMConnector.BIMElectricalSystemType.NurseCallElectricalSystem:
                    return ElectricalSystemType.NurseCall;
                case BIMConnector.BIMElectricalSystemType.PowerBalancedElectricalSystem:
                    return ElectricalSystemType.PowerBalanced;
                case BIMConnector.BIMElectricalSystemType.PowerUnbalancedElectricalSystem:
                    return ElectricalSystemType.PowerUnbalanced;
                case BIMConnector.BIMElectricalSystemType.SecurityElectricalSystem:
                    return ElectricalSystemType.Security;
                case BIMConnector.BIMElectricalSystemType.TelephoneElectricalSystem:
                    return ElectricalSystemType.Telephone;
            }
            return ElectricalSystemType.UndefinedSystemType;
        }

        /// <summary>
        /// Only Leading maps to Leading; Lagging and any unknown value give Lagging.
        /// </summary>
        public static PowerFactorStateType GetRevitElectricalPowerFactorStateType(BIMConnector.BIMElectricalPowerFactorState bimElectricalPowerFactorState)
        {
            switch (bimElectricalPowerFactorState)
            {
                case BIMConnector.BIMElectricalPowerFactorState.LaggingPowerFactorState:
                    return PowerFactorStateType.Lagging;
                case BIMConnector.BIMElectricalPowerFactorState.LeadingPowerFactorState:
                    return PowerFactorStateType.Leading;
            }
            return PowerFactorStateType.Lagging;
        }

        /// <summary>
        /// Each listed BIM pipe system type maps to its Revit counterpart; unknown values become
        /// Undefined.
        /// </summary>
        public static PipeSystemType GetRevitPipeSystemType(BIMConnector.BIMPipeSystemType bimPipeSystemType)
        {
            switch (bimPipeSystemType)
            {
                case BIMConnector.BIMPipeSystemType.DomesticColdWaterPiperSystem:
                    return PipeSystemType.DomesticColdWater;
                case BIMConnector.BIMPipeSystemType.DomesticHotWaterPiperSystem:
                    return PipeSystemType.DomesticHotWater;
                case BIMConnector.BIMPipeSystemType.FireProtectionDryPiperSystem:
                    return PipeSystemType.FireProtectDry;
                case BIMConnector.BIMPipeSystemType.FireProtectionOtherPiperSystem:
                    return PipeSystemType.FireProtectOther;
                case BIMConnector.BIMPipeSystemType.FireProtectionPreActionPiperSystem:
                    return PipeSystemType.FireProtectPreaction;
                case BIMConnector.BIMPipeSystemType.FireProtectionWetPiperSystem:
                    return PipeSystemType.FireProtectWet;
                case BIMConnector.BIMPipeSystemType.HydronicReturnPiperSystem:
                    return PipeSystemType.HydronicReturn;
                case BIMConnector.BIMPipeSystemType.HydronicSupplyPiperSystem:
                    return PipeSystemType.HydronicSupply;
                case BIMConnector.BIMPipeSystemType.OtherPiperSystem:
                    return PipeSystemType.Other;
                case BIMConnector.BIMPipeSystemType.SanitaryPiperSystem:
                    return PipeSystemType.Sanitary;
                case BIMConnector.BIMPipeSystemType.UndefinedPiperSystem:
                    return PipeSystemType.Undefined;
            }
            return PipeSystemType.Undefined;
        }

        /// <summary>
        /// Calculated maps to NotPreset, which is also the fallback for unknown values;
        /// FixtureUnits maps to its own Revit type.
        /// </summary>
        public static PipeFlowConfigurationType GetRevitPipeFlowConfiguration(BIMConnector.BIMPipeFlowConfiguration bimPipeFlowConfig)
        {
            switch (bimPipeFlowConfig)
            {
                case BIMConnector.BIMPipeFlowConfiguration.CalculatedPipeFlowConfig:
                    return PipeFlowConfigurationType.NotPreset;
                case BIMConnector.BIMPipeFlowConfiguration.PresetPipeFlowConfig:
                    return PipeFlowConfigurationType.Preset;
                case BIMConnector.BIMPipeFlowConfiguration.SystemPipeFlowConfig:
                    return PipeFlowConfigurationType.PipeSystem;
                case BIMConnector.BIMPipeFlowConfiguration.FixtureUnitsPipeFlowConfig:
                    return PipeFlowConfigurationType.FixtureUnits;
            }
            return PipeFlowConfigurationType.NotPreset;
        }

        /// <summary>
        /// Enum form of the pipe loss method mapping; the pipe builder writes the integer from
        /// GetRevitPipeLossMethodOption instead.
        /// </summary>
        public static PipeLossMethodType GetRevitPipeLossMethod(BIMConnector.BIMPipeLossMethodType bimPipeLossMethod)
        {
            switch (bimPipeLossMethod)
            {
                case BIMConnector.BIMPipeLossMethodType.KCoefficientPipeLossMethod:
                    return PipeLossMethodType.KFactor;
                case BIMConnector.BIMPipeLossMethodType.NonePipeLossMethod:
                    return PipeLossMethodType.None;
                case BIMConnector.BIMPipeLossMethodType.SpecificLossPipeLossMethod:
                    return PipeLossMethodType.SpecificLoss;
            }
            return PipeLossMethodType.None;
        }

        /// <summary>
        /// Returns the integer written to the pipe loss method parameter: 2 for KCoefficient, 4 for
        /// SpecificLoss, and 0 for None and for any unknown value.
        /// </summary>
        public static int GetRevitPipeLossMethodOption(BIMConnector.BIMPipeLossMethodType bimPipeLossMethod)
        {
            switch (bimPipeLossMethod)
            {
                case BIMConnector.BIMPipeLossMethodType.KCoefficientPipeLossMethod:
                    return 2;
                case BIMConnector.BIMPipeLossMethodType.NonePipeLossMethod:
                    return 0;
                case BIMConnector.BIMPipeLossMethodType.SpecificLossPipeLossMethod:
                    return 4;
            }
            return 0;
        }

        /// <summary>
        /// Rotates a connector a quarter turn about its own Z axis unless its X axis is already
        /// parallel to the requested width direction. Example: BasisX (1,0,0) with width (0,1,0)
        /// gives cross product (0,0,1), which is non-zero, so the element turns by π/2. A width of
        /// (−1,0,0) or (2,0,0) gives a zero cross product and no turn. The turn is always exactly
        /// π/2, whatever the angle between the vectors.
        /// </summary>
        public void SetConnectorOrientation(IRevitObjectFactory revitObjectFactory, ConnectorElement connectorElement, Vector widthDirection)
        {
            // CoordinateSystem supplies the connector's origin and axes, and BasisX serves as the
            // reference for the width.
            var transform = connectorElement.CoordinateSystem;
            var connectorReferenceOrientation = transform.BasisX;
            var connectorWidthBimOrientation = revitObjectFactory.NewXYZ(widthDirection.X, widthDirection.Y, widthDirection.Z);
            // A zero-length cross product means parallel or antiparallel vectors, or a zero width
            // vector; all three are treated as already aligned.
            if (connectorReferenceOrientation.CrossProduct(connectorWidthBimOrientation).IsZeroLength())
            {
                return;
            }
            // The axis is a bound line from the origin one unit along BasisZ, so the turn happens
            // in the connector's face plane and the origin stays where it is.
            var axis = revitObjectFactory.NewLineBound(transform.Origin, transform.Origin.Add(transform.BasisZ));
            revitObjectFactory.RotateElement(connectorElement, axis, Math.PI / 2);
        }
    }
}
