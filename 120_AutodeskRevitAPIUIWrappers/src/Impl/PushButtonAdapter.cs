/*
 * Wraps a Revit ribbon push button. It forwards the enabled state, text, tooltip and images
 * directly to the Revit object, and converts contextual help between the wrapper and Revit types
 * in both directions.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using Autodesk.Revit.API.Wrappers;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary>
    /// The interface for the Pushbutton adapter.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PushButtonAdapter : RevitAdapter<RevitApi.UI.PushButton>, IPushButton
    {
        /// <summary>
        /// Creates a new instance of the PushbuttonAdapter that will delegate all required calls to the provided Revit instance.
        /// </summary>
        /// <param name="instance">The Revit implementation.</param>
        public PushButtonAdapter(RevitApi.UI.PushButton instance)
            : base(instance)
        {
        }

        /// <inheritdoc/>
        public bool Enabled
        {
            get => Instance.Enabled;
            set => Instance.Enabled = value;
        }

        /// <inheritdoc/>
        public string ItemText
        {
            get => Instance.ItemText;
            set => Instance.ItemText = value;
        }

        /// <inheritdoc/>
        public string ToolTip
        {
            get => Instance.ToolTip;
            set => Instance.ToolTip = value;
        }

        /// <inheritdoc/>
        public ImageSource Image
        {
            // Image and LargeImage are WPF ImageSource values and pass through with no conversion.
            get => Instance.Image;
            set => Instance.Image = value;
        }

        /// <inheritdoc/>
        public ImageSource LargeImage
        {
            get => Instance.LargeImage;
            set => Instance.LargeImage = value;
        }

        /// <inheritdoc/>
        public IContextualHelp GetContextualHelp()
        {
            // A null result from Revit is returned as null rather than wrapped in an adapter, so
            // callers test for null instead of holding an empty wrapper.
            var revitContextualHelp = Instance.GetContextualHelp();

            return revitContextualHelp != null ? new ContextualHelpAdapter(revitContextualHelp) : null;
        }

        /// <inheritdoc/>
        public void SetContextualHelp(IContextualHelp contextualHelp)
        {
            // Null is rejected here, before ToRevit is called on it, so the caller sees an
            // ArgumentNullException naming the parameter.
            if (contextualHelp == null)
            {
                throw new ArgumentNullException(nameof(contextualHelp));
            }

            // ToRevit turns the wrapper back into the Revit ContextualHelp type that the Revit
            // button accepts.
            Instance.SetContextualHelp(contextualHelp.ToRevit<RevitApi.UI.ContextualHelp>());
        }
    }
}
