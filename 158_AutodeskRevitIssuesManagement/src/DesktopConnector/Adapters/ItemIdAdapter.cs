/*
 * Holds a connector ItemId behind an interface. Unwrap returns the exact instance given to the
 * constructor so the service adapter can pass it back to the service.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.DesktopConnector.API;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters
{
    [ExcludeFromCodeCoverage]
    internal class ItemIdAdapter : IItemIdAdapter
    {
        private readonly ItemId _inner;

        public ItemIdAdapter(ItemId itemId)
        {
            _inner = itemId;
        }

        public ItemId Unwrap()
        {
            return _inner;
        }
    }
}
