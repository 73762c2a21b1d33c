/*
 * Links two existing connector elements named by a BIMConnectorLink. Both are looked up by id in
 * the element manager. The first is then linked to the second in one transaction on the factory's
 * document.
 */
using Autodesk.Revit.DB;

namespace InventorToRFA.Utils
{
    /// <summary>
    /// Links the two connectors a description names.
    /// </summary>
    internal class ConnectorLinkCreator : IConnectorLinkCreator
    {
        private readonly IRevitObjectFactory _revitObjectFactory;
        private readonly IRevitElementManager _revitElementManager;

        public ConnectorLinkCreator(IRevitObjectFactory revitObjectFactory, IRevitElementManager revitElementManager)
        {
            _revitObjectFactory = revitObjectFactory;
            _revitElementManager = revitElementManager;
        }

        public void Create(BIMConnectorLink bimConnectorLink)
        {
            ConnectorElement first = _revitElementManager.FindConnectorElement(bimConnectorLink.connectorId1);
            ConnectorElement second = _revitElementManager.FindConnectorElement(bimConnectorLink.connectorId2);
            // When both connectors are missing, the message names connectorId1 only.
            if (first == null || second == null)
                throw new ConnectorLinkConnectorMissingCreatorException($"Connector {(first == null ? bimConnectorLink.connectorId1 : bimConnectorLink.connectorId2)} was not created.");
            try
            {
                using (var transaction = new RevitTransaction(_revitObjectFactory.Document, "Link connectors"))
                {
                    // Commit runs only if SetLinkedConnectorElement returns without throwing.
                    first.SetLinkedConnectorElement(second);
                    transaction.Commit();
                }
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException e)
            {
                // Only Revit API failures are wrapped, with the cause kept as the inner exception.
                // The missing-connector exception above is thrown before the try, so it is not
                // wrapped.
                throw new ConnectorLinkCreatorException("Failed to link the connectors.", e);
            }
        }
    }
}
