using Autodesk.ADPDesktopSDK;
using Autodesk.ADPDesktopSDK.Facets;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System.Collections.Generic;

namespace UserInterfaceUtility.Framework.ADP
{
    /// <summary>
    /// ADP attribute names, which contain predefined information like AddInName in most cases. 
    /// The attribute names that start with "Rvt" are the names reserved for Revit's use. Other component can freely define its attribute names while the attribute values should contain non-sensitive data only. 
    /// </summary>
    public static class AdpUtility
    {
        /// <summary>
        /// Every attribute key gets this prefix, e.g. Rvt.Attr.BrowserVersion.
        /// </summary>
        private const string AttrPrefix = "Rvt.Attr.";
        private const string AttrBrowserVersion = "BrowserVersion";
        private const string AttrInitializationResult = "InitializationResult";
        private const string AttrInitializationException = "InitializationException";
        private const string AttrInitializationExceptionType = "InitializationExceptionType";
        private const string AttrAdditionalBrowserArguments = "AdditionalBrowserArguments";

        private const string AttrValueSucceed = "succeed";
        private const string AttrValueFail = "fail";

        /// <summary>
        /// Typically on the Revit side, use proper ADP SDK APIs provided by Revit's APIs and the ADP SDK to build an analytical data instead of directly operating on the JSON objects.
        /// But using ADP SDK directlyis necessary here to send data about how the webpackage is initialized.
        /// </summary>
        /// <param name="args">data about browser initialization</param>
        /// <returns></returns>
        public static IDictionary<string, string> ToAdpDataset(this BrowserInitializationFailedArgs args)
        {
            var data = new Dictionary<string, string>();

            data[AttrPrefix + AttrBrowserVersion] = args.BrowserVersion;
            data[AttrPrefix + AttrInitializationResult] = AttrValueFail;
            // Message and exception type are null when no exception is attached.
            data[AttrPrefix + AttrInitializationException] = args.InitializationException?.Message;
            data[AttrPrefix + AttrInitializationExceptionType] = args.InitializationException?.GetType().FullName;
            data[AttrPrefix + AttrAdditionalBrowserArguments] = WebBrowserControl.AdditionalBrowserArguments;

            return data;
        }

        /// <summary>
        /// Typically on the Revit side, use proper ADP SDK APIs provided by Revit's APIs and the ADP SDK to build an analytical data instead of directly operating on the JSON objects.
        /// But using ADP SDK directlyis necessary here to send data about how the webpackage is initialized.
        /// </summary>
        /// <param name="args">data about browser initialization</param>
        /// <returns></returns>
        public static IDictionary<string, string> ToAdpDataset(this IsBrowerInitializedChangedEventArgs args)
        {
            var data = new Dictionary<string, string>();

            data[AttrPrefix + AttrBrowserVersion] = args.BrowserVersion;
            // Unlike the failure overload, this records success or failure and no exception
            // fields.
            data[AttrPrefix + AttrInitializationResult] = args.IsBrowserInitialized ? AttrValueSucceed : AttrValueFail;
            data[AttrPrefix + AttrAdditionalBrowserArguments] = WebBrowserControl.AdditionalBrowserArguments;
            
            return data;
        }
    }
}
