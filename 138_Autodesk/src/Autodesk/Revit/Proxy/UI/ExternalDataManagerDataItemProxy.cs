/*
 * Holds one external data item's display fields; each string starts empty rather than null, and
 * each number starts at zero, so a fresh item can be shown without null checks.
 */
using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host side of ExternalDataManagerDataItem.</summary>
    public class ExternalDataManagerDataItemProxy : UIProxy
    {
        public Autodesk.Revit.UI.ExternalDataManagerDataItemId ItemId { get; set; }
        public string Name { get; set; } = "";
        public string Path { get; set; } = "";
        public int Size { get; set; }
        public Autodesk.Revit.DB.LinkedFileStatus Status { get; set; }
        public string ReferenceType { get; set; } = "";
        public string PathType { get; set; } = "";
        public string Resolution { get; set; } = "";
        public string Version { get; set; } = "";
        public string LocalAlias { get; set; } = "";
        public int Count { get; set; }
        public int PositionsNotSaved { get; set; }
        public string ScenarioName { get; set; } = "";
        /// <summary>
        /// MemberwiseClone makes a shallow copy: reassigning the copy's strings or numbers leaves
        /// this item unchanged, but any reference-typed field, such as ItemId if it is a class,
        /// points to the same object in both.
        /// </summary>
        public ExternalDataManagerDataItemProxy Copy() => (ExternalDataManagerDataItemProxy)MemberwiseClone();
    }
}
