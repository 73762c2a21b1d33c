using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;

namespace Autodesk.Assistant.Tools.Models
{
    /// <summary>
    /// Enhanced bounding box information class
    /// </summary>
    public class BoundingBoxInfo
    {
        /// <summary>
        /// A null box leaves every coordinate at zero instead of throwing.
        /// </summary>
        public BoundingBoxInfo(BoundingBoxXYZ revitBB)
        {
            if (revitBB == null)
            {
                return;
            }
            // Copies the raw Revit coordinates without converting units, so the millimetre
            // descriptions do not describe these values.
            MinX = revitBB.Min.X;
            MinY = revitBB.Min.Y;
            MinZ = revitBB.Min.Z;
            MaxX = revitBB.Max.X;
            MaxY = revitBB.Max.Y;
            MaxZ = revitBB.Max.Z;
        }

        [Description("Minimum X coordinate in millimeters")]
        public double MinX { get; set; }

        [Description("Minimum Y coordinate in millimeters")]
        public double MinY { get; set; }

        [Description("Minimum Z coordinate in millimeters")]
        public double MinZ { get; set; }

        [Description("Maximum X coordinate in millimeters")]
        public double MaxX { get; set; }

        [Description("Maximum Y coordinate in millimeters")]
        public double MaxY { get; set; }

        [Description("Maximum Z coordinate in millimeters")]
        public double MaxZ { get; set; }
    }

    /// <summary>
    /// Enhanced element parameter information class
    /// </summary>
    public class ElementParameterInfo
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string StorageType { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsShared { get; set; }
        public bool IsTypeParameter { get; set; }
        public bool HasValue { get; set; }
    }

    /// <summary>
    /// Parameter filter class
    /// </summary>
    public class ParameterFilterCriteria
    {
        [Description("Name of the parameter to filter on")]
        public string ParameterName { get; set; }

        [Description("Value to compare against")]
        public string Value { get; set; }

        [Description("Comparison type: value of ComparisonOperator enum")]
        public ComparisonOperator ComparisonType { get; set; } = ComparisonOperator.Contains;
    }

    /// <summary>
    /// Enhanced parameter modification class
    /// </summary>
    public class ParameterModification
    {
        public string ParameterName { get; set; }
        public string Value { get; set; }
        public bool IsTypeParameter { get; set; }
    }

    /// <summary>
    /// Filter input for schedule operations
    /// </summary>
    public class ScheduleFilterInput
    {
        public string fieldName { get; set; }
        public string filterType { get; set; }
        public string value { get; set; }
        public bool isNumeric { get; set; }
        public bool isCaseSensitive { get; set; }
    }

    /// <summary>
    /// Group input for schedule operations
    /// </summary>
    public class ScheduleGroupInput
    {
        public string fieldName { get; set; }
        public bool showHeader { get; set; } = true;
        public bool showFooter { get; set; }
        public bool showFooterTitle { get; set; }
        public bool showFooterCount { get; set; }
        public bool showBlankLine { get; set; }
    }

    /// <summary>
    /// Sort input for schedule operations
    /// </summary>
    public class ScheduleSortInput
    {
        public string FieldName { get; set; }
        public ScheduleSortOrder Direction { get; set; }
        public int SortOrder { get; set; }
    }

    // Model representation of the basic Revit element information, not dependent on any API, used only as serialization object for easier parsing in Intenders and Planners
    public class BasicElementInfo
    {
        public BasicElementInfo(Element element)
        {
            // A null element throws here, so callers must pass an existing element.
            Id = element.Id.Value;
            Name = element.Name;
            Category = element.Category?.Name;
        }

        /// <summary>
        /// Element ID
        /// </summary>
        [Description("Element ID")]
        public long Id { get; set; }

        /// <summary>
        /// Element name
        /// </summary>
        [Description("Element name")]
        public string Name { get; set; }

        /// <summary>
        /// Element category
        /// </summary>
        [Description("Element category")]
        public string Category { get; set; }
    }

