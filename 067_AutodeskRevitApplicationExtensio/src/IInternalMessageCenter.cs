/*
 * Message hub contract: messages are posted, listeners subscribe per message type Guid and
 * unsubscribe by listener Guid.
 */
using System;

namespace Autodesk.Revit.ApplicationExtensions
{
    public interface IInternalMessageCenter
    {
        void PostMessage(InternalMessage message);
        void SubscribeToMessage(Guid messageTypeId, IInternalMessageListener messageListener);
        void UnsubscribeToMessage(Guid messageTypeId, Guid messageListenerId);
    }
}
