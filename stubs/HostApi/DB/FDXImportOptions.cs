// Stand-in for the CAD host's data-model API: FDXImportOptions, how exchange data is imported.
using System;

namespace Autodesk.Revit.DB
{
    public class FDXImportOptions : APIObject
    {
        public ElementCreationModeForImport CreationMode { get; set; }
        public bool CreateLevels { get; set; }
        public string ExchangeId { get; set; }
        public Guid ExternalDataGUID { get; set; }
    }
}
