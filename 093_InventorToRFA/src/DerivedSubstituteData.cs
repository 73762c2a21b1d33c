/*
 * Collects what is exported for one part: the CAD path, connectors and their links, parameters, a
 * family type and a component description. The constructor creates no list, so each one starts
 * null.
 */
using System.Collections.Generic;

namespace InventorToRFA
{
    public class DerivedSubstituteData
    {
        #region Constructors

        public DerivedSubstituteData()
        {
        }

        #endregion

        #region Properties

        public string CADFilePath { get; set; }

        public List<BIMConnector> Connectors { get; set; }

        public List<BIMConnectorLink> ConnectorLinks { get; set; }

        public List<Parameter> Parameters;

        public string SingleFamilyType { get; set; }

        public BIMComponentDescription BimComponentDescription { get; set; }

        #endregion
    }
}
