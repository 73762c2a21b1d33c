namespace Autodesk.AECDM.TraversalAPI.Abstractions
{
  /// <summary>
  /// Defines the possible instance contexts for a value
  /// </summary>
  public enum CONTEXT_TYPE
  {
    /// <summary>
    /// The single context type identifier
    /// </summary>
    CONTEXT_SINGLE,
    /// <summary>
    /// The array context type identifier
    /// </summary>
    CONTEXT_ARRAY,
    /// <summary>
    /// The map context type identifier
    /// </summary>
    CONTEXT_MAP
  }
  
  /// <summary>
  /// Defines the interface for all traversal API values
  /// </summary>
  public interface IValue
  {
    /// <summary>
    /// Gets the context type
    /// </summary>
    CONTEXT_TYPE Context { get; }

    /// <summary>
    /// Get the globally defined unique type identifier. This typeid is used to determine type information for
    /// polymorphism and also by composition layers to determine which properties they can handle.
    /// </summary>
    /// <returns>The type id</returns>
    string GetTypeid();
  }
}
