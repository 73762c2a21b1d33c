/*
 * Captures a short summary of a Revit element, with its name, category, family, type and level,
 * for tool output, and records whether the capture worked. The constructor fills the properties in
 * one pass. Any exception stops the filling and becomes a Failure status with the exception's
 * message. Properties set before the throw keep their values, and later ones stay null or zero.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.MCP.Tools.Tools.ElementParameters;


namespace Autodesk.MCP.Tools.Models
{
    public class BasicElementInfo
    {
         
        public BasicElementInfo(Element element)
        {
            try
            {
                this.Name = element.Name;
                this.Category = element.Category?.Name;

                var typeId = element.GetTypeId();
                // TypeId is stored before the type is looked up. If the id does not resolve to an
                // ElementType, TypeId is still set while TypeName and FamilyName stay null.
                this.TypeId = typeId.Value;
                var elementType = element.Document.GetElement(typeId) as ElementType;
                if (elementType != null)
                {
                    // FamilyName is filled only for family instances. Other elements keep it null
                    // even when their type resolves.
                    if (element is FamilyInstance)
                        this.FamilyName = elementType.FamilyName;
                    this.TypeName = elementType.Name;
                }

                // The level comes from the shared parameter helper. A null level leaves LevelName
                // null and is not treated as a failure.
                this.LevelName = ElementParameterToolHelper.GetElementLevel(element)?.Name;

                this.ProcessingStatus = "Success";

            }
            catch (Exception ex)
            {
                this.ProcessingStatus = "Failure";
                this.ErrorMessage = ex.Message;
            }

        }


        [Description("Element name")]
        public string? Name { get; set; }
        [Description("Element category")]
        public string? Category { get; set; }

        [Description("Family name")]
        public string? FamilyName { get; set; }

        [Description("Type name")]
        public string? TypeName { get; set; }

        [Description("Type Id")]
        public long TypeId { get; set; }

        [Description("Level name")]
        public string? LevelName { get; set; }

        [Description("Information if processing of the object was successful: 'Success', 'Failure'")]
        public string? ProcessingStatus { get; set; }

        [Description("Error message if element processing failed")]
        public string? ErrorMessage { get; set; }

    }
}
