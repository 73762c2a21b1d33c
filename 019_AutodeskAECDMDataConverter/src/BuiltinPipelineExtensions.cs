/*
 * Runs one revision through the pipeline's registered producer and composer and wraps the JSON in
 * a result keyed "revision". Both must be registered first, or the lookups throw
 * KeyNotFoundException.
 */
using Autodesk.AECDM.DataConverter.Abstractions;
using Autodesk.AECDM.DataConverter.Composer;
using Autodesk.AECDM.Revit.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using System.Linq;

namespace Autodesk.AECDM.DataConverter
{
    /// <summary>
    /// Class for Pipeline Extension with builtin producers and composers.
    /// </summary>
    public static class BuiltinPipelineExtensions
    {
        /// <summary>
        /// Produce the revision result
        /// </summary>
        /// <param name="pipeline"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        public static AECDataConverterResult ProduceRevisionResult(this AECDataConverterPipeline pipeline, IRevisionData source)
        {
            // The producer is looked up by interface, so it is either registered under exactly
            // this type or is the first registered type assignable to it.
            var revisionProducer = pipeline.GetProducer<ITraverseProducer<IRevisionData, AECDMRevisionEntity>>();
            var revisionComposer = pipeline.GetComposer<JsonRevisionComposer>();

            // Wraps the source in a one-element array, and First throws if the traversal yields
            // nothing.
            AECDMRevisionEntity revisionEntity = revisionProducer.Traverse(new IRevisionData[] { source }).First();
            return new AECDataConverterResult()
            {
                Status = revisionEntity != null,
                Key = "revision",
                Result = revisionComposer.Compose(revisionEntity),
            };
        }
    }
}
