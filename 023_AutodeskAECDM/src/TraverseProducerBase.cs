using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.DataTransmitter.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;

namespace Autodesk.AECDM
{
    public interface IEntityFactory<TSource>
    {
        /// <summary>
        /// Creates an entity based on the element provides and the components provided. Typically instantiates the base type of the desired output, and initializes it based on the components provided.
        /// </summary>
        /// <param name="source">Native object from which this entity derives.</param>
        /// <param name="components">Components which are to be written to the provisional entity.</param>
        /// <returns>Entity to be added to the traversal output.</returns>
        IEntity CreateEntity(TSource source, IDictionary<string, ComplexSingleBase> components);
    }

    public delegate bool EntityFilter(IEntity entity);

    public interface ITraverseProducer<TSource, TOutputEntity> : ITraverseProducer where TOutputEntity : IEntity
    {
        EntityFilter FilterEntities { get; set; }

        IEnumerable<TOutputEntity> Traverse(IEnumerable<TSource> source);
    }

    public interface ITraverseProducer
    {
        IEnumerable<object> AttachApplicableProviders(CompositionContainer container);

        IEnumerable<object> AttachApplicableEntityProviders(CompositionContainer container);

        void Finish();
    }

    /// <summary>
    /// Base for producers that turn source elements into output entities. Batches run through
    /// component providers first, then assembly, then entity providers.
    /// </summary>
    public abstract class TraverseProducerBase<TSource, TOutputEntity> : ITraverseProducer<TSource, TOutputEntity>, IEntityFactory<TSource> where TOutputEntity : IEntity
    {
        public abstract IEntity CreateEntity(TSource source, IDictionary<string, ComplexSingleBase> components);

        /// <summary>
        /// Logger instance to log messages.
        /// </summary>
        public ILogger Logger { get; }

        /// <summary>
        /// Gets the Metrics object to record export information.
        /// </summary>
        public IExportMetrics ExportMetrics { get; }

        /// <summary>
        /// Gets/sets delegate to filter output entities
        /// </summary>
        public EntityFilter FilterEntities { get; set; }

        public List<IComponentProvider<TSource>> ComponentProviders { get; } =
            new List<IComponentProvider<TSource>>();

        public List<IEntityProvider<TSource>> EntityProviders { get; } = 
            new List<IEntityProvider<TSource>>();

        /// <summary>
        /// Used to filter which component providers are scheduled. Default is to allow everything.
        /// </summary>
        protected IComponentProviderFilter ComponentProviderFilter { get; }

        /// <summary>
        /// Used to filter which entity providers are scheduled. Default is to allow everything.
        /// </summary>
        protected IEntityProviderFilter EntityProviderFilter { get; set; }

        /// <summary>
        /// Instance that collects elements that have been extracted by ICategoryInstanceProducies and that will need to be processed next.
        /// </summary>
        protected IDependencyCollector DependencyCollector { get; }

        /// <summary>
        /// Profiling information for how many candidates have been extracted through dependencies.
        /// </summary>
        protected int CandidateCount { get; set; }

        public int LongProducingThreshold { get; set; } = 500;

        public int BatchSize { get; set; } = 100;

        /// <summary>
        /// The logger is required. Metrics and the dependency collector may be null, and every use
        /// checks for that. A null filter means all providers are allowed.
        /// </summary>
        protected TraverseProducerBase(ILogger logger, IExportMetrics exportMetrics, IComponentProviderFilter componentProviderFilter, IEntityProviderFilter entityProviderFilter, IDependencyCollector dependencyCollector)
        {
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            ExportMetrics = exportMetrics;
            ComponentProviderFilter = componentProviderFilter ?? new AllowAllComponentFilter();
            EntityProviderFilter = entityProviderFilter ?? new AllowAllEntityFilter();
            DependencyCollector = dependencyCollector;
        }

        /// <summary>
        /// Returns true if the source should be allowed to be processest by producers.
        /// </summary>
        /// <param name="source">The source element that is about to be processed.</param>
        /// <returns>False to exclude from traversal.</returns>
        protected virtual bool IsSourceAllowed(TSource source)
        {
            return true;
        }

        /// <summary>
        /// Commences the traversal by invoking all registered component providers, initiating the process to produce output entities. It subsequently harvests all entities from the batch builder.
        /// </summary>
        /// <param name="source">The sequence of source objects to be traversed and transformed into entities.</param>
        /// <returns>The sequence of assembled entities</returns>
        public virtual IEnumerable<TOutputEntity> Traverse(IEnumerable<TSource> source)
        {
            if (source == null)
                yield break;

            var batchBuilders = CreateBuilders(source, BatchSize); // Collect elements for processing and group them in batch

            foreach (var batchBuilder in batchBuilders)
            {
                // Every component provider must write to the batch before AssembleEntities,
                // because assembly reads what they wrote.
                foreach (var ccProvider in ComponentProviders)
                {
                    var typeId = ccProvider.GetTypeId();
                    // The time limit grows with the batch size. With the defaults it is 100 × 500
                    // = 50000.
                    using (new DiagnosticSession($"Produce batch by {typeId}", BatchSize * LongProducingThreshold, Logger, 
                        (ms)=>
                        {
                            ExportMetrics?.LogComponentProviderDuration(typeId, ms);
                        }
                        ))
                    {
                        ccProvider.WriteToBatch(batchBuilder);
                    }
                }

                // Only entities of type TOutputEntity are yielded. Others from assembly are
                // dropped here.
                var entities = batchBuilder.AssembleEntities(this).OfType<TOutputEntity>();

                foreach(var e in entities)
                {
                    // A null FilterEntities lets every entity through.
                    if (FilterEntities == null || FilterEntities(e))
                        yield return e;
                }

                // Subordinates are read only after assembly, so they come after the batch's main
                // entities in the output.
                var subordinates = batchBuilder.GetSubordinates();
                foreach(var co in subordinates)
                {
                    if (co is TOutputEntity)
                    {
                        var entity = (TOutputEntity)co;
                        if (FilterEntities == null || FilterEntities(entity))
                            yield return entity;
                    }
                }

                // Entity providers receive the batch's sources only after its component entities
                // have been yielded.
                foreach (var entityProvider in EntityProviders)
                {
                    var entliencesCollectedFromSources = entityProvider.GetEntitiesForElements(batchBuilder.GetSources());
                    // A provider may return null for a batch. That provider then adds nothing.
                    if (entliencesCollectedFromSources != null)
                    {
                        foreach (var cc in entliencesCollectedFromSources)
                        {
                            if (cc is TOutputEntity)
                            {
                                var entity = (TOutputEntity)cc;
                                if (FilterEntities == null || FilterEntities(cc))
                                    yield return entity;
                            }
                        }
                    }

                }



            }
        }

