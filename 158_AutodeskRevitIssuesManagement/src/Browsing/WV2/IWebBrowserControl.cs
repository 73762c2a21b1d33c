using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.Browsing.WV2
{
    /// <summary>
    /// Wraps a browser control that hosts a page and exposes host objects to it.
    /// </summary>
    public interface IWebBrowserControl
    {
        /// <summary>
        /// Requested address; ActualSource reports the address the control really shows.
        /// </summary>
        string Address { get; set; }
        string ActualSource { get; }

        /// <summary>
        /// Use this to provide the list of host objects you intend to expose to the web
        /// page on this control. 
        /// </summary>
        /// <param name="hostObjects">
        /// Map of host objects keyed by the name you'd like the web page to use to reference them.
        /// Passing null will clear the current list of host objects.
        /// </param>
        /// <remarks>
        /// This should be called prior to the control being initialised to ensure that when the 
        /// control is initialising it knows which objects to expose.
        /// 
        /// Do _not_ do this repeatedly, even without a reload, as this leaks resources.
        /// 
        /// Do not catch the exception that could be thrown when calling this(or
        /// <see cref="Reload"/>) more than once. It exposes a bad use of the API and
        /// should be fixed by all users of the API.
        /// </remarks>
        void SetHostObjects(IReadOnlyDictionary<string, object>? hostObjects);

        /// <summary>
        /// Try to resolve a C# object exposed to JavaScript via SetHostObjects()
        /// </summary>
        /// <typeparam name="T">The type of host object to resolve</typeparam>
        /// <param name="key">
        /// The key given to SetHostObjects for the host object, or the default C# camelCase host object name.
        /// This key is case-sensitive.
        /// </param>
        /// <param name="hostObject">
        /// The resolved host object, or null if this returns false.
        /// </param>
        /// <returns>
        /// True if a host object with the given type and key was found.
        /// False if a host object for the given key does not exist, or if it exists but does not have the given type.
        /// </returns>
        bool TryGetHostObject<T>(string key, [NotNullWhen(true)] out T? hostObject) where T :class;

        /// <summary>
        /// False until the underlying control is ready; host objects must be set before this.
        /// </summary>
        bool BrowserInitialized { get; }

        /// <summary>
        /// Returns false when the reload could not be performed.
        /// </summary>
        bool Reload();

        /// <summary>
        /// Navigation events may have no subscribers, so they are nullable.
        /// </summary>
        event EventHandler? NavigationStarting;
        event EventHandler? NavigationCompleted;
    }
}
