/*
 * Listener contract: exposes a Guid identity and receives posted messages through an awaitable
 * Task.
 */
using System;
using System.Threading.Tasks;

namespace Autodesk.Revit.ApplicationExtensions
{
    public interface IInternalMessageListener
    {
        Guid MessageListenerId { get; }
        Task RecieveMessageAsync(InternalMessage message);
    }
}
