using System.Collections.Generic;

namespace Autodesk.AECDM;

/// <summary>
/// Provides methods for collecting export metrics.
/// </summary>
public interface IExportMetrics
{
	/// <summary>
	/// This is used for identifying the framework version that created the delta streams
	/// </summary>
	string FrameworkVersion { get; }

	/// <summary>
	/// This is used for identifying the pipeline operators (component providers and composers) that were used to export data
	/// </summary>
	Dictionary<string, string> PipelineVersion { get; }

	/// <summary>
	/// This is used for identifying the duration of the component providers in milliseconds
	/// </summary>
	Dictionary<string, long> ComponentProviderDuration { get; }

	/// <summary>
	/// This is used for identifying the number of elements exported
	/// </summary>
	long ExportedElementCount { get; }

	/// <summary>
	/// This is used for identifying the number of elements skipped
	/// </summary>
	long SkippedElementCount { get; }

	/// <summary>
	/// This is used for identifying the number of parameters exported
	/// </summary>
	long ExportedParameterCount { get; }

	/// <summary>
	/// This is used for identifying the number of parameters skipped
	/// </summary>
	long SkippedParameterCount { get; }

	/// <summary>
	/// This is used for identifying the number of unique built-in parameters exported
	/// </summary>
	long ExportedUniqueBuiltinParameterCount { get; }

	/// <summary>
	/// This is used for identifying the number of unique custom parameters exported
	/// </summary>
	long ExportedUniqueCustomerDefinedParameterCount { get; }

	/// <summary>
	/// Counts the parameter.
	/// </summary>
	/// <param name="parameterTypeId">The parameter type identifier.</param>
	void CountParameter(string parameterTypeId);

	/// <summary>
	/// Counts the element.
	/// </summary>
	void CountElement();

	/// <summary>
	/// Adds the skipped element.
	/// </summary>
	/// <param name="reason">The reason.</param>
	/// <param name="elementId">The element identifier.</param>
	void AddSkippedElement(string reason, string elementId);

	/// <summary>
	/// Adds the skipped parameter.
	/// </summary>
	/// <param name="parameterId">The parameter identifier.</param>
	/// <param name="reason">The reason.</param>
	/// <param name="elementId">The element identifier.</param>
	void AddSkippedParameter(string parameterId, string reason, string elementId);

	/// <summary>
	/// This actually responsible for printing Skipped Parameter and Skipped Element.
	/// </summary>
	void LogSkippedParamtersAndElements(ExportMetricsVerbosity verbosity);

	/// <summary>
	/// Logs the time is took to execute the specified component type.
	/// </summary>
	/// <param name="componentTypeId">The component type identifier.</param>
	/// <param name="elapsedMilliseconds">The elapsed milliseconds.</param>
	void LogComponentProviderDuration(string componentTypeId, long elapsedMilliseconds);

	/// <summary>
	/// Unlike LogComponentProviderDuration, this takes no component key, so composer time is not
	/// split per component.
	/// </summary>
	void LogComposerDuration(long elapsedMilliseconds);

	/// <summary>
	/// Records the version of a pipeline operator, keyed by its full type name. The PipelineVersion
	/// dictionary maps names to strings, so the version appears to be stored as text.
	/// </summary>
	void AddComponentVersion(string instanceTypeFullName, System.Version version);
}
