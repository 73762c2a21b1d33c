// Stand-in for the CAD host's data-model API: ConnectorElement, an MEP connector of a family, placed on a plane, with its domain's parameters.
namespace Autodesk.Revit.DB
{
    public class ConnectorElement : Element
    {
        private ConnectorElement()
        {
        }

        public Domain Domain { get; private set; }

        /// <summary>Origin on the host plane; BasisZ is the plane's normal (the way out of the connector).</summary>
        public Transform CoordinateSystem { get; private set; }

        public XYZ Origin => CoordinateSystem.Origin;

        public ConnectorProfileType Shape { get; private set; }

        public ConnectorElement LinkedConnector { get; private set; }

        public static ConnectorElement CreateDuctConnector(Document document, Mechanical.DuctSystemType ductSystemType, ConnectorProfileType profileShape, Reference planarFace) =>
            Create(document, Domain.DomainHvac, profileShape, planarFace, (int)ductSystemType,
                BuiltInParameter.RBS_DUCT_FLOW_DIRECTION_PARAM, BuiltInParameter.RBS_DUCT_FLOW_CONFIGURATION_PARAM, BuiltInParameter.RBS_DUCT_FITTING_LOSS_METHOD_PARAM);

        public static ConnectorElement CreatePipeConnector(Document document, Plumbing.PipeSystemType pipeSystemType, Reference planarFace) =>
            Create(document, Domain.DomainPiping, ConnectorProfileType.Round, planarFace, (int)pipeSystemType,
                BuiltInParameter.RBS_PIPE_FLOW_DIRECTION_PARAM, BuiltInParameter.RBS_PIPE_FLOW_CONFIGURATION_PARAM, BuiltInParameter.RBS_PIPE_FITTING_LOSS_METHOD_PARAM,
                BuiltInParameter.RBS_PIPE_ALLOW_SLOPE_ADJUSTMENT);

        public static ConnectorElement CreateElectricalConnector(Document document, Electrical.ElectricalSystemType electricalSystemType, Reference planarFace) =>
            Create(document, Domain.DomainElectrical, ConnectorProfileType.Invalid, planarFace, (int)electricalSystemType,
                BuiltInParameter.RBS_ELEC_LOAD_MOTORLOAD, BuiltInParameter.RBS_ELEC_POWER_FACTOR_STATE, BuiltInParameter.RBS_ELEC_NUMBER_OF_POLES);

        public static ConnectorElement CreateConduitConnector(Document document, Reference planarFace) =>
            Create(document, Domain.DomainCableTrayConduit, ConnectorProfileType.Round, planarFace, 0);

        public static ConnectorElement CreateCableTrayConnector(Document document, Reference planarFace) =>
            Create(document, Domain.DomainCableTrayConduit, ConnectorProfileType.Rectangular, planarFace, 0);

        private static ConnectorElement Create(Document document, Domain domain, ConnectorProfileType shape, Reference planarFace, int systemType, params BuiltInParameter[] integers)
        {
            if (!document.IsFamilyDocument)
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "Connectors are made in family documents only.");
            // In this stub the reference must name a reference plane of the family, and the
            // connector is placed at that plane's bubble end; Revit also accepts a planar face of
            // the family's solid geometry.
            if (!(document.GetElement(planarFace?.ElementId) is ReferencePlane plane))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The reference is not a plane of the family.", "planarFace");
            XYZ z = plane.Normal.Normalize();
            XYZ x = (System.Math.Abs(z.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX).CrossProduct(z).Normalize();
            var connector = new ConnectorElement
            {
                Domain = domain, Shape = shape,
                CoordinateSystem = new Transform(Transform.Identity) { Origin = plane.BubbleEnd, BasisX = x, BasisY = z.CrossProduct(x), BasisZ = z }
            };
            document.CreateElement(connector);
            connector.Location = new LocationPoint(plane.BubbleEnd);
            connector.AddParameter(new Parameter("System Classification", systemType));
            foreach (BuiltInParameter integer in integers)
                connector.AddParameter(new Parameter(integer.ToString(), 0, integer));
            foreach (BuiltInParameter number in new[] { BuiltInParameter.CONNECTOR_DIAMETER, BuiltInParameter.CONNECTOR_WIDTH, BuiltInParameter.CONNECTOR_HEIGHT,
                BuiltInParameter.RBS_DUCT_FLOW_PARAM, BuiltInParameter.RBS_DUCT_SYSTEM_FLOW_FACTOR, BuiltInParameter.RBS_DUCT_FITTING_LOSS_COEFF_PARAM,
                BuiltInParameter.RBS_DUCT_FITTING_SPECIFIC_LOSS_PARAMETER, BuiltInParameter.RBS_PIPE_FLOW_PARAM, BuiltInParameter.RBS_PIPE_SYSTEM_FLOW_FACTOR,
                BuiltInParameter.RBS_PIPE_FIXTURE_UNITS_PARAM, BuiltInParameter.RBS_PIPE_FITTING_LOSS_COEFF_PARAM, BuiltInParameter.RBS_PIPE_FITTING_SPECIFIC_LOSS_PARAMETER,
                BuiltInParameter.RBS_ELEC_POWER_FACTOR, BuiltInParameter.RBS_ELEC_VOLTAGE, BuiltInParameter.RBS_ELEC_APPARENT_LOAD,
                BuiltInParameter.RBS_ELEC_APPARENT_LOAD_PHASE_1, BuiltInParameter.RBS_ELEC_APPARENT_LOAD_PHASE_2, BuiltInParameter.RBS_ELEC_APPARENT_LOAD_PHASE_3 })
                connector.AddParameter(new Parameter(number.ToString(), 0.0, number));
            connector.AddParameter(new Parameter("Description", "", BuiltInParameter.ALL_MODEL_DESCRIPTION));
            connector.AddParameter(new Parameter("Load Classification", ElementId.InvalidElementId, BuiltInParameter.RBS_ELEC_LOAD_CLASSIFICATION_PARAM));
            return connector;
        }

        /// <summary>Links this connector with another of the family (e.g. the two ends of a pass-through).</summary>
        public void SetLinkedConnectorElement(ConnectorElement other)
        {
            if (other == null || other == this || other.Document != Document)
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The connector can't be linked with this one.", "other");
            LinkedConnector = other;
            other.LinkedConnector = this;
        }

        public ConnectorElement GetLinkedConnectorElement() => LinkedConnector;
    }
}
