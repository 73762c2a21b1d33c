using System.Windows;

namespace Autodesk.Revit.WPFFramework
{
    /// <summary>
    /// Interface to ViewModel base class functions
    /// </summary>
    public interface IViewModel
    {
        /// <summary>
        /// Exposes the flag without a setter, so consumers can read it but not change it.
        /// </summary>
        bool IsDirty { get; }
    }
}
