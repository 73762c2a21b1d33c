using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.DesktopConnector.API;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.Adapters
{
    /// <summary>
    /// Pairs a lookup result with its item. Callers must check Result before reading Item.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class PermanentIdToItemResultAdapter : IPermanentIdToItemResultAdapter
    {
        private readonly PermanentIdToItemResult _permanentIdToItemResult;

        public PermanentIdToItemResultAdapter(PermanentIdToItemResult permanentIdToItemResult) => _permanentIdToItemResult = permanentIdToItemResult;

        /// <summary>
        ///     The <see cref="Result"/> of the requested <see cref="IPermanentIdToItemResultAdapter"/>.
        /// </summary>
        /// <remarks>
        ///     If success <see cref="Item"/> will be populated.
        /// </remarks>
        public Result Result => _permanentIdToItemResult.Result;

        /// <summary>
        ///     The <see cref="IItemAdapter"/> returned by the request.
        /// </summary>
        /// <remarks>
        ///     Check <see cref="Result"/> to determine if object will be returned.
        /// </remarks>
        public IItemAdapter Item
        {
            get
            {
                // A null item throws instead of returning an adapter around null, so a skipped
                // Result check shows up at the point of access.
                if (_permanentIdToItemResult.Item is null)
                {
                    throw new InvalidOperationException("Null Item requested, has Result been correctly checked?");
                }
                
                return new ItemAdapter(_permanentIdToItemResult.Item);
            }
        }
    }
}