    /// <summary>
    /// Element information class - detailed information based on model representation of the basic Revit element information
    /// </summary>
    public partial class ElementInfo : BasicElementInfo
    {
        public ElementInfo(Element element) : base(element)
        {
            try
            {
                // .NET type name of the element, e.g. Wall, Room
                ElementClass = element.GetType().Name;
                
                var elementType = element.GetTypeId();
                // An element with no type still stores the id value of InvalidElementId.
                TypeId = elementType.Value;
                var typeElement = element.Document.GetElement(elementType) as ElementType;
                if (typeElement != null)
                {
                    FamilyName = typeElement.FamilyName;
                    TypeName = typeElement.Name;
                }

                LevelName = GetElementLevel(element);

                //Get bounding box information
                var boundingBox = element.get_BoundingBox(null);
                if (boundingBox != null)
                {
                    BoundingBox = new BoundingBoxInfo(boundingBox);
                }

                // Get key parameters
                this.KeyParameters = GetKeyParameters(element);
                this.ProcessingStatus = "Success";
            }
            catch (Exception ex)
            {
                // The base constructor already set Id; this only keeps the record identifiable
                // when a later step throws.
                this.Id = element?.Id.Value ?? -1;
                this.ProcessingStatus = "Failure";
                this.ErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Element class (.NET type name)
        /// </summary>
        [Description("Element class (.NET type name)")]
        public string ElementClass { get; set; }

        /// <summary>
        /// Family name
        /// </summary>
        [Description("Family name")]
        public string FamilyName { get; set; }

        /// <summary>
        /// Type name
        /// </summary>
        [Description("Type name")]
        public string TypeName { get; set; }

        /// <summary>
        /// Type ID
        /// </summary>
        [Description("Type ID")]
        public long TypeId { get; set; }

        /// <summary>
        /// Level name
        /// </summary>
        [Description("Level name")]
        public string LevelName { get; set; }


        /// <summary>
        /// Bounding box information
        /// </summary>
        [Description("Element bounding box")]
        public BoundingBoxInfo BoundingBox { get; set; }

        /// <summary>
        /// Key parameters
        /// </summary>
        [Description("Key parameters and their values")]
        public Dictionary<string, string> KeyParameters { get; set; } = new();

        /// <summary>
        /// Processing status - 'Success' or 'Failure'
        /// </summary>
        [Description("Information if processing of the object was successful: 'Success', 'Failure'")]
        public string ProcessingStatus { get; set; }

        /// <summary>
        /// Error message
        /// </summary>
        [Description("Error message if element processing failed")]
        public string ErrorMessage { get; set; }

        // Commonly useful parameters for standard tool use
        private static readonly string[] s_commonlyImportantParametersNames = new[]
        {
                        "Mark", "Type Mark", "Height", "Width", "Length", "Area", "Volume",
                        "Material", "Fire Rating", "Assembly Code"
                    };


        /// <summary>
        /// Get key parameters from Revit element
        /// </summary>
        /// <param name="element">Revit element</param>
        /// <returns>List of key parameters with values</returns>
        private Dictionary<string, string> GetKeyParameters(Element element)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            try
            {
                // A failure partway keeps the parameters already read and drops the rest.
                foreach (string paramName in s_commonlyImportantParametersNames)
                {
                    var param = element.LookupParameter(paramName);
                    if (param != null && param.HasValue)
                    {
                        string value = GetParameterValue(param);
                        parameters[paramName] = value;
                    }
                }
            }
            catch
            {
                // Parameter retrieval failed, skip
            }

            return parameters;
        }

        /// <summary>
        /// Get the parameter value based on the type of the parameter
        /// </summary>
        private string GetParameterValue(Parameter parameter)
        {
            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    // Raw internal units with the current culture's number format, not the display
                    // string.
                    return parameter.AsDouble().ToString();
                case StorageType.Integer:
                    return parameter.AsInteger().ToString();
                case StorageType.String:
                    return parameter.AsString();
                case StorageType.ElementId:
                    // The id as a number, not the name of the element it points to.
                    return parameter.AsElementId()?.Value.ToString();
                default:
                    // Used for storage types with no typed accessor; the result may be null.
                    return parameter.AsValueString();
            }
        }
    }

    /// <summary>
    /// Selected view of model state which defines the selected view for model representation
    /// </summary>
    public enum SelectedViewType
    {
        /// <summary>
        /// Explicit values keep the serialized numbers stable if members are reordered.
        /// </summary>
        CurrentView = 0,
        AllViews = 1,
        SpecificView = 2,
    }

    /// <summary>
    /// Condition comparison types
    /// </summary>
    public enum ComparisonOperator
    {
        Equals,
        Contains,
        StartsWith,
        EndsWith,
        GreaterThan,
        LessThan
    }
}
