using Autodesk.C4R.Versioning.Client.Entities;
using Newtonsoft.Json;

namespace Autodesk.C4R.Versioning.Client.Requests
{
    /// <summary>
    /// How a model is packaged when it is published, chosen by file type.
    /// </summary>
    public enum PublishType
    {
        WithLinks,      //for rvt with dependencies
        WithoutLinks,   //for rvt without dependecies (deprecated)
        /// <summary>
        /// Used for the file types listed here; Hybrid covers the rest.
        /// </summary>
        NoZipFile,      //for ipt, nwc, nwd, sdb, dwfx, skp, dwf, dwg, rcp, 
        Hybrid          //for all the rest
    }
}
