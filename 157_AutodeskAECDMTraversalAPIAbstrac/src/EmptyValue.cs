/*
 * A placeholder value that reports a single context and an empty typeid, reachable only through
 * IValue.
 */
namespace Autodesk.AECDM.TraversalAPI.Abstractions
{
  public sealed class EmptyValue : IValue
  {
    CONTEXT_TYPE IValue.Context => CONTEXT_TYPE.CONTEXT_SINGLE;
    
    string IValue.GetTypeid() => string.Empty;
  }
}
