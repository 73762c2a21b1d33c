using System;
using System.Threading.Tasks;

namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Runs delegates where the host API may be called; the returned task completes when the
    /// delegate has run.
    /// </summary>
    public interface IApiContextAccessor
    {
        /// <summary>
        /// Execute any code that needs access to the Revit API.
        /// </summary>
        /// <typeparam name="T">The return type for the method.</typeparam>
        /// <param name="funcToRun">The function to execute.</param>
        /// <returns>The task to return.</returns>
        Task<T> ExecuteInApiContext<T>(Func<IUIApplication, T> funcToRun);

        /// <summary>
        /// Execute any side effect code that needs access to the Revit API.
        /// </summary>
        /// <param name="actionToRun">The action to execute.</param>
        /// <returns>The task to return.</returns>
        Task ExecuteInApiContext(Action<IUIApplication> actionToRun);
    }
}
