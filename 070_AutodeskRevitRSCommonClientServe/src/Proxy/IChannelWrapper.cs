using System;

namespace Autodesk.Revit.RS.Common.ClientServer.Proxy
{
    /// <summary>
    /// Owns a channel and closes it when disposed.
    /// </summary>
    public interface IChannelWrapper<T> : IDisposable
    {
        T Proxy { get; }
    }
}
