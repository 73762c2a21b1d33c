using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AECDM.DataConverter
{
    /// <summary>
    /// Implementation of IExportMetrics for Revit data export.
    /// </summary>
    public class RevitExportMetrics : IExportMetrics
    {
        private readonly ILogger<RevitExportMetrics> _logger;

        /// <summary>
        /// Keyed by parameter id, then by reason, to a set of element ids, so each element is
        /// counted once per parameter and reason.
        /// </summary>
        private Dictionary<string, Dictionary<string, HashSet<string>>> _skippedParameters = new Dictionary<string, Dictionary<string, HashSet<string>>>();
        private Dictionary<string, HashSet<string>> _skippedElements = new Dictionary<string, HashSet<string>>();
        /// <summary>
        /// The only concurrent collection here; the other counters and maps are plain and are not
        /// safe for parallel writers.
        /// </summary>
        private ConcurrentDictionary<string, int> _exportedParameterCountMap = new ConcurrentDictionary<string, int>();
        
        /// <summary>
        /// Framework version
        /// </summary>
        public string FrameworkVersion => typeof(AECDataConverterPipeline).Assembly.GetName().Version.ToString();

        /// <summary>
        /// App / Component version
        /// </summary>
        public Dictionary<string, string> PipelineVersion { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Component Provider Duration
        /// </summary>
        public Dictionary<string, long> ComponentProviderDuration { get; } = new Dictionary<string, long>();

        /// <summary>
        /// Constructor for Metrics class.
        /// </summary>
        /// <param name="logger">Logger used to report the metrics. Cannot be null.</param>
        public RevitExportMetrics(ILogger<RevitExportMetrics> logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Total duration of composing elements, in milliseconds.
        /// </summary>
        public long ComposerDuration { get; private set; }

        /// <summary>
        /// Number of parameters that were exported.
        /// </summary>
        public long ExportedParameterCount => _exportedParameterCountMap?.Aggregate(0L, (acc, v) => acc + v.Value) ?? 0;

        /// <summary>
        /// Number of parameters that were skipped during export.
        /// </summary>
        public long SkippedParameterCount
        {
            get
            {
                // Sums distinct elements over every parameter and reason, so one element skipped
                // under two reasons counts twice.
                return _skippedParameters?.Values.SelectMany(dict => dict.Values).Select(set => set.Count).Sum() ?? 0;
            }
        }

        /// <summary>
        /// Number of Revit elements that were exported.
        /// </summary>
        public long ExportedElementCount { get; private set; }

        /// <summary>
        /// Number of Revit elements that were skipped during export.
        /// </summary>
        public long SkippedElementCount
        {
            get
            {
                return _skippedElements?.Values.Select(set => set.Count).Sum() ?? 0;
            }
        }

        /// <summary>
        /// Post Traversal Metric
        /// </summary>
        public long ExportedUniqueBuiltinParameterCount { get => _exportedParameterCountMap?.Keys.Count(parameterTypeId => parameterTypeId.StartsWith("autodesk.revit.parameter:")) ?? 0; }

        /// <summary>
        /// Post Traversal Metric
        /// </summary>
        public long ExportedUniqueCustomerDefinedParameterCount { get => _exportedParameterCountMap?.Keys.Count(parameterTypeId => !parameterTypeId.StartsWith("autodesk.revit.parameter:")) ?? 0; }

        /// <summary>
        /// Records an element that was skipped during export, along with the reason for skipping it. 
        /// </summary>
        /// <param name="reason"></param>
        /// <param name="elementId"></param>
        public void AddSkippedElement(string reason, string elementId)
        {
            // A null reason throws, because it is used as a dictionary key.
            if (!_skippedElements.TryGetValue(reason, out var set))
            {
                set = new HashSet<string>();
                _skippedElements[reason] = set;
            }
            set.Add(elementId);
        }

        /// <summary>
        /// Records a parameter that was skipped during export, along with the reason for skipping it and the ID of the element it belongs to.
        /// </summary>
        /// <param name="parameterId"></param>
        /// <param name="reason"></param>
        /// <param name="elementId"></param>
        public void AddSkippedParameter(string parameterId, string reason, string elementId)
        {
            if (!_skippedParameters.TryGetValue(parameterId, out var counter))
            {
                counter = new Dictionary<string, HashSet<string>>();
                _skippedParameters[parameterId] = counter;
            }

            if (!counter.TryGetValue(reason, out var set))
            {
                set = new HashSet<string>();
                counter[reason] = set;
            }
            set.Add(elementId);
        }

        /// <summary>
        /// Record Duration of Element Provider per component provider
        /// An Element Provider
        /// </summary>
        /// <param name="componentTypeId"></param>
        /// <param name="elapsedMilliseconds"></param>
        public void LogComponentProviderDuration(string componentTypeId, long elapsedMilliseconds)
        {
            // Durations add up per component type across calls instead of replacing the earlier
            // value.
            if (!ComponentProviderDuration.ContainsKey(componentTypeId))
            {
                ComponentProviderDuration.Add(componentTypeId, 0);
            }

            ComponentProviderDuration[componentTypeId] = elapsedMilliseconds + ComponentProviderDuration[componentTypeId];
        }

        /// <summary>
        /// Record Duration of Composing Entire Element
        /// </summary>
        /// <param name="elapsedMilliseconds"></param>
        public void LogComposerDuration(long elapsedMilliseconds)
        {
            this.ComposerDuration += elapsedMilliseconds;
        }

        /// <summary>
        /// Thread-safe method to count exported parameters.
        /// </summary>
        /// <param name="parameterTypeId"></param>
        public void CountParameter(string parameterTypeId)
        {
            // A parameter id seen for the first time starts at 1; later calls add 1 to the stored
            // count.
            _exportedParameterCountMap.AddOrUpdate(parameterTypeId, 1, (id, count) => count + 1); // Cannot use interlocked here because always new int is created
        }

        /// <summary>
        /// Counts an exported element.
        /// </summary>
        public void CountElement()
        {
            // Not atomic, so parallel callers can lose increments.
            ExportedElementCount = ExportedElementCount + 1;
        }

        /// <summary>
        /// Logs the total number of parameters that were skipped and, if verbosity is set to Verbose, logs details for each skipped parameter.
        /// </summary>
        public void LogSkippedParamtersAndElements(ExportMetricsVerbosity verbosity)
        {
            // This counts distinct parameter ids, not skipped occurrences, unlike
            // SkippedParameterCount.
            _logger.LogInformation($"Skipped Parameters: {_skippedParameters.Count()}");
            if (verbosity == ExportMetricsVerbosity.Verbose)
            {
                foreach (var pair in _skippedParameters)
                {
                    foreach (var reasonPair in pair.Value)
                    {
                        _logger.LogInformation($"Parameter ID: {pair.Key}, Reason: {reasonPair.Key}, Element Count: {reasonPair.Value.Count()}");
                    }
                }
            }

            // This counts distinct reasons, not the elements summed by SkippedElementCount.
            _logger.LogInformation($"Skipped Elements: {_skippedElements.Count()}");
            if (verbosity == ExportMetricsVerbosity.Verbose)
            {
                foreach (var pair in _skippedElements)
                {
                    _logger.LogInformation($"Reason: {pair.Key}, Element Count: {pair.Value.Count()}");
                }
            }
        }

        /// <summary>
        /// Records the version of a specified component in the DataConverter pipeline.
        /// </summary>
        /// <param name="componentTypeId"></param>
        /// <param name="version"></param>
        public void AddComponentVersion(string componentTypeId, System.Version version)
        {
            // Later registrations of the same component overwrite its earlier version entry; a
            // null version throws.
            PipelineVersion[componentTypeId] = version.ToString();
        }
    }
}
