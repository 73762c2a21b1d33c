using System.Collections.Generic;

namespace Autodesk.LightboxUI
{
    /// <summary>
    /// The selected local element and the external elements it is associated with.
    /// </summary>
    public class JSExternalModelElementData
    {
        public string LocalElementId { get; set; }
        public List<string> ExternalElementIds { get; set; } = new List<string>();
    }
}
