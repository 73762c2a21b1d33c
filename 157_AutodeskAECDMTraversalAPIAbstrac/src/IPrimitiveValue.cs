using System.Collections.Generic;

namespace Autodesk.AECDM.TraversalAPI.Abstractions
{
  /// <summary>
  /// All primitive data types are enumerated here. This type is used by <see cref="IPrimitiveValue.GetPrimitiveType"/>.
  /// </summary>
  public enum PrimitiveDataType
  {
    /// <summary>
    /// Signed and unsigned integer widths in pairs, from 8 to 64 bits.
    /// </summary>
    Int8,
    Uint8,
    Int16,
    Uint16,
    Int32,
    Uint32,
    Int64,
    Uint64,
    /// <summary>
    /// Float32 and Float64 are single and double precision floating point.
    /// </summary>
    Float32,
    Float64,
    String,
    DateTime,
    Bool,
    Enum,
    Uri,
    /// <summary>
    /// Null and None are distinct members, so code matching on this enum must handle both.
    /// </summary>
    Null,
    None
  }
  
  /// <summary>
  /// Defines the interface for all primitive traversal API values
  /// </summary>
  public interface IPrimitiveValue : IValue
  {
    /// <summary>
    /// Gets the primitive data type of the value
    /// </summary>
    /// <returns>The primitive data type</returns>
    PrimitiveDataType GetPrimitiveType();
  }
  
  /// <summary>
  /// This class is the abstract base class for single fixed value properties
  /// </summary>
  public abstract class PrimitiveSingleBase : IPrimitiveValue
  {
    /// <inheritdoc />
    public abstract PrimitiveDataType GetPrimitiveType();
    
    /// <inheritdoc />
    public abstract string GetTypeid();
    
    /// <inheritdoc />
    public CONTEXT_TYPE Context
    {
      // Single primitive values always report single context.
      get { return CONTEXT_TYPE.CONTEXT_SINGLE; }
    }
    
    /// <summary>
    /// Gets the value of primitive type T in this instance
    /// </summary>
    /// <typeparam name="T">The type of data</typeparam>
    /// <returns>Value of type T</returns>
    public abstract T GetValue<T>();
  }

  /// <summary>
  /// This class is the abstract base class for all primitive array properties
  /// </summary>
  public abstract class PrimitiveArrayBase : IPrimitiveValue
  {
    /// <inheritdoc />
    public abstract PrimitiveDataType GetPrimitiveType();
    
    /// <inheritdoc />
    public abstract string GetTypeid();
    
    /// <inheritdoc />
    public CONTEXT_TYPE Context
    {
      // Primitive arrays always report array context; GetValue returns the whole list, not one
      // element.
      get { return CONTEXT_TYPE.CONTEXT_ARRAY; }
    }
    
    /// <summary>
    /// Gets the values of primitive type T in this instance
    /// </summary>
    /// <typeparam name="T">The type of data</typeparam>
    /// <returns>Vector of values of type T</returns>
    public abstract IReadOnlyList<T> GetValue<T>();
  }

  /// <summary>
  /// This class is the abstract base class for all primitive map properties
  /// </summary>
  public abstract class PrimitiveMapBase : IPrimitiveValue
  {
    /// <inheritdoc />
    public abstract PrimitiveDataType GetPrimitiveType();
    
    /// <inheritdoc />
    public abstract string GetTypeid();
    
    /// <inheritdoc />
    public CONTEXT_TYPE Context
    {
      // Primitive maps always report map context; GetValue returns all entries keyed by string.
      get { return CONTEXT_TYPE.CONTEXT_MAP; }
    }
    
    /// <summary>
    /// Gets the values of primitive type T in this instance
    /// </summary>
    /// <typeparam name="T">The type of data</typeparam>
    /// <returns>A dictionary of values of type T</returns>
    public abstract IReadOnlyDictionary<string, T> GetValue<T>();
  }
}
