using Autodesk.DesktopConnector.API;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters
{
    /// <summary>
    /// A thin wrapper over a connector drive. Each read of a non-null Root allocates a new ItemAdapter.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class DriveAdapter : IDriveAdapter
    {
        private readonly Drive _drive;

        public DriveAdapter(Drive drive)
        {
            _drive = drive;
        }

        public System.Guid Id => _drive.Id;
        
        public string DriveType => _drive.DriveType;

        public IItemAdapter Root => _drive.Root == null ? null : new ItemAdapter(_drive.Root);
    }
}
