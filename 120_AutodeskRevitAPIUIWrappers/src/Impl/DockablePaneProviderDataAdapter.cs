/*
 * Presents Revit's dockable pane provider data through wrapper interfaces, forwarding each
 * property to the wrapped Revit object. Getters that return wrapper types build a fresh adapter on
 * every read, so repeated reads return distinct objects. Setters hand Revit its own types back,
 * either unwrapping with ToRevit or, for the creator, wrapping the caller's creator so that Revit
 * can call into it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Autodesk.Revit.API.Wrappers;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary> A Wrapper around Autodesk.Revit.UI.DockablePaneProviderData </summary>
    [ExcludeFromCodeCoverage]
    public class DockablePaneProviderDataAdapter : RevitAdapter<RevitApi.UI.DockablePaneProviderData>,
        IDockablePaneProviderData
    {
        /// <summary> Creates a new instance of the DockablePaneProviderDataAdapter that will delegate all required calls to the provided Revit instance. </summary>
        /// <param name="instance">The Revit implementation.</param>
        public DockablePaneProviderDataAdapter(RevitApi.UI.DockablePaneProviderData instance)
            : base(instance)
        {
        }

        /// <inheritdoc/>
        public IContextualHelp ContextualHelp
        {
            // Each read wraps whatever Revit holds at that moment, since no adapter is cached.
            get => new ContextualHelpAdapter(Instance.ContextualHelp);
            // A null value stays null through ?. and is assigned to Revit as null.
            set => Instance.ContextualHelp = value?.ToRevit<RevitApi.UI.ContextualHelp>();
        }

        /// <inheritdoc/>
        public FrameworkElement FrameworkElement
        {
            get => Instance.FrameworkElement;
            set => Instance.FrameworkElement = value;
        }

        /// <inheritdoc/>
        public IFrameworkElementCreator FrameworkElementCreator
        {
            get => new FrameworkElementCreatorAdapterOut(Instance.FrameworkElementCreator);
            // There is no null-conditional here, so a null creator reaches the In adapter's
            // constructor, where Check.IsNotNull inspects it.
            set => Instance.FrameworkElementCreator = new FrameworkElementCreatorAdapterIn(value);
        }

        /// <inheritdoc/>
        public IDockablePaneState InitialState
        {
            get => new DockablePaneStateAdapter(Instance.InitialState);
            set => Instance.InitialState = value?.ToRevit<RevitApi.UI.DockablePaneState>();
        }

        /// <inheritdoc/>
        public bool VisibleByDefault
        {
            get => Instance.VisibleByDefault;
            set => Instance.VisibleByDefault = value;
        }
    }
}
