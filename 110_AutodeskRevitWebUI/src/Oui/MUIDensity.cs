#nullable enable

namespace Autodesk.Revit.WebUI.Oui
{
    /// <summary>
    /// Set the density of the Revit Ribbon.
    /// </summary>
    public enum MUIDensity
    {
        /// <summary>
        /// The Ribbon density should remain equal to that of Revit. 
        /// </summary>
        High,
        /// <summary>
        /// The Ribbon should appear to be as close in size to the Legacy Ribbon as possible. 
        /// </summary>
        Medium,         
        /// <summary>
        /// The Ribbon should appear as small as possible. 
        /// </summary>
        Low         
    }
}
