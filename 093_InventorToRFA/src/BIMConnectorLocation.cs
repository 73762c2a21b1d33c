/*
 * Gives a connector's direction and, in one of two forms, its placement.
 * ReferencedConnectorLocation adds nothing to the shared Direction, while
 * AbsoluteConnectorLocation adds an Origin point. XmlInclude lets XmlSerializer round-trip either
 * form through the abstract type.
 */
using System.Xml.Serialization;

namespace InventorToRFA
{
    [XmlInclude(typeof(ReferencedConnectorLocation))]
    [XmlInclude(typeof(AbsoluteConnectorLocation))]
    public abstract class BIMConnectorLocation
    {
        #region Constructors

        protected BIMConnectorLocation()
        {
        }

        #endregion

        #region Properties

        public Vector Direction { get; set; }

        #endregion
    }

    public class ReferencedConnectorLocation : BIMConnectorLocation
    {
    #region Constructors

    public ReferencedConnectorLocation()
    {
    }
    
    #endregion
    }

    public class AbsoluteConnectorLocation : BIMConnectorLocation
    {
    #region Constructors

    public AbsoluteConnectorLocation()
    {
    }

    #endregion
    
    #region Properties

    public Point Origin { get; set; }

    #endregion
    }
}
