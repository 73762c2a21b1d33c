using Autodesk.Revit.DB;

namespace InventorToRFA.Utils
{
    /// <summary>
    /// Makes the host connector of the description's kind at the description's location.
    /// </summary>
    internal interface IConnectorLocationCreator
    {
        ConnectorElement Create(BIMConnector bimConnector);
    }
}
