using System;
using System.ServiceModel.Channels;

namespace Autodesk.Revit.RS.Common.ClientServer.Proxy
{
    /// <summary>
    /// A cached proxy's channel and the key it is cached under.
    /// </summary>
    public interface IClientProxy : IDisposable
    {
        string ChannelKey { get; set; }

        IChannel Channel { get; }
    }
}
