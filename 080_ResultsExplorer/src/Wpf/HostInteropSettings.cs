using System;
using System.Collections.Generic;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;

using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using ResultsExplorer.Addin;

namespace ResultsExplorer.Wpf
{
    /// <summary>
    /// Colors are stored as text here, unlike the int arrays used in DisplayStylePropertiesData.
    /// </summary>
    public class ResultTypeSettingsTemplate
    {
        /// <summary>
        /// Result Type's name. Result Types can be defined as a particular fea solution followed by their analysis component 
        /// (reaction, element force, nodal displacement etc) or product specific names like wind, pier/spandrel stress. 
        /// This field actually restricts the template application to only these result types, defined by name.
        /// </summary>
        public string ResultTypeName { get; set; } = string.Empty;

        /// <summary>
        /// Name of display style
        /// </summary>
        public string DisplayStyle { get; set; } = string.Empty;
        /// <summary>
        /// ColorMin with which user wants to configure.
        /// For eg: To apply stresses as template for a few load cases and specific displays, user can configure one block of settings below where displaySettings and resultType ideally should be a different set among a bunch of load cases.
        /// </summary>
        public string ColorMin { get; set; } = string.Empty;

        /// <summary>
        /// ColorMax with which user wants to configure.
        /// For eg: To apply stresses as template for a few load cases and specific displays, user can configure one block of settings below where displaySettings and resultType ideally should be a different set among a bunch of load cases.
        /// </summary>
        public string ColorMax { get; set; } = string.Empty;

        /// <summary>
        /// If true, allow the element to be enlarged.
        /// </summary>
        public bool Enlarge { get; set; } = false;

        /// <summary>
        /// If true, allow the element to be redcued. Either Reduced or Enlarged can be true, but not both.
        /// </summary>
        public bool Reduce { get; set; } = false;


        /// <summary>
        /// If true, normalize the values of the results.
        /// </summary>
        public bool Normalize { get; set; } = false;

        /// <summary>
        /// If true, display labels.
        /// </summary>
        public bool Labels { get; set; } = false;


        /// <summary>
        /// Set to true, if the text is to be displayed.
        /// </summary>
        public bool Text { get; set; } = false;

        /// <summary>
        /// Set the transparency of the element. 50 represents 50%.
        /// </summary>
        public int Transparency { get; set; } = 50;
    }

    /// <summary>
    /// Id is a storage id kept as text; an empty value means the template is not stored yet.
    /// </summary>
    public class Template
    {
        /// <summary>
        /// User-defined name of the template
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Id of the template storage. Not necessary for the UI or the API
        /// </summary>
        public string Id { get; set; } = string.Empty;

        /// <summary>
        /// A derivatufe of a ResultTypeSettingsTemplate contain the settings template for a particular Result Type.
        /// </summary>
        public List<ResultTypeSettingsTemplate> Settings { get; set; } = new List<ResultTypeSettingsTemplate>();

        /// <summary>
        /// Applies to the entire template and specifies which subset of results the template can be used with.
        /// </summary>
        public string[] SelectBy { get; set; } = Array.Empty<string>();
    }
}
