using System;
using System.Linq;

namespace Autodesk.Revit.UI
{
    #region Using directives for SWIG
    using Autodesk.Revit.Proxy.UI;
    #endregion

    /// <summary>
    /// Represents an ExternalDataManagerCommandId.
    /// </summary>
    public class ExternalDataManagerCommandId : Autodesk.Revit.DB.GuidEnum
    {   
        #region Internal Constructors
        /// <exclude/>
        internal ExternalDataManagerCommandId(object proxy) :
            base(proxy as ExternalDataManagerCommandIdProxy) { }
        /// <exclude/>
        internal ExternalDataManagerCommandId(System.String guidString) :
            base(new ExternalDataManagerCommandIdProxy(guidString)) {}
        #endregion
        #region Public Constructors
        /// <summary>
        /// Constructs a new ExternalDataManagerCommandId object with specified input id to the Guid of this new ExternalDataManagerCommandId
        /// object.
        /// </summary>
        /// <param name="guid">Gets the guid of this ExternalDataManagerCommandId.</param>
        public ExternalDataManagerCommandId(System.Guid guid) :
            base(new ExternalDataManagerCommandIdProxy(guid)) { }
        #endregion
        #region Operators
        /// <summary>
        /// Compares the input ExternalDataManagerCommandIds for equality.
        /// </summary>
        /// <param name="first">The first ExternalDataManagerCommandId.</param>
        /// <param name="second">The second ExternalDataManagerCommandId.</param>
        public static bool operator ==(ExternalDataManagerCommandId first, ExternalDataManagerCommandId second)
        {
            // The casts to object make the null checks use reference comparison instead of
            // recursing into this operator.
            if ((object)first == null)
            {
                // Two null ids compare equal, and a null id never equals a non-null one.
                return ((object)second == null);
            }
            if ((object) second == null) return false;
            // Ids are equal when their Guids match, even if they are different instances.
            return first.Guid.Equals(second.Guid);
        }
        /// <summary>
        /// Compares the input ExternalDataManagerCommandIds for inequality.
        /// </summary>
        /// <param name="first">The first ExternalDataManagerCommandId.</param>
        /// <param name="second">The second ExternalDataManagerCommandId.</param>
        public static bool operator !=(ExternalDataManagerCommandId first, ExternalDataManagerCommandId second)
        {
            // Defined as the negation of == so the two operators never disagree, including for
            // nulls.
            return (first == second) ? false : true;
        }
        #endregion

        #region Conversion from/to proxy
        /// <exclude />
        internal ExternalDataManagerCommandIdProxy getProxyAsExternalDataManagerCommandIdProxy()
        {
            // Returns null if the base proxy is not an ExternalDataManagerCommandIdProxy.
            return base.getProxy() as ExternalDataManagerCommandIdProxy;
        }
        #endregion
    }
}
