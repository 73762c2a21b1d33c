using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters
{
    /// <summary>
    /// Each call returns a new adapter, which owns a service. The caller is responsible for
    /// disposing it.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class DesktopConnectorServiceAdapterFactory : IDesktopConnectorServiceAdapterFactory
    {
        /// <summary>
        /// Produces a <see cref="IDesktopConnectorServiceAdapter"/>, default factory uses <see cref="DesktopConnectorServiceAdapter"/>
        /// </summary>
        public IDesktopConnectorServiceAdapter Factory() => new DesktopConnectorServiceAdapter();
    }
}
