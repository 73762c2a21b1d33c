using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers;
using RevitApi = Autodesk.Revit.UI;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary>
    /// The interface for the RibbonPanel adapter.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RibbonPanelAdapter : RevitAdapter<RevitApi.RibbonPanel>, IRibbonPanel
    {
        /// <summary>
        /// Creates a new instance of the RibbonPanelAdapter that will delegate all required calls to the provided Revit instance.
        /// </summary>
        /// <param name="instance">The Revit implementation.</param>
        public RibbonPanelAdapter(RevitApi.RibbonPanel instance)
            : base(instance)
        {
        }

        /// <inheritdoc/>
        public IPushButton AddItem(IPushButtonData itemData)
        {
            if (itemData == null)
            {
                // A null item data is rejected before it is unwrapped to the host type.
                throw new ArgumentNullException(nameof(itemData));
            }

            // The cast assumes the host created a push button, and the host item type follows from
            // the push button data passed in.
            var item = (RevitApi.PushButton)Instance.AddItem(itemData.ToRevit<RevitApi.PushButtonData>());

            return new PushButtonAdapter(item);
        }
    }
}
