using Autodesk.AECDM.RevitConversion.Math;

using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace Autodesk.AECDM.RevitConversion
{
    /// <summary>
    /// State shared by the converters of one provider: identities, dependencies, the length unit,
    /// logging and per-component counts of elements met and converted.
    /// </summary>
    public sealed class AECDMContext
    {
        private readonly IIdentityProvider _identityProvider;
        private readonly ILogger _logger;
        private readonly Dictionary<string, int> _encounters = new();
        private readonly Dictionary<string, int> _successes = new();

        public AECDMContext(IIdentityProvider identityProvider, ILogger logger, IDependencyCollector dependencyCollector, string typeId, string lineageUrn)
        {
            _identityProvider = identityProvider ?? throw new ArgumentNullException(nameof(identityProvider));
            _logger = logger;
            DependencyCollector = dependencyCollector;
            TypeId = typeId;
            IdentifierScope = lineageUrn;
        }

        /// <summary>The type id of the provider the context converts for.</summary>
        public string TypeId { get; }

        /// <summary>The scope the host element ids are unique in (the model's lineage).</summary>
        public string IdentifierScope { get; }

        public IDependencyCollector DependencyCollector { get; }

        public IUnitConverter LengthConverter { get; private set; } = null!;

        public void SetLengthConverter(IUnitConverter converter) => LengthConverter = converter;

        public Converting<T> Convert<T>(T from) => new Converting<T>(from, this);

        /// <summary>The data-model id of a host element.</summary>
        public string GetAECDMId(long elementId) => _identityProvider.GetElementId(elementId);

        /// <summary>The id of the geometry element written for a host element in one format.</summary>
        public string GetUniqueGeometryElementIDFor(long elementId, string format) =>
            _identityProvider.GetElementId(elementId, TypeId, format);

        public void IncrementComponentEncounter(string componentTypeId) => Increment(_encounters, componentTypeId);

        public void IncrementComponentSuccess(string componentTypeId) => Increment(_successes, componentTypeId);

        public int GetComponentEncounters(string componentTypeId) => _encounters.TryGetValue(componentTypeId, out var n) ? n : 0;

        public int GetComponentSuccesses(string componentTypeId) => _successes.TryGetValue(componentTypeId, out var n) ? n : 0;

        private static void Increment(Dictionary<string, int> counts, string key) =>
            counts[key] = (counts.TryGetValue(key, out var n) ? n : 0) + 1;

        public void LogDebug(string message) => _logger?.LogDebug(message);

        public void LogInfo(string message) => _logger?.LogInformation(message);

        /// <summary>
        /// The second text is the message without element details, for telemetry; the log gets the first.
        /// </summary>
        public void LogWarning(string message, string? telemetryMessage = null) => _logger?.LogWarning(message);

        public void LogError(string message) => _logger?.LogError(message);
    }
}
