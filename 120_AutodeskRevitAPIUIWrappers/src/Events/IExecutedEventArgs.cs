namespace Autodesk.Revit.APIUI.Wrappers.Events
{
    public interface IExecutedEventArgs : IRevitAdapter
    {
        /// <summary>
        /// Raised when a bound command runs; the host args are reached through ToRevit.
        /// </summary>
    }
}
