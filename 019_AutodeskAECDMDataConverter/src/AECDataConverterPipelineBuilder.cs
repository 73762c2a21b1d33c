using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.Schema.SchemaRepository;
using Autodesk.AECDM.DataConverter.Composer;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Microsoft.Extensions.Logging;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using static Autodesk.AECDM.DataConverter.Composer.JsonComposition;

namespace Autodesk.AECDM.DataConverter
{
    /// <summary>
    /// Builder class of Pipeline
    /// </summary>
    public class AECDataConverterPipelineBuilder
    {
        /// <summary>
        /// Assigned only by RunInRevitContextMode or RunInRevitlessMode, one of which must be
        /// called before the other With methods and before Build.
        /// </summary>
        private AECDataConverterPipeline _pipeline;
        /// <summary>
        /// Stays null in Revitless mode, so WithRevitElementProducersAndComposers then fails when
        /// it reads the identity provider.
        /// </summary>
        private RevitContext _revitContext;
        private IParameterUtilProxy _parameterUtil;
        private readonly ILogger<AECDataConverterPipelineBuilder> _logger;

        /// <summary>
        /// Producers and composers are queued here and only handed to the pipeline in Build, in the
        /// order they were added.
        /// </summary>
        private List<KeyValuePair<Type, ITraverseProducer>> _producers = new List<KeyValuePair<Type, ITraverseProducer>>();
        private List<KeyValuePair<Type, IJsonComposer>> _composers = new List<KeyValuePair<Type, IJsonComposer>>();

        /// <summary>
        /// Initializes a new instance of the AECDataConverterPipelineBuilder class with the specified logger.
        /// </summary>
        /// <param name="logger">The logger to be used within the builder.</param>
        public AECDataConverterPipelineBuilder(ILogger<AECDataConverterPipelineBuilder> logger)
		{
            _logger = logger;
        }

        /// <summary>
        /// Initializes the pipeline for running in the Revit context using the specified Revit context.
        /// </summary>
        /// <param name="schemaRepo">An instance of ISchemaRepository used for all Entity and Component type reference lookups</param>
        /// <param name="revitContext">The Revit context to use for pipeline execution. Cannot be null.</param>
        /// <param name="paramterUtil">The parameter utility to use for pipeline execution. Cannot be null.</param>
        /// <returns>The current AECDataConverterPipelineBuilder instance for method chaining.</returns>
        /// <exception cref="InvalidOperationException">Thrown if revitContext or paramterUtil is null.</exception>
        public AECDataConverterPipelineBuilder RunInRevitContextMode(ISchemaRepository schemaRepo, RevitContext revitContext, IParameterUtilProxy paramterUtil)
        {
            // Both Revit dependencies are checked before a context is created, so a failure leaves
            // the builder without a pipeline.
            _revitContext = revitContext ?? throw new InvalidOperationException($"{nameof(revitContext)} is not initialized. Please use RunInRevitlessMode() to run in Revitless mode.");
            _parameterUtil = paramterUtil ?? throw new InvalidOperationException($"{nameof(paramterUtil)} is not initialized. Please use RunInRevitlessMode() to run in Revitless mode.");
            _logger.LogInformation("Run in revit context mode");
            // Each call builds a new pipeline; one created by an earlier mode call is replaced
            // without being disposed.
            PipelineContext context = new PipelineContext(_revitContext, schemaRepo, _parameterUtil, _logger);
            _pipeline = new AECDataConverterPipeline(context);
            return this;
        }

        /// <summary>
        /// Configures the pipeline to execute in "Revitless" mode. (all data created by AECDM API only)
        /// </summary>
        /// <param name="schemaRepo">An instance of ISchemaRepository used for all Entity and Component type reference lookups</param>
        /// <returns>The current <see cref="AECDataConverterPipelineBuilder"/> instance, enabling fluent configuration of the pipeline.</returns>
        public AECDataConverterPipelineBuilder RunInRevitlessMode(ISchemaRepository schemaRepo)
        {
            _logger.LogInformation("Run in revitless mode");
            PipelineContext context = new PipelineContext(schemaRepo, _logger);
            _pipeline = new AECDataConverterPipeline(context);
            return this;
        }

        /// <summary>
        /// Configures the pipeline to use the specified producer instance for handling data traversal. 
        /// Only add the producer if producer-specific features are needed.
        /// </summary>
        /// <typeparam name="TProducer">The type of the producer to associate with the pipeline. Must implement ITraverseProducer.</typeparam>
        /// <param name="producer">The producer instance to be registered in the pipeline. Cannot be null.</param>
        /// <returns>The current AECDataConverterPipelineBuilder instance for fluent chaining.</returns>
        /// <exception cref="ArgumentNullException">Thrown if producer is null.</exception>
        public AECDataConverterPipelineBuilder WithProducer<TProducer>(TProducer producer)
           where TProducer : class, ITraverseProducer
        {
            if (producer == null)
            {
                throw new ArgumentNullException(nameof(producer), "Producer cannot be null");
            }
            // Keyed by the type argument, so adding two producers with the same type argument
            // makes Build throw on the second.
            _producers.Add(new KeyValuePair<Type, ITraverseProducer>(typeof(TProducer), producer));
            return this;
        }

