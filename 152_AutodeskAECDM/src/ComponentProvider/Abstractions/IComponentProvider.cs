using System.Collections.Generic;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.ComponentProvider.Abstractions;

/// <summary>
/// This is the lower level interface but the one most
/// component providers should use due to the additional 
/// hash based methods.
/// </summary>
/// <typeparam name="TSource"></typeparam>
public interface IComponentProvider<TSource>
{
    /// <summary>
    /// This method is called by System Frameworks that need to write off
    /// components to the provided batch builder.
    /// </summary>
    /// <param name="builder"></param>
    void WriteToBatch(IEntityBatchBuilder<TSource> builder);

    /// <summary>
    /// This gets any subordinate components and is to be used when
    /// your component has references to other items not already
    /// output by other component providers based on their
    /// applicable to methods.
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    IList<IEntity> GetSubordinateElementsFor(TSource element);

    /// <summary>
    /// This method will be called by the System Framework when your component provider
    /// was deemed as ApplicableTo and typically is used to write off new simple components
    /// that are required to be created as a result of the ApplicableTo condition.
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    ComplexSingleBase GetComponentFor(TSource element);

    /// <summary>
    /// This method must return the typeId that will be used to
    /// find the correct composer in the ComposerFactory.
    /// </summary>
    /// <returns></returns>
    string GetTypeId();

    /// <summary>
    /// This must be implemented and will be checked to see if this provider
    /// is applicable using the GetComponentFor method.
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    bool ApplicableTo(TSource element);

    /// <summary>
    /// This method is called when the framework host no longer needs
    /// the provider. We do not dispose the underlying IComponentProvider because
    /// it may be pooled by the host.
    /// </summary>
    void Finish();
}
