/*
 * Builds the fixed address of the cloud configuration document, which the provider uses unless an
 * app setting overrides it.
 */
using System;

namespace Autodesk.Revit.CloudConfiguration
{
    internal static class AwsEnvironment
    {
        public static String CloudFrontScheme => "https";
        public static String CloudFrontHost => "cloudconfig.example";
        public static Int32 CloudFrontPort => -1;
        public static String CloudFrontPrefix => "155b01e6d2";

        public static Uri CloudFrontUri
        {
            get
            {
                // A port of -1 makes UriBuilder leave the port out, so the https default port
                // applies.
                var uriBuilder = new UriBuilder(CloudFrontScheme, CloudFrontHost, CloudFrontPort, CloudFrontPrefix + "/config.json");
                return uriBuilder.Uri;
            }
        }
    }
}
