/*
 * Creates a host ConnectorElement from one BIMConnector and returns it.
 */
using Autodesk.Revit.DB;

namespace InventorToRFA.Utils
{
    internal interface IConnectorCreator
    {
        ConnectorElement Create(BIMConnector bimConnector);
    }
}