        /// <summary>
        /// Partitions the sequence into batches, where dependencies of each batch are resolved together. 
        /// Dependent elements are re-partitioned and processed in a batch at a time until no dependencies remain,
        /// Note that this method is lazy evaluated and operates in a streaming fashion.
        /// </summary>
        /// <param name="sequence">Iterable of entities</param>
        /// <param name="batchSize">Number of entities to take to form a batch.</param>
        /// <returns></returns>
        private IEnumerable<EntityBatchBuilder<TSource>> CreateBuilders(IEnumerable<TSource> sequence, int batchSize)
        {

            foreach (var builder in CreateBuildersImpl(sequence, batchSize))
                yield return builder;

            // Without a DependencyCollector, only the input sequence is batched. Cast throws
            // InvalidCastException during enumeration if a collected element is not a TSource.
            var deps = DependencyCollector?.GetDependentElements().Cast<TSource>();
            // The loop ends only when the collector returns an empty sequence. A collector that
            // keeps returning elements keeps the traversal running.
            while (deps != null && deps.Any())
            {
                // CandidateCount adds up over every dependency round and is never reset here.
                CandidateCount += deps.Count();
                foreach (var b in CreateBuildersImpl(deps, batchSize))
                    yield return b;

                deps = DependencyCollector.GetDependentElements().Cast<TSource>();
            }
        }

        private IEnumerable<EntityBatchBuilder<TSource>> CreateBuildersImpl(IEnumerable<TSource> sequence, int batchSize)
        {
            // A zero or negative batch size is treated as 1, so every element becomes its own
            // batch.
            if (batchSize <= 0)
                batchSize = 1;

            List<TSource> subSet = new List<TSource>(batchSize);

            foreach (var obj in sequence)
            {
                // Null elements are recorded as skipped and are not counted. Elements rejected by
                // IsSourceAllowed are neither counted nor recorded.
                if (obj == null)
                {
                    ExportMetrics?.AddSkippedElement("Null Element", "InvalidElementId");
                    continue;
                }

                if (!IsSourceAllowed(obj))
                    continue;

                ExportMetrics?.CountElement();
                subSet.Add(obj);

                // With 250 allowed elements and a batch size of 100, this gives batches of 100,
                // 100 and 50.
                if (subSet.Count >= batchSize)
                {
                    yield return new EntityBatchBuilder<TSource>(subSet);
                    // A new list is started instead of clearing the old one, so the list passed to
                    // the yielded builder does not change afterwards.
                    subSet = new List<TSource>(batchSize);
                }
            }

            // return the last batch
            if (subSet.Count > 0)
                yield return new EntityBatchBuilder<TSource>(subSet);
        }

        /// <summary>
        /// Searches the sequence in the container for component providers, adds them to be scheduled in provider group. Returns the sequence added.
        /// </summary>
        /// <param name="container">Container with composable parts</param>
        /// <returns>Sequence of types of applicable component providers.</returns>
        public IEnumerable<object> AttachApplicableProviders(CompositionContainer container)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            var providers = container.GetExports<IComponentProvider<TSource>>().Select((e) => e.Value);

            foreach (var cProvider in providers)
            {
                // Excluded providers are logged, not added, and not returned.
                if (!ComponentProviderFilter.IsAllowed(cProvider))
                {
                    var msg = $"Provider for {cProvider.GetTypeId()} excluded by componentProviderFilter.";
                    Logger.LogInformation(msg);
                    continue;
                }

                ComponentProviders.Add(cProvider);
                yield return cProvider;
            }

        }
        /// <summary>
        /// Searches the sequence in the container for entity providers, adds them to be scheduled in provider group. Returns the sequence added.
        /// </summary>
        /// <param name="container">Container with composable parts</param>
        /// <returns>Sequence of applicable entity providers.</returns>
        public IEnumerable<object> AttachApplicableEntityProviders(CompositionContainer container)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));

            var providers = container.GetExports<IEntityProvider<TSource>>().Select((e) => e.Value);
            foreach (var provider in providers)
            {
                if (!EntityProviderFilter.IsAllowed(provider))
                {
                    var msg = $"Entity provider for {provider.GetFeatureId()} excluded by entityProviderFilter.";
                    Logger.LogInformation(msg);
                    continue;
                }
                EntityProviders.Add(provider);
                yield return provider;
            }
        }

        /// <summary>
        /// Only component providers get Finish. Entity providers are not notified.
        /// </summary>
        public virtual void Finish()
        {
            foreach (var provider in ComponentProviders)
                provider.Finish();
        }

        protected virtual bool IsComponentApplicableTo(IComponentProvider<TSource> componentProvider, TSource source)
        {
            return true;
        }
    }
}
