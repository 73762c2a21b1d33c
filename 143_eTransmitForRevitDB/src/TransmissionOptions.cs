using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace eTransmitForRevitDB
{
    /// <summary>
    /// What goes into a transmission package, where it is written and how the copies are cleaned.
    /// </summary>
    public class TransmissionOptions
    {
        /// <summary>The version in the model server's admin REST service address.</summary>
        public static String ServiceVersion = "2027";

        private String m_baseOutputDirectory;
        private List<ExternalFileReferenceType> m_includedTypes;

        public TransmissionOptions(String baseOutputDirectory, IEnumerable<ExternalFileReferenceType> includedTypes)
        {
            m_baseOutputDirectory = baseOutputDirectory;
            m_includedTypes = new List<ExternalFileReferenceType>(includedTypes);
            SheetOptions = SheetOptions.AllViews;
            CustomizedViewTypes = new CustomizedViewTypes();
        }

        public String GetBaseOutputDirectory() { return m_baseOutputDirectory; }

        public IList<ExternalFileReferenceType> GetIncludedTypes() { return m_includedTypes; }

        /// <summary>One folder per main model instead of one folder for all.</summary>
        public bool MultipleOutputDirectories { get; set; }
        public bool OpenAndUpgrade { get; set; }
        public bool RemoveWorksets { get; set; }
        public bool PurgeUnused { get; set; }
        public bool DeleteSheets { get; set; }
        public SheetOptions SheetOptions { get; set; }
        public CustomizedViewTypes CustomizedViewTypes { get; set; }
    }
}
