using System.Collections.Generic;

namespace Autodesk.AECDM.TraversalAPI.Abstractions
{
  /// <summary>
  /// Interface for any entity in the traversal API.
  /// </summary>
  /// <remarks>An entity commonly consists of several components. In some cases, it might be more efficient to simply
  /// create an aggregate type similar to EntityBase and add your component building functionality to it. In other scenarios
  /// (such as homogenous entity types), you might wish to do something even more custom, like keeping a primary key into
  /// your own caching model that only materializes components on demand.</remarks>
  public interface IEntity
  {
    /// <summary>
    /// Get list of component keys that are cached in this instance. A component is a named property that has the
    /// type information defined by it being a top level property of an element. Each property has a semantic meaning
    /// that is important to support multi-discipline transactions.
    /// </summary>
    /// <returns>The keys of the components cached in this entity.</returns>
    IReadOnlyList<string> GetComponentKeys();

    /// <summary>
    /// Get component data for this entity passed as reference in the global array of components. Returns null if 
    /// the entity does not contain the specified key.
    /// </summary>
    /// <param name="key">String key identifying the component name</param>
    /// <returns>Reference to the component in the entity cache, or null component pointer if the component is not cached
    /// and cannot be made available by <paramref name="key"/>.</returns>
    ComplexSingleBase GetComponent(string key);
    
    /// <summary>
    /// Gets the unique identifier of this instance.
    /// </summary>
    /// <returns>The unqiue id string.</returns>
    string GetId();
    
    /// <summary>
    /// Gets the original identifier as it exists from the source system (like Revit Id or ObjectID)
    /// </summary>
    /// <returns></returns>
    string GetOriginalId();
    
    /// <summary>
    /// Gets the globally defined unique class type identifier of this entity. 
    /// </summary>
    /// <remarks>By adhering to this contract (which is akin to an interface itself), the consumer
    /// can be sure the entity will fulfill a certain contract, despite not knowing what layers the
    /// entity typename inherits from, or if it has multiple inheritance. This is the ultimate level
    /// of loose coupling for Traversal API.</remarks>
    /// <returns>The globally unique type identifier of this entity class type</returns>
    string GetTypeId();
  }
}
