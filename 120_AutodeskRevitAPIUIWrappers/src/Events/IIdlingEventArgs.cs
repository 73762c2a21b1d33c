namespace Autodesk.Revit.APIUI.Wrappers.Events
{
    public interface IIdlingEventArgs : IRevitAdapter
    {
        /// <summary>
        /// Raised on each idle tick; the sender is the wrapped UI application.
        /// </summary>
    }
}
