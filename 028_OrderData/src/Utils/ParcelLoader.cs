/*
 * Parcel loader that only checks its input. ParseRepresentationString succeeds when the
 * representation JSON deserializes into a list of Parcel objects, while CanConvert reports false,
 * CreateModels always returns CreateModelFailed, and the download URL and file name are empty
 * strings.
 */
using System.Text.Json;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using Autodesk.Revit.DB.SharpGLTFWrapper;
using Autodesk.Revit.ApplicationServices;

namespace OrderData.Utils
{
    public class ParcelLoader : DataLoader
    {
        public ParcelLoader(string repStr, string geolocationStr, string attributionStr)
            : base(repStr, geolocationStr, attributionStr)
        {
        }

        public override bool CanConvert()
        {
            return false;
        }

        public override ConvertResult CreateModels(Document revitDoc)
        {
            return ConvertResult.CreateModelFailed;
        }

        public override void GetDownloadURLAndFileName(out string url, out string fileName)
        {
            url = string.Empty;
            fileName = string.Empty;
        }

        public override bool ParseRepresentationString()
        {
            // System.Text.Json returns null for the literal JSON null, which gives false;
            // malformed text throws to the caller.
            var parcel = JsonSerializer.Deserialize<List<Parcel>>(m_representationJSONStr);
            return parcel != null;
        }
    }
}
