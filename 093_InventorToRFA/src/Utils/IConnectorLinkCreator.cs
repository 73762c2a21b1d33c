/*
 * Links the host connectors that one BIMConnectorLink describes; returns nothing.
 */
using Autodesk.Revit.DB;

namespace InventorToRFA.Utils
{
    internal interface IConnectorLinkCreator
    {
        void Create(BIMConnectorLink bimConnectorLink);
    }
}
