/*
 * Holds two OuiUriBuilder subclasses that share one micro-app name but use different service
 * configuration keys; the result builder also swaps in an endpoint path given by its caller, while
 * the meta builder keeps the base class behaviour.
 */
using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.WebUI.Oui;

namespace Autodesk.Revit.Addin.FormaAnalysisUI
{
    class WindCFDResultUriBuilder : Autodesk.Revit.WebUI.Oui.OuiUriBuilder
    {
        private static readonly string _microAppName = "forma-wind-cfd-result";
        private static readonly string _serviceConfiguration = "analysisResults";
        private readonly string _microAppEndpointPath;

        public WindCFDResultUriBuilder(string microAppEndpointPath) : base(_microAppName, _serviceConfiguration) 
        {
            // Null and empty paths both throw ArgumentNullException, so every result builder
            // carries a non-empty endpoint path.
            if (String.IsNullOrEmpty(microAppEndpointPath))
                throw new ArgumentNullException(@"microAppEndpointPath", @"Micro-app endpoint path cannot be null or empty.");
            
            CompletelyReplacePath = true;
            _microAppEndpointPath = microAppEndpointPath;
        }

        /// <summary>
        /// Ignores the application argument and returns the stored endpoint path unchanged.
        /// </summary>
        protected override string GetPath(Autodesk.Revit.ApplicationServices.Application application)
        {
            return _microAppEndpointPath;
        }
    }

    internal class WindCFDMetaResultUriBuilder : Autodesk.Revit.WebUI.Oui.OuiUriBuilder
    {
        private static readonly string _microAppName = "forma-wind-cfd-result";
        private static readonly string _serviceConfiguration = "analysisResultsMeta";

        public WindCFDMetaResultUriBuilder() : base(_microAppName, _serviceConfiguration)
        {
           
        }

    }
}
