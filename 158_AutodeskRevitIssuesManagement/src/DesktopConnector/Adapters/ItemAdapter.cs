/*
 * Forwards each property to the wrapped connector Item on every read, so no value is cached here.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.DesktopConnector.API;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters
{
    [ExcludeFromCodeCoverage]
    internal class ItemAdapter : IItemAdapter
    {
        private readonly Item _item;

        public ItemAdapter(Item item)
        {
            _item = item;
        }

        /// <summary>
        /// Allocates a new ItemIdAdapter on each read, so two reads give different objects around
        /// the same ItemId.
        /// </summary>
        public IItemIdAdapter Id => new ItemIdAdapter(_item.Id);

        public System.Guid DriveId => _item.DriveId;

        public bool IsOnServer => _item.IsOnServer;

        public string WorkspacePath => _item.WorkspacePath;

        public bool IsFolder => _item.IsFolder;

        public string Name => _item.Name;

        public string RelativePath => _item.RelativePath;
    }
}