        /// <summary>
        /// If IComponentProvider&lt;TSource&gt; is not registered before calling build, 
        /// then providers will be attached when calling AddProducer.
        /// If EntityProviders/ComponentProviders need to be instantiated/initialized before build,
        /// call WithComponentProvider for all providers that need to be initialized.
        /// </summary>
        /// <typeparam name="TSource">The source type used by the component provider.</typeparam>
        /// <param name="provider">The component provider instance to register with the pipeline.</param>
        /// <returns>The current <see cref="AECDataConverterPipelineBuilder"/> instance to support fluent configuration.</returns>
        public AECDataConverterPipelineBuilder WithComponentProvider<TSource>(IComponentProvider<TSource> provider)
        {
            // The provider is added to the live container at once, not queued, so it is available
            // when Build attaches providers to producers.
            CompositionBatch compositionBatch = new CompositionBatch();
            compositionBatch.AddExportedValue(provider);
            // Needs a pipeline with a container, which exists only after a mode call with a
            // context whose catalog setup did not throw.
            _pipeline.Container.Compose(compositionBatch);
            return this;
        }

        /// <summary>
        /// Add a composer
        /// </summary>
        /// <param name="composer"></param>
        /// <returns></returns>
        public AECDataConverterPipelineBuilder WithComposer<TComposer>(TComposer composer)
            where TComposer : IJsonComposer
        {
            // No null check here; a null composer is rejected only later, by AddComposer during
            // Build.
            _composers.Add(new KeyValuePair<Type, IJsonComposer>(typeof(TComposer), composer));
            return this;
        }

        /// <summary>
        /// Configures the pipeline to use a multithreaded Revit element producer and a JSON element composer for exporting Revit data.
        /// 
        /// Element producer and composer is responsible for Revit parameters.
        /// </summary>
        /// <param name="componentProviderFilter">The filter to apply when selecting component providers to produce element components</param>
        /// <param name="entityProviderFilter">The filter to apply when selecting entity providers to produce element entities</param>
        /// <returns>The current AECDataConverterPipelineBuilder instance for fluent chaining.</returns>
        public AECDataConverterPipelineBuilder WithRevitElementProducersAndComposers(IComponentProviderFilter componentProviderFilter, IEntityProviderFilter entityProviderFilter)
        {
            // The element producer is queued before the pure-id producer, so its providers are
            // attached first in Build.
            var revitElementProducer = new RevitElementProducer(_logger, _revitContext, componentProviderFilter, entityProviderFilter);
            this.WithProducer<RevitElementProducer>(revitElementProducer);

            // Get idProvider for pureIdProducer
            IIdentityProvider identityProvider = _revitContext.IdentityProvider;

            // Create RevitPureIdProducer by Revit.
            var revitPureIdProducer = new RevitPureIdProducer(_logger, _revitContext.ExportMetrics, identityProvider);
            this.WithProducer<RevitPureIdProducer>(revitPureIdProducer);

            var revitElementComposer = new JsonElementComposer(_logger, _revitContext.ExportMetrics);
            // Bind the BinaryStore from the pipeline context so that images
            // are composed once and stored for later export
            revitElementComposer.BinaryStore = _pipeline.Context.BinaryStore;
            this.WithComposer(revitElementComposer);

            return this;
        }

        /// <summary>
        /// Configures the pipeline to use a Revit RevisionProducer and JsonRevision composer for exporting Revit revision data.
        /// </summary>
        /// <param name="filter">The filter to apply to the component providers when producing revision data.</param>
        /// <returns>The current <see cref="AECDataConverterPipelineBuilder"/> instance for fluent chaining.</returns>
        public AECDataConverterPipelineBuilder WithRevisionProducerAndComposers(IComponentProviderFilter filter)
        {
            // This producer receives no logger-side Revit context, so it works from the revision
            // data alone.
            var revisionProducer = new RevisionProducer(_logger, null, filter);
            this.WithProducer<RevisionProducer>(revisionProducer);

            var revisionComposer = new JsonRevisionComposer();
            this.WithComposer(revisionComposer);

            return this;
        }

        /// <summary>
        /// Build the pipeline and bind producer, composer resources.
        /// </summary>
        /// <returns></returns>
        public AECDataConverterPipeline Build()
        {
            foreach (var producer in _producers)
            {
                // AddProducer attaches providers and registers component composers, so producers
                // are added before composers get the factory below.
                _pipeline.AddProducer(producer.Key, producer.Value);
            }
            foreach (var composer in _composers)
            {
                if (composer.Value is JsonElementComposer jsonElementComposer)
                {
                    // Element composers share the pipeline factory, which at this point already
                    // holds the composers registered by the producers' providers.
                    jsonElementComposer.ComponentComposerFactory = _pipeline.ComponentComposers;
                }
                _pipeline.AddComposer(composer.Key, composer.Value);
            }
            return _pipeline;
        }
    }
}
