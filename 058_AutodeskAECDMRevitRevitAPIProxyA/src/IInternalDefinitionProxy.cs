namespace Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions
{
    /// <summary>
    /// A definition that also carries its own id, name and type id. IParameterProxy exposes it as
    /// Definition, and IRevitProxy lists user-created ones.
    /// </summary>
    public interface IInternalDefinitionProxy : IDefinitionProxy
    {
        /// <summary>
        /// Get the id from internal definition object
        /// </summary>
        long GetId();
        
        /// <summary>
        /// Get the name from internal definition object
        /// </summary>
        string GetName();

        /// <summary>
        /// Get the type name from internal definition object
        /// </summary>
        string GetTypeId();

        /// <summary>
        /// Whether it is visible
        /// For User-Created Shared Parameters, it should always return <c>true</c> per product manager's decision.
        /// This mirrors the old aecEDGE's behavior. If we want to change it, please talk with product management team first.
        /// </summary>
        bool IsVisible();
    }
}
