using System;
using System.Windows.Media;
using Autodesk.Revit.API.Wrappers;
using System.Diagnostics.CodeAnalysis;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary>
    /// The interface for the PushButtonData adapter.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PushButtonDataAdapter : RevitAdapter<RevitApi.UI.PushButtonData>, IPushButtonData
    {
        /// <summary>
        /// Creates a new instance of the PushButtonDataAdapter that will delegate all required calls to the provided Revit instance.
        /// </summary>
        /// <param name="instance">The Revit implementation.</param>
        public PushButtonDataAdapter(RevitApi.UI.PushButtonData instance)
            : base(instance)
        {
        }

        /// <inheritdoc/>
        public string AvailabilityClassName
        {
            get => Instance.AvailabilityClassName;
            set => Instance.AvailabilityClassName = value;
        }

        /// <inheritdoc />
        public ImageSource Image
        {
            get => Instance.Image;
            set => Instance.Image = value;
        }

        /// <inheritdoc />
        public ImageSource LargeImage
        {
            get => Instance.LargeImage;
            set => Instance.LargeImage = value;
        }

        /// <inheritdoc />
        public string ToolTip
        {
            get => Instance.ToolTip;
            set => Instance.ToolTip = value;
        }

        /// <inheritdoc/>
        public void SetContextualHelp(IContextualHelp contextualHelp)
        {
            if (contextualHelp == null)
            {
                // A null contextual help is rejected here before the value is unwrapped.
                throw new ArgumentNullException(nameof(contextualHelp));
            }

            // The help is applied to the button data, so it must be set before the button is
            // created from that data.
            Instance.SetContextualHelp(contextualHelp.ToRevit<RevitApi.UI.ContextualHelp>());
        }
    }
}
