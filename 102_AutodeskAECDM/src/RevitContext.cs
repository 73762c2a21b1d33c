/*
 * Bundles the lineage URN, user id and the identity, metrics, dependency and Revit proxy services
 * into one object, whose six get-only properties are set once from the primary constructor's
 * arguments.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;

namespace Autodesk.AECDM;

public class RevitContext(
	string lineageUrn,
	string userId,
	IIdentityProvider identityProvider,
	IExportMetrics exportMetrics,
	IDependencyCollector dependencyCollector,
	IRevitProxy revitProxy)
{
	public string LineageUrn { get; } = lineageUrn;

	public string UserId { get; } = userId;

	public IIdentityProvider IdentityProvider { get; } = identityProvider;

	public IExportMetrics ExportMetrics { get; } = exportMetrics;

	public IDependencyCollector DependencyCollector { get; } = dependencyCollector;

	public IRevitProxy RevitProxy { get; } = revitProxy;
}
