using System.Collections.Generic;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.ComponentProvider.Abstractions;

/// <summary>
/// A subinterface which provides a low-level interface functionality of the
/// entity batch builder to those providing basic components. This interface is only available
/// in early and late stages of the native C++ converter (when it is running iteration zero or two)
/// and never during iteration 1; you probably want the 
/// IComponentProviderFilter:IsAllowed to prevent messing
/// with entities, etc. when the requisite iteration step is not performed.
/// </summary>
/// <typeparam name="TElementSource"></typeparam>
public interface IEntityBatchBuilder<TElementSource>
{
    /// <summary>
    /// This is used to allow component providers to move along its batch source
    /// at its own rate.
    /// </summary>
    /// <param name="componentProvider"></param>
    /// <returns></returns>
    IEnumerable<TElementSource> GetBatchSourceFor(IComponentProvider<TElementSource> componentProvider);

    /// <summary>
    /// Used by a component provider to write a completed component.
    /// </summary>
    /// <param name="sourceElement"></param>
    /// <param name="component"></param>
    void AddComponent(TElementSource sourceElement, ComplexSingleBase component);

    /// <summary>
    /// Used to write off additional entities that should be included in the output.
    /// It is the responsibility of the component provider to make sure that other items
    /// that reference these outputs are correct. Do not forget the hash is stored directly
    /// on the entity, the component write the hash into the output (if it so chooses; some component types like
    /// mesh components will override the hash itself).
    /// </summary>
    /// <param name="sourceElement"></param>
    /// <param name="subordinate"></param>
    void AddEntity(TElementSource sourceElement, IEntity subordinate);
}
