using System;

namespace Autodesk.LightboxUI
{
    /// <summary>
    /// Receives the events the dispatcher forwards (an event name and its data).
    /// </summary>
    public interface IEventObserver
    {
        Guid Id { get; }

        void HandleEvent(params object[] parameters);
    }
}
