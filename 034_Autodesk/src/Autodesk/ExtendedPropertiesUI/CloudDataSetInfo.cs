/*
 * Holds one dataset's lineage URN, read from JSON key lineageUrn and exposed to COM.
 */
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace Autodesk.ExtendedPropertiesUI
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class CloudDataSetInfo
    {
        [JsonProperty("lineageUrn")]
        public string LineageUrn { get; set; } = string.Empty;
    }
}
