using System;

namespace Autodesk.RevitApplicationHome.Utilities
{
    /// <summary>
    /// Receives the application events the dispatcher forwards (an event name and its data).
    /// </summary>
    public interface IEventObserver
    {
        Guid Id { get; }

        void HandleEvent(params object[] parameters);
    }
}
