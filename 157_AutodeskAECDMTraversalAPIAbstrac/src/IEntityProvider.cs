using System.Collections.Generic;

namespace Autodesk.AECDM.TraversalAPI.Abstractions
{
  /// <summary>
  /// Represents a filter mechanism that determines if an operation is allowed. Typically, this only takes into account
  /// a single provider, but may use other context as long as it is available at the time of the is allowed call
  /// </summary>
  public interface IEntityProviderFilter
  {
    /// <summary>
    /// Determines whether the specified provider is allowed in the context of the executing environment
    /// </summary>
    /// <typeparam name="TSource">The type of elements this provider accesses.</typeparam>
    /// <param name="provider">The provider that should be tested by the filter.</param>
    /// <returns><c>true</c> if the specified provider is allowed; otherwise, <c>false</c></returns>
    bool IsAllowed<TSource>(IEntityProvider<TSource> provider);
  }
  
  /// <summary>
  /// Represents an entity provider.
  /// </summary>
  /// <typeparam name="TElementSource">The source element type.</typeparam>
  public interface IEntityProvider<TElementSource>
  {
    /// <summary>
    /// Gets the entities corresponding to the collection of elements.
    /// </summary>
    /// <param name="elements">The elements.</param>
    /// <returns>IList&lt;IEntity&gt;.</returns>
    IList<IEntity> GetEntitiesForElements(IEnumerable<TElementSource> elements);

    /// <summary>
    /// Gets the fully qualified, globally unique typename specifier. The typename is semantically equivalent to distributing
    /// the typename over multiple entity types and this is the method by which each one is to be determined.
    /// </summary>
    /// <returns>The fully qualified, globally unique typename. Defaults to the class namespace and name.</returns>
    string GetTypeId();

    /// <summary>
    /// Gets the feature id corresponding to the option represented by the provider.
    /// </summary>
    /// <returns>The feature id string.</returns>
    string GetFeatureId();
  }
}
