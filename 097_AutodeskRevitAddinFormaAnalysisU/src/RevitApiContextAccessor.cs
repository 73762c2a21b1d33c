using System;
using System.Threading.Tasks;
using Autodesk.Revit.UI;
using Autodesk.FCC.Abstractions;
using Autodesk.FCC.RevitAdapter;
using UserInterfaceUtility.Framework;

namespace Autodesk.Revit.Addin.FormaAnalysisUI
{
    /// <summary>
    /// Bridges the concrete Revit-side <see cref="ApiContextAccessor"/> (from UserInterfaceUtility.Framework) to the
    /// Autodesk.FCC.Abstractions.IApiContextAccessor contract.
    /// Because the abstraction-layer contract uses an opaque <see cref="IUIApplication"/> while the native
    /// API speaks Autodesk.Revit.UI.UIApplication directly, this adapter wraps the native UIApplication
    /// in a <see cref="UIApplicationAdapter"/> before invoking the callback.
    /// </summary>
    class RevitApiContextAccessor : IApiContextAccessor
    {
        private readonly ApiContextAccessor _concrete;

        /// <summary>
        /// The native accessor is stored as given, and every call is delegated to it.
        /// </summary>
        internal RevitApiContextAccessor(ApiContextAccessor concrete)
        {
            _concrete = concrete;
        }

        /// <summary>
        /// The underlying Revit-native accessor this adapter delegates to.
        /// </summary>
        internal ApiContextAccessor NativeApiContextAccessor => _concrete;

        public Task<T> ExecuteInApiContext<T>(Func<IUIApplication, T> funcToRun)
        {
            // A new adapter wraps the native UIApplication on every call, and the callback runs
            // inside the native API context.
            return _concrete!.ExecuteInApiContext(uiApp => funcToRun(new UIApplicationAdapter(uiApp)));
        }

        public Task ExecuteInApiContext(Action<IUIApplication> actionToRun)
        {
            // Same wrapping for callbacks that return nothing; the returned task completes when
            // the native accessor finishes.
            return _concrete!.ExecuteInApiContext(uiApp => actionToRun(new UIApplicationAdapter(uiApp)));
        }
    }
}
