/*
 * Models one connector as an id plus a definition, where the definition is one of five connector
 * kinds that share a shape and a location. Nested enums give the choice sets each kind uses for
 * flow, loss, system and power factor. XmlInclude on the abstract definition lets XmlSerializer
 * write and read whichever derived definition a connector holds, tagging it with its type. Sizes
 * are held as uint parameter ids, and loads or flows as expression strings, not as resolved
 * numbers.
 */
using System.Xml.Serialization;

namespace InventorToRFA
{
    public class BIMConnector
    {
        #region Constructors

        public BIMConnector()
        {
        }

        #endregion

        #region Properties

        public uint Id { get; set; }

        /// <summary>
        /// Names the connector kind alongside Definition. Nothing in this class checks that it
        /// matches the runtime type of Definition, so whoever fills a connector sets both.
        /// </summary>
        public BIMConnectorDefinitionType DefinitionType { get; set; }

        /// <summary>
        /// Declared as the abstract base, so a serialized connector carries its concrete definition
        /// type, which XmlSerializer can resolve only because of the XmlInclude list below.
        /// </summary>
        public BIMConnectorDefinition Definition { get; set; }

        #endregion

        #region Nested

        /// <summary>
        /// Members have no explicit values, so they are numbered 0 to 4 in declaration order.
        /// XmlSerializer writes enum members by name, so renaming one changes the XML.
        /// </summary>
        public enum BIMConnectorDefinitionType
        {
            CableTrayConnector, ConduitConnector, DuctConnector,
            ElectricalConnector, PipeConnector
        }

        public enum BIMConnectorShape
        {
            UndefinedShape,
            RectangularShape,
            CircularShape,
            OvalShape
        }

        /// <summary>
        /// Explicit values pin each member's number, so reordering these lines does not change what
        /// a stored integer means.
        /// </summary>
        public enum BIMDuctFlowConfiguration
        {
            CalculatedDuctFlowConfig = 0,
            PresetDuctFlowConfig = 1,
            SystemDuctFlowConfig = 2
        }

        public enum BIMDuctLossMethodType
        {
            KCoefficientDuctLossMethod = 0,
            NoneDuctLossMethod = 1,
            SpecificLossDuctLossMethod = 2
        }

        public enum BIMDuctSystemType
        {
            ExhaustDuctSystem = 0,
            OtherDuctSystem = 1,
            ReturnDuctSystem = 2,
            SupplyDuctSystem = 3,
            UndefinedDuctSystem = 4

        }

        public enum BIMElectricalPowerFactorState
        {
            LaggingPowerFactorState = 0,
            LeadingPowerFactorState = 1
        }

        public enum BIMElectricalSystemType
        {
            CommunicationElectricalSystem, ControlsElectricalSystem,
            DataElectricalSystem, FireAlarmElectricalSystem,
            NurseCallElectricalSystem, PowerBalancedElectricalSystem,
            PowerUnbalancedElectricalSystem, SecurityElectricalSystem,
            TelephoneElectricalSystem
        }

        public enum BIMFlowDirection
        {
            BiDirectionFlowDirection = 0,
            InFlowDirection = 1,
            OutFlowDirection = 2
        }

        public enum BIMPipeFlowConfiguration
        {
            CalculatedPipeFlowConfig = 0,
            PresetPipeFlowConfig = 1,
            SystemPipeFlowConfig = 2,
            FixtureUnitsPipeFlowConfig = 3
        }

        public enum BIMPipeLossMethodType
        {
            KCoefficientPipeLossMethod = 0,
            NonePipeLossMethod = 1,
            SpecificLossPipeLossMethod = 2
        }

        public enum BIMPipeSystemType
        {
            DomesticColdWaterPiperSystem = 0,
            DomesticHotWaterPiperSystem = 1,
            FireProtectionDryPiperSystem = 2,
            FireProtectionOtherPiperSystem = 3,
            FireProtectionPreActionPiperSystem = 4,
            FireProtectionWetPiperSystem = 5,
            HydronicReturnPiperSystem = 6,
            HydronicSupplyPiperSystem = 7,
            OtherPiperSystem = 8,
            SanitaryPiperSystem = 9,
            UndefinedPiperSystem = 10
        }

