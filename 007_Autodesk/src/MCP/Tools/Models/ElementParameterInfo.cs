/*
 * Describes one Revit element parameter for tool output: its identity, its value in raw and
 * display form, its storage type, and its read-only and shared flags.
 */
using Autodesk.Revit.DB;
using System;
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Models
{
    public class ElementParameterInfo
    {
        /// <summary>
        /// Name, Value and StorageType are required, so every object initializer must set all
        /// three.
        /// </summary>
        public required string Name { get; set; }
        
        public string BuiltInParam;
        public string Guid { get; set; }

        [Description("Raw, machine-readable parameter value. Pass this back when calling other tools.")]
        public required string Value { get; set; }

        [Description("Use DisplayValue for user-facing text ONLY, never as input to other tools.")]
        public string DisplayValue { get; set; }
        
        public required string StorageType { get; set; }
        
        public bool IsReadOnly { get; set; }
        
        public bool IsShared { get; set; }
    }
}
