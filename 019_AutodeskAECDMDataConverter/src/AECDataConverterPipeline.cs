using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.DataConverter.Composer;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataConverter
{
    /// <summary>
    /// Represents a pipeline for converting AEC data, managing producers, composers, and context for data conversion
    /// operations.
    /// </summary>
    public class AECDataConverterPipeline : IDisposable
    {
        // Producer type as key
        private Dictionary<Type, ITraverseProducer> _producers = new Dictionary<Type, ITraverseProducer>();

        // Composer type as key
        private Dictionary<Type, IJsonComposer> _composers = new Dictionary<Type, IJsonComposer>();
        public CompositionContainer Container { get; private set; }

        /// <summary>
        /// Context shared by the pipeline.
        /// </summary>
        public PipelineContext Context { get; }

        /// <summary>
        /// Gets the factory used to create and manage JSON component composer instances.
        /// </summary>
        public Composer.JsonComponentComposerFactory ComponentComposers { get; } = 
            new JsonComponentComposerFactory();

        /// <summary>
        /// Initializes a new instance of the <see cref="AECDataConverterPipeline"/> class with the specified
        /// context.
        /// </summary>
        /// <param name="context">The context to be used by the pipeline.</param>
        public AECDataConverterPipeline(PipelineContext context)
        {
            // A null context is kept as is, and then no container is built, so Container stays
            // null and the metrics calls below are skipped through the null-conditional operators.
            Context = context;

            // The plug-in folder is the folder holding this assembly, so providers and composers
            // must be deployed next to it.
            string assemblyFolder = Path.GetDirectoryName(this.GetType().Assembly.Location);
            if (context != null && Directory.Exists(assemblyFolder))
            {
                // ComposeParts satisfies the imports declared on the context from the whole
                // catalog; a single part that cannot be composed fails the entire directory
                // catalog, which is why the per-assembly fallback follows.
                try
                {
                    // Try first with DirectoryCatalog
                    var catalog = new DirectoryCatalog(assemblyFolder, "Autodesk.*.dll");
                    Container = new CompositionContainer(catalog);
                    AttributedModelServices.ComposeParts(Container, context);
                }
                catch (Exception ex) when (ex is CompositionException || ex is ReflectionTypeLoadException ||
                                           ex is TypeLoadException || ex is FileNotFoundException || ex is FileLoadException)
                {
                    // If that fails due to missing dependencies, use AssemblyCatalog directly
                    try
                    {
                        var aggregateCatalog = new AggregateCatalog();
                        // The same file pattern as the directory catalog, but each assembly is
                        // loaded on its own so one bad file does not stop the rest.
                        string[] dlls = Directory.GetFiles(assemblyFolder, "Autodesk.*.dll");
                        foreach (var dll in dlls)
                        {
                            try
                            {
                                // Assemblies whose file name contains this text are never put into
                                // the fallback catalog.
                                if (Path.GetFileName(dll).Contains("GeometryConversion"))
                                {
                                    continue;
                                }

                                // Creating an AssemblyCatalog loads the file, so a load failure is
                                // thrown here and caught below.
                                var assemblyCatalog = new AssemblyCatalog(dll);
                                aggregateCatalog.Catalogs.Add(assemblyCatalog);
                            }
                            catch (Exception)
                            {
                                // Skip assemblies that can't be loaded due to missing dependencies
                                continue;
                            }
                        }
                        Container = new CompositionContainer(aggregateCatalog);
                        AttributedModelServices.ComposeParts(Container, context);
                    }
                    catch (Exception)
                    {
                        // Last resort: an empty container with no parts, so later attach and
                        // compose calls still have a container to work against, and the context
                        // imports stay unsatisfied.
                        Container = new CompositionContainer();
                    }
                }
            }
        }

        /// <summary>
        /// Adds a producer instance to the collection of producers, mapping it to its runtime type.
        /// </summary>
        /// <typeparam name="TProducer">The type of producer to add. Must implement ITraverseProducer.</typeparam>
        /// <param name="producer">The producer instance to add. Cannot be null.</param>
        public void AddProducer<TProducer>(TProducer producer) where TProducer : ITraverseProducer
        {
            // The key is the compile-time type argument, not the runtime type, so a producer added
            // as an interface is looked up under that interface.
            AddProducer(typeof(TProducer), producer);
        }

        /// <summary>
        /// Add instance to result
        /// </summary>
        /// <param name="type"></param>
        /// <param name="producer"></param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="InvalidOperationException"></exception>
        public void AddProducer(Type type, ITraverseProducer producer)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type), "Type cannot be null");
            }
            if (producer == null)
            {
                throw new ArgumentNullException(nameof(producer), "Producer cannot be null");
            }
            // One producer per key type; a second add throws instead of replacing, so producers
            // are never attached twice.
            if (_producers.ContainsKey(type))
            {
                throw new InvalidOperationException($"Producer for type {type} is already added.");
            }
            _producers[type] = producer;

            // Metrics record the concrete runtime type, while the dictionary key may be an
            // interface or base type.
            var producerType = producer.GetType();
            // Setting up metrics
            Context?.ExportMetrics?.AddComponentVersion(producerType.FullName, producerType.Assembly.GetName().Version);

            // Attach applicable providers to the producer and register component composers
            IEnumerable<object> applicableProviders = producer.AttachApplicableProviders(Container);
            // Only providers that carry the required-composer attribute register a composer; the
            // others are attached without one.
            foreach (var provider in applicableProviders)
            {
                // Register the component composers required by providers
                var requiredComposer = provider.GetType().GetCustomAttribute<Autodesk.AECDM.RevitComponentProvider.RequiredComponentComposerAttribute>();
                if (requiredComposer != null)
                {
                    ComponentComposers.Register(requiredComposer.Id, requiredComposer.ComposerType);
                }
            }

            // Attach applicable entity providers to the producer and register entity versions
            IEnumerable<object> applicableEntityProviders = producer.AttachApplicableEntityProviders(Container);
            foreach (var provider in applicableEntityProviders)
            {
                Type providerType = provider.GetType();
                // Register component versions for providers
                Context?.ExportMetrics?.AddComponentVersion(providerType.FullName, providerType.Assembly.GetName().Version);
            }
        }

        /// <summary>
        /// Get the instance of TProducer in the collection.
        /// </summary>
        /// <typeparam name="TProducer"></typeparam>
        /// <returns></returns>
        /// <exception cref="KeyNotFoundException">When the instance of TProducer is not found</exception>
        public TProducer GetProducer<TProducer>() where TProducer : ITraverseProducer
        {
            // An exact key match wins over an assignable one.
            if (_producers.TryGetValue(typeof(TProducer), out var instance))
            {
                return (TProducer)instance;
            }
            // Fall back to a producer registered under an assignable type
            var matching = _producers.Where(pair => typeof(TProducer).IsAssignableFrom(pair.Key));
            if (matching.Any())
            {
                // An assignable key implies the registered instance is of that key type, so this
                // cast cannot fail.
                return (TProducer)matching.First().Value;
            }

            throw new KeyNotFoundException($"No producer found for type {typeof(TProducer)}.");
        }

        /// <summary>
        /// Add instance to the pipeline
        /// </summary>
        /// <typeparam name="TComposer"></typeparam>
        /// <param name="composer"></param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="InvalidOperationException"></exception>
        public void AddComposer<TComposer>(TComposer composer) where TComposer : IJsonComposer
        {
            AddComposer(typeof(TComposer), composer);
        }

        /// <summary>
        /// Add Composer by type
        /// </summary>
        /// <param name="type"></param>
        /// <param name="composer"></param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="InvalidOperationException"></exception>
        public void AddComposer(Type type, IJsonComposer composer)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type), "Type cannot be null");
            }
            if (composer == null)
            {
                throw new ArgumentNullException(nameof(composer), "Composer cannot be null");
            }
            if (_composers.ContainsKey(type))
            {
                throw new InvalidOperationException($"Composer for type {type} is already added.");
            }
            _composers[type] = composer;

            // This is the composer's runtime type; metrics are keyed by its full name, so a later
            // composer of the same class overwrites the earlier version entry.
            var producerType = composer.GetType();
            Context?.ExportMetrics?.AddComponentVersion(producerType.FullName, producerType.Assembly.GetName().Version);
        }

        /// <summary>
        /// Get the instance of IComposer
        /// </summary>
        /// <typeparam name="TComposer"></typeparam>
        /// <exception cref="KeyNotFoundException">When composer is not added</exception>
        public TComposer GetComposer<TComposer>() where TComposer : IJsonComposer
        {
            if (_composers.TryGetValue(typeof(TComposer), out var instance))
            {
                return (TComposer)instance;
            }

            // Same fallback as GetProducer: the first composer whose key type is assignable to the
            // requested type.
            var matching = _composers.Where(pair => typeof(TComposer).IsAssignableFrom(pair.Key));
            if (matching.Any())
            {
                return (TComposer)matching.First().Value;
            }
            throw new KeyNotFoundException($"No composer found for type {typeof(TComposer)}.");
        }

        /// <summary>
        /// Trigger the finish event for all producers in the pipeline, notifying them that the traversal process has completed.
        /// </summary>
        public void Finish()
        {
            // Every registered producer is notified, in dictionary enumeration order.
            foreach (var producer in _producers.Values)
            {
                producer.Finish();
            }
        }

        /// <summary>
        /// Releases the resources used by the current instance of the class.
        /// </summary>
        /// <remarks>Call this method when the instance is no longer needed to release associated native
        /// and managed resources. Failing to call Dispose may result in resource leaks. It is safe to call Dispose
        /// multiple times; subsequent calls have no effect.</remarks>
        public void Dispose()
        {
            try
            {
                // Disposing the container also disposes the parts it created; Container is null
                // when no context was given.
                Container?.Dispose();
            }
            catch (Exception)
            {
                // Suppress disposal exceptions
            }
        }
    }
}
