using System.Linq;

namespace Autodesk.AECDM.TraversalAPI.Abstractions
{
  /// <summary>
  /// Abstract base class for concrete entity classes. Deriving from this class will provide default implementations of
  /// most of the required methods of <see cref="IEntity"/>. In most cases, interacting directly with instances of IEntity 
  /// is sufficient to implement a provider. However, in the case where you are also passing entities over NCP using the Entity API GetEntity
  /// service, where serialization requires recursing from an initial element into components and their properties, it is necessary to
  /// implement IEntity.GetComponent such that if a component is not cached in the entity yet, then it is returned null instead.
  /// This will signal the serialization mechanism to request the component and its properties to be deferred to a later NCP message.
  /// </summary>
  public abstract class EntityBase : IEntity
  {
    /// <summary>
    /// Keyed by component name; holds only the components cached so far, so a key missing here does
    /// not mean the entity lacks that component.
    /// </summary>
    protected readonly System.Collections.Generic.IDictionary<string, ComplexSingleBase> _components;
    protected readonly string _id;
    protected readonly string _originalId;
    
    /// <summary>
    /// Constructs an EntityBase instance.
    /// </summary>
    /// <remarks>Example of original id vs. id: A simple entity type with no child components. Original id for this
    /// entity type would be the host element id from which it is derived. However, an element may be split into multiple
    /// elements by a conversion or splitting operation of some sort. In this case, the id should go from the original element id
    /// to the split element id, as it forms a unique id for the entity regardless of the model from which it originated.</remarks>
    /// <param name="components">A dictionary of all the resolved components of this entity</param>
    /// <param name="id">The globally unique id of this entity in the shared element graph</param>
    /// <param name="originalId">The original id of this entity, from the system from which it originated</param>
    public EntityBase(System.Collections.Generic.IDictionary<string, ComplexSingleBase> components, string id, string originalId)
    {
      // A null dictionary becomes an empty one, so lookups and key listing never need a null
      // check.
      _components = components ?? new System.Collections.Generic.Dictionary<string, ComplexSingleBase>();
      _id = id;
      _originalId = originalId;
    }
    
    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="other"></param>
    public EntityBase(EntityBase other)
    {
      // Copies the dictionary itself, so adding or removing components on the copy leaves the
      // source entity unchanged; the component objects are still shared.
      _components = new System.Collections.Generic.Dictionary<string, ComplexSingleBase>(other._components);
      _id = other._id;
      _originalId = other._originalId;
    }
    
    /// <summary>
    /// Gets the component referenced by the <paramref name="key"/>, this method should be used in lieu
    /// of directly acting on the underlying dictionary in order to minimize implementation overhead.
    /// In the case where the component is not cached, the method will return null.
    /// </summary>
    /// <param name="key">The component key</param>
    /// <returns>The ComplexSingleBase represented by the key</returns>
    public virtual ComplexSingleBase GetComponent(string key)
    {
      // A missing key returns null rather than throwing, which callers read as "not cached yet".
      if (!_components.ContainsKey(key)) 
        return null;
      return _components[key];
    }

    /// <summary>
    /// Gets an unordered collection of all the components that have been cached in this entity
    /// </summary>
    /// <returns>An unordered collection of all component keys cached in the entity</returns>
    public virtual System.Collections.Generic.IReadOnlyList<string> GetComponentKeys()
    {
      // Returns a snapshot list, so later changes to the dictionary do not alter a list already
      // handed out.
      return _components.Keys.ToList();
    }
    
    /// <summary>
    /// Gets the globally unique identifier of this entity
    /// </summary>
    /// <returns></returns>
    public virtual string GetId()
    {
      return _id;
    }

    /// <summary>
    /// Gets the original system-specific id of this entity
    /// </summary>
    /// <returns></returns>
    public virtual string GetOriginalId()
    {
      return _originalId;
    }
    
    /// <summary>
    /// Gets the globally unique type identifier of this entity
    /// </summary>
    /// <returns></returns>
    public virtual string GetTypeId()
    {
      // Every entity derived from this base reports the same typeid unless a subclass overrides
      // it.
      return "autodesk.aec:element-1.0.0";
    }
  }
}
