/*
 * Creates one host connector element from a BIMConnector whose definition carries an absolute
 * location. The origin and direction become a reference plane made through the object factory. The
 * connector is created on that plane's reference. Its kind is chosen by the definition's runtime
 * type, and ConnectorCreator's static helpers map the system and profile values. Plane and
 * connector are made in one transaction on the factory's document, which is committed only when
 * both succeed.
 */
using Autodesk.Revit.DB;

namespace InventorToRFA.Utils
{
    /// <summary>
    /// Makes the host connector for a description: of its kind, on a reference plane through the
    /// location's origin facing its direction.
    /// </summary>
    internal class ConnectorLocationCreator : IConnectorLocationCreator
    {
        private readonly IRevitObjectFactory _revitObjectFactory;

        public ConnectorLocationCreator(IRevitObjectFactory revitObjectFactory)
        {
            _revitObjectFactory = revitObjectFactory;
        }

        public ConnectorElement Create(BIMConnector bimConnector)
        {
            var location = bimConnector.Definition?.ConnectorLocation as AbsoluteConnectorLocation;
            // All of these fail here, before any transaction opens: a null definition, a location
            // that is not an AbsoluteConnectorLocation, or a missing origin or direction.
            if (location?.Origin == null || location.Direction == null)
                throw new ConnectorCreatorException("The connector has no absolute location.", ErrorDefinitions.ErrorCode.ErrorCreateConnector);

            Document document = _revitObjectFactory.Document;
            try
            {
                using (var transaction = new RevitTransaction(document, "Create connector"))
                {
                    // Coordinates are copied component by component into host XYZ values, with no
                    // unit conversion applied here.
                    ReferencePlane plane = _revitObjectFactory.NewReferencePlane(
                        _revitObjectFactory.NewXYZ(location.Origin.X, location.Origin.Y, location.Origin.Z),
                        _revitObjectFactory.NewXYZ(location.Direction.X, location.Direction.Y, location.Direction.Z));
                    Reference reference = RevitAPIWrapper.ReferenceOfReferencePlane(plane);
                    ConnectorElement connector;
                    // Only duct connectors take a profile shape. Conduit and cable tray connectors
                    // take no system type.
                    switch (bimConnector.Definition)
                    {
                        case BIMConnector.BIMDuctConnectorDefinition duct:
                            connector = ConnectorElement.CreateDuctConnector(document, ConnectorCreator.GetRevitDuctSystemType(duct.SystemType),
                                ConnectorCreator.GetRevitConnectorProfileShape(duct.ConnectorShape), reference);
                            break;
                        case BIMConnector.BIMPipeConnectorDefinition pipe:
                            connector = ConnectorElement.CreatePipeConnector(document, ConnectorCreator.GetRevitPipeSystemType(pipe.SystemType), reference);
                            break;
                        case BIMConnector.BIMElectricalConnectorDefinition electrical:
                            connector = ConnectorElement.CreateElectricalConnector(document, ConnectorCreator.GetRevitElectricalSystemType(electrical.SystemType), reference);
                            break;
                        case BIMConnector.BIMConduitConnectorDefinition _:
                            connector = ConnectorElement.CreateConduitConnector(document, reference);
                            break;
                        case BIMConnector.BIMCableTrayConnectorDefinition _:
                            connector = ConnectorElement.CreateCableTrayConnector(document, reference);
                            break;
                        default:
                            // This throw happens before Commit, so the transaction is never
                            // committed.
                            throw new ConnectorCreatorException("Unknown connector type", ErrorDefinitions.ErrorCode.ErrorCreateConnector);
                    }
                    transaction.Commit();
                    return connector;
                }
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException e)
            {
                // Revit API failures are wrapped with ErrorCreateConnector. The
                // ConnectorCreatorException thrown earlier is not a Revit API exception, so it
                // passes through as is.
                throw new ConnectorCreatorException("Failed to place the connector.", e, ErrorDefinitions.ErrorCode.ErrorCreateConnector);
            }
        }
    }
}
