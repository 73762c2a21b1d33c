/*
 * Holds a numeric group id and the string items for that group, with a nested enum naming two
 * accordion groups. Items starts as an empty array rather than null.
 */
using System;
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
    public class ExpandedItemsInfo
    {
        public enum EGroupId { ACCORDION_GRIDTREE, ACCORDION_SETTING }

        public int GroupId { get; set; }        
        public string[] Items { get; set; } = Array.Empty<string>();
    }
}
