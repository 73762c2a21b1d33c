using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host side of ExternalDataManagerCommandId: the Guid it is known by.</summary>
    public class ExternalDataManagerCommandIdProxy : UIProxy
    {
        public ExternalDataManagerCommandIdProxy(Guid guid) => Guid = guid;

        public ExternalDataManagerCommandIdProxy(string guidString) : this(ParseGuid(guidString))
        {
        }

        public Guid Guid { get; }
    }
}
