/*
 * Property bags matching top-level fields of a Dynamo workspace JSON document: author,
 * description, name, thumbnail, documentation link, linting counts, extension data and the view's
 * Dynamo version. The nested classes mirror the nested JSON objects, so the version sits at
 * View.Dynamo.Version.
 */
using System;
using System.Collections.Generic;

namespace DynamoPlayer
{
    internal class DynamoWorkspaceJson
    {
        public string Author { get; set; }
        public string Description { get; set; }
        public ExtensionWorkspaceDataJson[] ExtensionWorkspaceData { get; set; }
        public Uri GraphDocumentationURL { get; set; }
        public LintingJson Linting { get; set; }
        public string Name { get; set; }
        public string Thumbnail { get; set; }
        public ViewJson View { get; set; }

        internal class DynamoViewJson
        {
            public string Version { get; set; }
        }

        internal class ExtensionWorkspaceDataJson
        {
            /// <summary>
            /// Each extension's data is a flat map of string keys to string values.
            /// </summary>
            public Dictionary<string, string> Data { get; set; }
            public string Name { get; set; }
        }

        internal class LintingJson
        {
            public string activeLinter { get; set; }
            public int errorCount { get; set; }
            public int warningCount { get; set; }
        }

        internal class ViewJson
        {
            public DynamoViewJson Dynamo { get; set; }
        }
    }
}
