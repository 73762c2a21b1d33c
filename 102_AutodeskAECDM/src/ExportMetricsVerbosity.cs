/*
 * Chooses the detail level passed when logging skipped parameters and elements.
 */
namespace Autodesk.AECDM;


public enum ExportMetricsVerbosity
{
	Normal,
	Verbose,
}
