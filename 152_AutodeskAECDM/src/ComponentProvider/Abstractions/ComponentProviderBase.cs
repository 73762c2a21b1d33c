using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.ComponentProvider.Abstractions;

/// <summary>
/// This is the abstract class automatically instantiated by
/// the framework, it's the link between the framework and
/// your custom component provider. By implementing the
/// abstract methods here, you gain the ability to write
/// hash based deliverables.
/// </summary>
/// <typeparam name="TSource">
/// Generally, the TSource is the generic RevitElement.
/// </typeparam>
public abstract class ComponentProviderBase<TSource> : IComponentProvider<TSource>
{
    /// <summary>
    /// This is populated by MEF from the launching assembly.
    /// </summary>
    [System.ComponentModel.Composition.Import]
    protected Microsoft.Extensions.Logging.ILogger Logger { get; set; }

    /// <summary>
    /// This must be implemented by your component provider and identifies
    /// the specific element type your component provider writes a component for.
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    public abstract bool ApplicableTo(TSource element);

    /// <summary>
    /// This must be implemented by your component provider and will be
    /// chosen only if ApplicableTo returns true.
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    public abstract ComplexSingleBase GetComponentFor(TSource element);

    /// <summary>
    /// This must be implemented by your component provider and
    /// returns the ID that informs the converter what type of
    /// component JSON should be generated.
    /// </summary>
    /// <returns></returns>
    public abstract string GetTypeId();

    /// <summary>
    /// This gets any subordinate components and is to be used when
    /// your component has references to other items not already
    /// output by other component providers based on their
    /// applicable to methods.
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    public virtual System.Collections.Generic.IList<IEntity> GetSubordinateElementsFor(TSource element)
    {
        return new System.Collections.Generic.List<IEntity>();
    }

    /// <summary>
    /// Do not implement this method as it is a lower level method used
    /// by the framework. This method asks your component provider to write
    /// any deliverables it will write to show up in the 
    /// output JSON/OBJ.
    /// </summary>
    /// <param name="builder"></param>
    public virtual void WriteToBatch(IEntityBatchBuilder<TSource> builder)
    {
        // The builder decides which source elements this provider sees and in what order; the
        // provider only filters them with ApplicableTo.
        var iterable = builder.GetBatchSourceFor(this);

        foreach (var source in iterable)
        {
            if (this.ApplicableTo(source))
            {
                // Starts as null so a provider exception skips AddComponent for this element
                // instead of adding a half-built component.
                ComplexSingleBase component = null;
                try
                {
                    component = this.GetComponentFor(source);
                }
                catch (System.Exception ex)
                {
                    // Only the exception message and type id are logged, and the loop goes on, so
                    // one failing element does not stop the batch.
                    Microsoft.Extensions.Logging.LoggerExtensions.LogError(Logger, $"Error in {GetTypeId()} for processing data for source element: {ex.Message}");
                }

                // A provider may return null on purpose to add no component while still adding
                // subordinate entities.
                if (component is not null)
                {
                    builder.AddComponent(source, component);
                }

                // Subordinate entities are gathered even when GetComponentFor threw or returned
                // null, and any exception here is not caught and ends the whole batch.
                var entities = this.GetSubordinateElementsFor(source);

                // Overrides may return null; null is treated like an empty list.
                if (entities is not null)
                {
                    foreach (var entity in entities)
                    {
                        // Each entity is tied to the source element that produced it, not to the
                        // component.
                        builder.AddEntity(source, entity);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Do not implement this method as it is a lower level method used
    /// by the framework. This methods asks the component provider if it is
    /// finished writing items to the batch and if any cleanup needs to occur.
    /// Cleanup happens in the DataConverter.
    /// </summary>
    public virtual void Finish()
    {
    }
}
