using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.AECDM.TraversalAPI.Abstractions
{
  /// <summary>
  /// Describes the polymorphism type of a property or other container value
  /// </summary>
  public enum PolymorphismType
  {
    /// <summary>
    /// In an "Any_Of" polymorphism type, then any number of the available types will satisfy the contract.
    /// </summary>
    AnyOf,
    /// <summary>
    /// In an "One_Of" polymorphism type, only one of the available types will satisfy the contract.
    /// </summary>
    OneOf,
    /// <summary>
    /// A concrete polymorphism type has no subtypes.
    /// </summary>
    Concrete
  }
  
  /// <summary>
  /// Holds the information contained in a property or member type, which describes the polymorphism
  /// of the data, as well as available types of the data.
  /// </summary>
  public class PropertyTypeInfo
  {
    /// <summary>
    /// Creates a "OneOf" PropertyTypeInfo instance with the given list of typeids
    /// </summary>
    /// <param name="typeids">A list of typeids of the properties</param>
    /// <returns>A PropertyTypeInfo instance</returns>
    public static PropertyTypeInfo OneOf(IList<string> typeids)
    {
      // Wraps the caller's list without copying it, so later changes to that list show through
      // Typeids.
      return new PropertyTypeInfo(PolymorphismType.OneOf, new ReadOnlyCollection<string>(typeids));
    }
    
    /// <summary>
    /// Creates an "AnyOf" PropertyTypeInfo instance, with a single parent type (from which all subordinate types derive)
    /// </summary>
    /// <param name="parentTypeId">The parent typeid</param>
    /// <returns>A PropertyTypeInfo instance</returns>
    public static PropertyTypeInfo AnyOf(string parentTypeId)
    {
      // AnyOf always holds exactly one typeid, the parent, from which accepted types derive.
      return new PropertyTypeInfo(PolymorphismType.AnyOf, new ReadOnlyCollection<string>(new System.Collections.Generic.List<string>{parentTypeId}));
    }

    /// <summary>
    /// Creates a "Concrete" PropertyTypeInfo instance (no list of typeids here)
    /// </summary>
    /// <returns>A PropertyTypeInfo instance</returns>
    public static PropertyTypeInfo Concrete()
    {
      // Returns one shared instance; this is sound only because its type list is empty and
      // read-only.
      return _concreteTypeInfo;
    }
    
    /// <summary>
    /// Built once with an empty list, matching the rule that concrete type info carries no typeids.
    /// </summary>
    private static readonly PropertyTypeInfo _concreteTypeInfo = new PropertyTypeInfo(PolymorphismType.Concrete, new ReadOnlyCollection<string>(new System.Collections.Generic.List<string>()));
    
    /// <summary>
    /// Gets the PropertyTypeInfo's polymorphism type
    /// </summary>
    public PolymorphismType Polymorphism { get; }
    
    /// <summary>
    /// Gets the PropertyTypeInfo's typeids (in the case of concrete polymorphism, this should be an empty collection)
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<string> Typeids { get; }
    
    /// <summary>
    /// The constructor
    /// </summary>
    /// <param name="polymorphism">The polymorphism type</param>
    /// <param name="typeids">The typeids list</param>
    public PropertyTypeInfo(PolymorphismType polymorphism, System.Collections.Generic.IReadOnlyList<string> typeids)
    {
      // No check ties the polymorphism to the list, so a caller can build Concrete with typeids or
      // OneOf with none.
      Polymorphism = polymorphism;
      Typeids = typeids;
    }
  }
  
  /// <summary>
  /// Defines the interface for all complex (non-primitive) traversal API values
  /// </summary>
  public interface IComplexValue : IValue
  {
    /// <summary>
    /// Gets the type information describing the polymorphism and available typeids of the value
    /// </summary>
    /// <returns>A PropertyTypeInfo instance</returns>
    PropertyTypeInfo GetTypeInfo();
  }
  
  /// <summary>
  /// This class is the abstract base class for single fixed value properties
  /// </summary>
  public abstract class ComplexSingleBase : IComplexValue
  {
    /// <inheritdoc />
    public abstract string GetTypeid();
    
    /// <inheritdoc />
    public CONTEXT_TYPE Context
    {
      // Fixed per class: single, array and map bases each hardwire their context, so a subclass
      // cannot change it.
      get { return CONTEXT_TYPE.CONTEXT_SINGLE; }
    }
    
    /// <summary>
    /// Gets the GetTypeInfo. If the property has more than one typeid, but none of the parent typeids, then
    /// this defaults to a OneOf request.
    /// </summary>
    /// <returns>A PropertyTypeInfo instance</returns>
    public virtual PropertyTypeInfo GetTypeInfo()
    {
      // Defaults to concrete; subclasses that accept several types must override this.
      return PropertyTypeInfo.Concrete();
    }
    
    /// <summary>
    /// Returns an unordered collection of all the direct child property keys in the instance.
    /// </summary>
    /// <returns>A vector collection of all child property keys in the instance</returns>
    public abstract System.Collections.Generic.IReadOnlyList<string> GetPropertyKeys();
    
    /// <summary>
    /// Returns a pointer to the child property referenced by the given key. If the property key is not found, then
    /// a nullptr should be returned. In order to avoid the redundant boilerplate of creating the special entry
    /// for empty properties in a block accessor, just set the root EmptyValue variable as accessible via AECTypeIds.hpp
    /// and construct arrays, dicts and tables to have one item that is EmptyDataValue.
    /// </summary>
    /// <param name="key">The child property key</param>
    /// <returns>The raw pointer to the child property (which must inherit from DataValue)</returns>
    public abstract IValue GetProperty(string key);
  }
  
  /// <summary>
  /// Defines the complex binary reference abstract base class for FileValue
  /// </summary>
  public abstract class ComplexBinaryReferenceBase : ComplexSingleBase
  {
    /// <summary>
    /// Gets the binary data
    /// </summary>
    /// <returns>The byte array</returns>
    public abstract byte[] GetBytes();

    /// <summary>
    /// Gets an optional alternate hash for this binary data
    /// </summary>
    /// <returns>A string containing an alternate hash for this binary data</returns>
    public virtual string GetAlternateHash()
    {
      // Null means no alternate hash is given, not an empty one.
      return null;
    }
  }
  
  /// <summary>
  /// This is the intermediate abstract base class for all editable complex single values. It adds the set
  /// accessor to generic <see cref="ComplexSingleBase"/>.
  /// </summary>
  public abstract class EditableComplexSingleBase : ComplexSingleBase
  {
    /// <summary>
    /// Sets the child property by key using raw pointer access
    /// </summary>
    /// <param name="key">The child property key</param>
    /// <param name="value">The new child property value</param>
    public abstract void SetProperty(string key, IValue value);
  }
  
  /// <summary>
  /// This class is the abstract base class for arrays of complex data
  /// </summary>
  public abstract class ComplexArrayBase : IComplexValue
  {
    /// <inheritdoc />
    public abstract string GetTypeid();
    
    /// <inheritdoc />
    public CONTEXT_TYPE Context
    {
      // Array bases always report array context, whatever their element type.
      get { return CONTEXT_TYPE.CONTEXT_ARRAY; }
    }
    
    /// <summary>
    /// Gets the PropertyTypeInfo. If the property array element type has more than one typeid, but none of the parent typeids, then
    /// this defaults to a OneOf request.
    /// </summary>
    /// <returns>A PropertyTypeInfo instance</returns>
    public virtual PropertyTypeInfo GetTypeInfo()
    {
      // Describes the element type, not the array itself; concrete unless overridden.
      return PropertyTypeInfo.Concrete();
    }
    
    /// <summary>
    /// Returns the element at given index
    /// </summary>
    /// <param name="index">The index</param>
    /// <returns>The element at the given index</returns>
    public abstract ComplexSingleBase GetElement(int index);
    
    /// <summary>
    /// Gets the length of the array
    /// </summary>
    /// <returns>The number of elements in the array</returns>
    public abstract int GetLength();
  }

  /// <summary>
  /// This is the intermediate abstract base class for all editable complex arrays. It adds the AddElement
  /// accessor to generic <see cref="ComplexArrayBase"/>.
  /// </summary>
  public abstract class ComplexEditableArrayBase : ComplexArrayBase
  {
    /// <summary>
    /// Adds the specified element to the end of this array
    /// </summary>
    /// <param name="value">The new element</param>
    public abstract void AddElement(ComplexSingleBase value);
  }
  
  /// <summary>
  /// This class is the abstract base class for maps of complex data
  /// </summary>
  public abstract class ComplexMapBase : IComplexValue
  {
    /// <inheritdoc />
    public abstract string GetTypeid();

    /// <inheritdoc />
    public CONTEXT_TYPE Context
    {
      // Map bases always report map context.
      get { return CONTEXT_TYPE.CONTEXT_MAP; }
    }
    
    /// <summary>
    /// Gets the PropertyTypeInfo. If the property map element type has more than one typeid, but none of the parent typeids, then
    /// this defaults to a OneOf request.
    /// </summary>
    /// <returns>A PropertyTypeInfo instance</returns>
    public virtual PropertyTypeInfo GetTypeInfo()
    {
      // Describes the value type stored under each key; concrete unless overridden.
      return PropertyTypeInfo.Concrete();
    }
    
    /// <summary>
    /// Returns the element at the given key, or null if the key is not present.
    /// </summary>
    /// <param name="key">The key</param>
    /// <returns>The element at given key, or null if the key is not present.</returns>
    public abstract ComplexSingleBase GetElement(string key);
    
    /// <summary>
    /// Returns an unordered collection of all the keys of the map
    /// </summary>
    /// <returns>An unordered collection of all the keys of the map</returns>
    public abstract System.Collections.Generic.IReadOnlyList<string> GetKeys();
  }
  
  /// <summary>
  /// This is the intermediate abstract base class for all editable complex maps. It adds the AddElement
  /// accessor to generic <see cref="ComplexMapBase"/>.
  /// </summary>
  public abstract class EditableComplexMapBase : ComplexMapBase
  {
    /// <summary>
    /// Adds the complex value keyed by index or property name (for MAP_CONTEXT)
    /// </summary>
    /// <param name="key">The new element key</param>
    /// <param name="value">The new element</param>
    public abstract void AddElement(string key, ComplexSingleBase value);
  }
}