        /// <summary>
        /// Every concrete definition must be listed here. XmlSerializer throws when it meets an
        /// instance of a derived type that is left out.
        /// </summary>
        [XmlInclude(typeof(BIMCableTrayConnectorDefinition))]
        [XmlInclude(typeof(BIMConduitConnectorDefinition))]
        [XmlInclude(typeof(BIMDuctConnectorDefinition))]
        [XmlInclude(typeof(BIMElectricalConnectorDefinition))]
        [XmlInclude(typeof(BIMPipeConnectorDefinition))]
        public abstract class BIMConnectorDefinition
        {
            protected BIMConnectorDefinition()
            {
            }

            public BIMConnectorShape ConnectorShape { get; set; }

            /// <summary>
            /// Typed as the abstract location, so each definition holds either a referenced or an
            /// absolute location.
            /// </summary>
            public BIMConnectorLocation ConnectorLocation { get; set; }
        }

        public class BIMCableTrayConnectorDefinition : BIMConnectorDefinition
        {
            /// <summary>
            /// Height and width are stored as parameter ids rather than values, with WidthDirection
            /// fixing which way the width runs.
            /// </summary>
            public uint HeightParameterId { get; set; }

            public uint WidthParameterId { get; set; }

            public Vector WidthDirection { get; set; }
        }

        public class BIMConduitConnectorDefinition : BIMConnectorDefinition
        {
            public uint DiameterParameterId { get; set; }
        }

        public class BIMDuctConnectorDefinition : BIMConnectorDefinition
        {
            public string Description { get; set; }

            /// <summary>
            /// Diameter, height and width ids sit side by side, and nothing here clears the ones a
            /// given ConnectorShape does not use.
            /// </summary>
            public uint DiameterParameterId { get; set; }

            public uint HeightParameterId { get; set; }

            public uint WidthParameterId { get; set; }

            public Vector WidthDirection { get; set; }

            public BIMDuctFlowConfiguration FlowConfiguration { get; set; }

            public BIMFlowDirection FlowDirection { get; set; }

            /// <summary>
            /// Flow and pressure drop are kept as expression text, while FlowFactor and
            /// LossCoefficient are plain doubles.
            /// </summary>
            public string FlowValueExpression { get; set; }

            public double FlowFactor { get; set; }

            public BIMDuctLossMethodType LossMethod { get; set; }

            public string PressureDropExpression { get; set; }

            public double LossCoefficient { get; set; }

            public BIMDuctSystemType SystemType { get; set; }
        }

        public class BIMElectricalConnectorDefinition : BIMConnectorDefinition
        {
            /// <summary>
            /// Total and per-phase apparent loads and the voltage are expression strings. All three
            /// phase slots exist whatever NumberOfPoles holds.
            /// </summary>
            public string ApparentLoadExpression { get; set; }

            public string ApparentLoadPhase1Expression { get; set; }

            public string ApparentLoadPhase2Expression { get; set; }

            public string ApparentLoadPhase3Expression { get; set; }

            public string VoltageExpression { get; set; }

            public string Description { get; set; }

            public string LoadClassification { get; set; }

            public bool HasMotor { get; set; }

            public int NumberOfPoles { get; set; }

            public double PowerFactor { get; set; }

            public BIMElectricalPowerFactorState PowerFactorState { get; set; }

            public BIMElectricalSystemType SystemType { get; set; }
        }

        public class BIMPipeConnectorDefinition : BIMConnectorDefinition
        {
            public string Description { get; set; }

            public uint DiameterParameterId { get; set; }

            /// <summary>
            /// Both the actual and the nominal diameter are referenced by parameter id.
            /// </summary>
            public uint NominalDiameterParameterId { get; set; }

            public bool AllowSlopeAdjustment { get; set; }

            public BIMPipeFlowConfiguration FlowConfiguration { get; set; }

            public BIMFlowDirection FlowDirection { get; set; }

            public string FlowValueExpression { get; set; }

            public double FlowFactor { get; set; }

            public BIMPipeLossMethodType LossMethod { get; set; }

            public string PressureDropExpression { get; set; }

            public double LossCoefficient { get; set; }

            public BIMPipeSystemType SystemType { get; set; }
        }


        #endregion
    }
}
