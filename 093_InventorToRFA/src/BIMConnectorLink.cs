/*
 * Pairs two connector ids under a link id. The ids are plain numbers, not references to
 * BIMConnector objects.
 */
namespace InventorToRFA
{
    public class BIMConnectorLink
    {
        #region Constructors

        public BIMConnectorLink()
        {
        }

        #endregion

        #region Properties

        public uint Id { get; set; }

        public uint connectorId1 { get; set; }

        public uint connectorId2 { get; set; }

        #endregion
    }
}
