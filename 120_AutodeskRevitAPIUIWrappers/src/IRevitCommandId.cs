namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IRevitCommandId : IRevitAdapter
    {
        /// <summary>
        /// Identifies a host command; it is looked up by name and handed back to create a binding.
        /// </summary>
    }
}
