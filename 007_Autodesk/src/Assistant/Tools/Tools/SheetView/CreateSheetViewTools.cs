/*
 * Provides four MCP tools that create or change Revit views: a floor plan for a named level, a
 * section view from a world-space box and a direction angle, a named template applied to an
 * existing view, and a floor plan with an optional template. Each class uses the same pattern: its
 * attributed entry method copies the arguments into fields and calls ProcessRequest, and its
 * Execute override reads those fields, so Execute depends on the entry method having run first.
 * Execute resolves everything it needs before starting a transaction and makes the model change
 * inside it. Any exception becomes a HandleError result. Levels and templates are matched by exact
 * name, and the first match is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Autodesk.Assistant.Tools;

namespace Autodesk.Assistant.Tools.Tools.SheetView
{
    /// <summary>
    /// Creates a floor plan view on a named level, names it, and asks the UI to switch to it.
    /// </summary>
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class CreatePlanViewTool : ToolBase
    {
        /// <summary>
        /// Compared exactly with Level.Name. If several levels share the name, the first one the
        /// collector returns is used.
        /// </summary>
        private string m_levelName;
        /// <summary>
        /// An empty or null value selects the generated name 'Auto-Floor Plan - &lt;level
        /// name&gt;'.
        /// </summary>
        private string m_planName;

        public override string ToolName => "createPlanView";

        [McpServerTool(Name = "createPlanView", 
            Title = "Create Plan View", 
            ReadOnly = false)]
        [Description("Create a floor plan view for the specified level and sets it as the active view. Returns the new view's ElementId as a string.")]
        public Dictionary<string, object> CreatePlanView(
            [Description("The name of the level to create the plan view for")] string levelName,
            [Description("The name for the created view")] string newName = "")
        {
            m_levelName = levelName;
            m_planName = newName;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                var doc = uiApp.ActiveUIDocument.Document;

                Level level = new FilteredElementCollector(doc)
                    .OfClass(typeof(Level))
                    .Cast<Level>()
                    .FirstOrDefault(l => l.Name == m_levelName);

                if (level == null)
                {
                    throw new System.Exception("Level '" + m_levelName + "' not found.");
                }

                // Takes the first FloorPlan view family type in the document, and any other floor
                // plan types are ignored.
                ViewFamilyType viewFamilyType = new FilteredElementCollector(doc)
                    .OfClass(typeof(ViewFamilyType))
                    .Cast<ViewFamilyType>()
                    .FirstOrDefault(vft => vft.ViewFamily == ViewFamily.FloorPlan);

                if (viewFamilyType == null)
                {
                    throw new System.Exception("No FloorPlan ViewFamilyType found.");
                }

                using (Transaction trans = new Transaction(doc, "Create Plan View"))
                {
                    trans.Start();
                    ViewPlan viewPlan = ViewPlan.Create(doc, viewFamilyType.Id, level.Id);

                    // The name is set in the same transaction as the creation. For level 'Level 1'
                    // with no name given, the view becomes 'Auto-Floor Plan - Level 1'. If Revit
                    // rejects the name, the exception leaves the using block before Commit and
                    // reaches the outer catch.
                    if (string.IsNullOrEmpty(m_planName))
                    {
                        viewPlan.Name = "Auto-Floor Plan - " + level.Name;
                    }
                    else
                    {
                        viewPlan.Name = m_planName;
                    }
                    trans.Commit();

                    // The view change is requested only after Commit, so the view being shown
                    // already exists in the committed model.
                    uiApp.ActiveUIDocument.RequestViewChange(viewPlan);

                    var result = new Dictionary<string, object>
                    {
                        { "ElementId", viewPlan.Id.ToString() }
                    };
                    return result;
                }
            }
            catch (System.Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// Creates a section view whose crop box covers a given world-space box as seen from a
    /// compass-style angle, then names the view.
    /// </summary>
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class CreateSectionViewTool : ToolBase
    {
        /// <summary>
        /// The box bounds are stored by CreateSectionView only after it has checked that each max
        /// exceeds its min.
        /// </summary>
        private double m_minX;
        private double m_minY;
        private double m_minZ;
        private double m_maxX;
        private double m_maxY;
        private double m_maxZ;
        /// <summary>
        /// The angle is in degrees and is not range-checked. Values such as 450 or -90 simply wrap
        /// through the sine and cosine in Execute.
        /// </summary>
        private double m_viewDirectionAngle;
        private string m_viewName;
        /// <summary>
        /// When null, Execute uses the box's horizontal diagonal as the depth.
        /// </summary>
        private double? m_depth;

        public override string ToolName => "createSectionView";

        [McpServerTool(Name = "createSectionView", 
            Title = "Create Section View", 
            ReadOnly = false)]
        [Description("Create a section view for the specified bounding box. Returns the new view's ElementId as a string.")]
        public Dictionary<string, object> CreateSectionView(
            [Description("Minimum X coordinate of the bounding box")] double minX,
            [Description("Minimum Y coordinate of the bounding box")] double minY,
            [Description("Minimum Z coordinate (elevation) of the bounding box")] double minZ,
            [Description("Maximum X coordinate of the bounding box")] double maxX,
            [Description("Maximum Y coordinate of the bounding box")] double maxY,
            [Description("Maximum Z coordinate (elevation) of the bounding box")] double maxZ,
            [Description("View direction angle in degrees (0° = looking North/+Y, 90° = looking West/-X, 180° = looking South/-Y, 270° = looking East/+X)")] double viewDirectionAngle,
            [Description("Optional custom name for the section view. If not provided, a default name with timestamp will be generated")] string viewName = null,
            [Description("Optional depth of the section view (how far it can see into the model). If not provided, defaults to the width of the bounding box")] double? depth = null)
        {
            // An invalid range returns a HandleError result straight away. The fields keep their
            // previous values and ProcessRequest is not called.
            if (maxX <= minX)
            {
                return HandleError("Argument exception: maxX must be greater than minX");
            }
            if (maxY <= minY)
            {
                return HandleError("Argument exception: maxY must be greater than minY");
            }
            if (maxZ <= minZ)
            {
                return HandleError("Argument exception: maxZ must be greater than minZ");
            }
            // A null depth passes this check, and only a given value of zero or less is rejected.
            if (depth.HasValue && depth.Value <= 0)
            {
                return HandleError("Argument exception: depth must be greater than 0 if specified");
            }

            m_minX = minX;
            m_minY = minY;
            m_minZ = minZ;
            m_maxX = maxX;
            m_maxY = maxY;
            m_maxZ = maxZ;
            m_viewDirectionAngle = viewDirectionAngle;
            m_viewName = viewName;
            m_depth = depth;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                var doc = uiApp.ActiveUIDocument.Document;

                // The first Section view family type found is used.
                ViewFamilyType viewFamilyType = new FilteredElementCollector(doc)
                    .OfClass(typeof(ViewFamilyType))
                    .Cast<ViewFamilyType>()
                    .FirstOrDefault(vft => vft.ViewFamily == ViewFamily.Section);
                
                if (viewFamilyType == null)
                {
                    throw new System.Exception("No Section ViewFamilyType found.");
                }
                
                using (Transaction trans = new Transaction(doc, "Create Section View"))
                {
                    trans.Start();

                    // This inner try rolls the transaction back on any failure and rethrows with a
                    // section-specific prefix, which the outer catch wraps again.
                    try
                    {
                        // Calculate the direction vector from the angle (convert degrees to radians)
                        double angleInRadians = m_viewDirectionAngle * Math.PI / 180.0;
                        
                        // Calculate the center point of the bounding box along the view direction
                        double centerX = (m_minX + m_maxX) / 2;
                        // Only X and Y are centred. The origin sits at minZ, so the local height
                        // runs upward from the bottom of the box.
                        double centerY = (m_minY + m_maxY) / 2;
                        
                        // Create a transform for the section view based on the angle
                        Transform transform = Transform.Identity;
                        transform.Origin = new XYZ(centerX, centerY, m_minZ);
                        
                        // Calculate the right vector (perpendicular to view direction)
                        XYZ viewDirection = new XYZ(-Math.Sin(angleInRadians), Math.Cos(angleInRadians), 0);
                        // The view direction computed above is (0,1,0) at 0°, (-1,0,0) at 90°,
                        // (0,-1,0) at 180° and (1,0,0) at 270°, which matches the angles in the
                        // parameter description.
                        XYZ upVector = new XYZ(0, 0, 1); // Z is always up
                        // rightVector is viewDirection rotated -90° about Z, so the three bases
                        // form an orthonormal frame. For example, at 0° view = (0,1,0) and right =
                        // (1,0,0).
                        XYZ rightVector = new XYZ(Math.Cos(angleInRadians), Math.Sin(angleInRadians), 0);
                        
                        // BasisX is the right vector, BasisY is up, and BasisZ points back toward
                        // the viewer, so the frame is right-handed. Local Min/Max below are measured
                        // in this frame: X is across the cut, Y is height, and Z is depth.
                        transform.BasisX = rightVector.Normalize();
                        transform.BasisY = upVector;
                        // Negating the view direction makes BasisZ equal BasisX × BasisY. For
                        // example, at 90° right is (0,1,0), up is (0,0,1) and BasisZ is (1,0,0).
                        transform.BasisZ = viewDirection.Negate().Normalize();
                        
                        // Create bounding box for the section view
                        BoundingBoxXYZ sectionBox = new BoundingBoxXYZ();
                        
                        // Calculate the dimensions of the bounding box
                        double width = Math.Sqrt(Math.Pow(m_maxX - m_minX, 2) + Math.Pow(m_maxY - m_minY, 2));
                        // Width, on the line above, is the horizontal diagonal of the box and does
                        // not depend on the angle. For example, minX 0, maxX 30, minY 0 and maxY
                        // 40 give a width of 50 whatever the direction.
                        double height = m_maxZ - m_minZ;
                        // With no depth given, the depth equals the width, so it is 50 in the
                        // example.
                        double sectionDepth = m_depth ?? width; // Use provided depth or default to width
                        
                        // In the example the local box runs from -25 to 25 across the cut, from 0
                        // to the Z extent in height, and from 0 to 50 along BasisZ.
                        sectionBox.Min = new XYZ(-width / 2, 0, 0);
                        sectionBox.Max = new XYZ(width / 2, height, sectionDepth);
                        // The transform places the local box in the model. Without it, Min and Max
                        // would be read as world coordinates.
                        sectionBox.Transform = transform;
                        
                        // Create the section view
                        ViewSection sectionView = ViewSection.CreateSection(doc, viewFamilyType.Id, sectionBox);
                        // A blank name is replaced by a local-time stamp in yyyy-MM-dd HH-mm-ss
                        // form, with hyphens rather than colons in the time part.
                        sectionView.Name = string.IsNullOrEmpty(m_viewName) 
                            ? $"Section - {DateTime.Now:yyyy-MM-dd HH-mm-ss}" 
                            : m_viewName;
                        
                        trans.Commit();

                        var result = new Dictionary<string, object>
                        {
                            { "ElementId", sectionView.Id.ToString() }
                        };
                        return result;
                    }
                    catch (System.Exception ex)
                    {
                        trans.RollBack();
                        throw new System.Exception("Failed to create a Section View: " + ex.Message);
                    }
                }
            }
            catch (System.Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// Assigns a named view template to an existing view and reports the previous template, the
    /// view type and some of the template's settings.
    /// </summary>
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class ApplyViewTemplateToViewTool : ToolBase
    {
        private long m_viewId;
        private string m_viewTemplateName;

        public override string ToolName => "applyViewTemplateToView";

        [McpServerTool(Name = "applyViewTemplateToView", 
            Title = "Apply View Template To View", 
            ReadOnly = false)]
        [Description("Apply a view template to an existing view. Changes the visual standards and display settings of floor plans, sections, elevations, etc. Use getViews to find view IDs and getAllViewTemplates to discover available templates.")]
        public Dictionary<string, object> ApplyViewTemplateToView(
            [Description("The ID of the existing view to apply the template to")] long viewId,
            [Description("The exact name of the view template to apply")] string viewTemplateName)
        {
            m_viewId = viewId;
            m_viewTemplateName = viewTemplateName;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                var doc = uiApp.ActiveUIDocument.Document;
                
                // Get the view to apply template to
                var view = doc.GetElement(new ElementId(m_viewId)) as Autodesk.Revit.DB.View;
                // Both an id that does not exist and an id that names a non-view element end up
                // here.
                if (view == null)
                {
                    throw new System.Exception($"View with ID '{m_viewId}' not found.");
                }
                
                // A template target is refused before the template lookup runs.
                if (view.IsTemplate)
                {
                    throw new System.Exception($"Cannot apply view template to another view template. Target view '{view.Name}' is itself a template.");
                }
                
                // Get the view template
                Autodesk.Revit.DB.View template = new FilteredElementCollector(doc)
                    .OfClass(typeof(Autodesk.Revit.DB.View))
                    .WhereElementIsNotElementType()
                    .Cast<Autodesk.Revit.DB.View>()
                    .FirstOrDefault(v => v.IsTemplate && v.Name == m_viewTemplateName);
                
                // Templates are searched among non-type View elements by IsTemplate and exact
                // name, and the first match wins.
                if (template == null)
                {
                    throw new System.Exception($"View template '{m_viewTemplateName}' not found.");
                }
                
                using (Transaction trans = new Transaction(doc, "Apply View Template"))
                {
                    trans.Start();
                    
                    try
                    {
                        // Track what changed
                        string oldTemplateName = "None";
                        // The old template name is read before the assignment below overwrites
                        // ViewTemplateId. 'None' means no template was set, and 'Unknown' means
                        // the old id no longer resolves to a view.
                        if (view.ViewTemplateId != ElementId.InvalidElementId)
                        {
                            var oldTemplate = doc.GetElement(view.ViewTemplateId) as Autodesk.Revit.DB.View;
                            oldTemplateName = oldTemplate?.Name ?? "Unknown";
                        }
                        
                        // Apply the template
                        view.ViewTemplateId = template.Id;
                        
                        trans.Commit();
                        
                        // The message is built after Commit from the live view and template
                        // objects. It puts each item on its own line: the view type, the
                        // template's scale and its detail level.
                        string resultMessage = $"Successfully applied view template '{m_viewTemplateName}' to view '{view.Name}'.\n" +
                                             $"Previous template: {oldTemplateName}\n" +
                                             $"View Type: {view.ViewType}\n" +
                                             $"Template Scale: {template.Scale}\n" +
                                             $"Template Detail Level: {template.DetailLevel}";
                        
                        var result = new Dictionary<string, object>
                        {
                            { "titleBlockId", resultMessage }
                        };
                        return result;
                    }
                    catch (System.Exception ex)
                    {
                        trans.RollBack();
                        string error = $"Failed to apply view template '{m_viewTemplateName}' to view '{view.Name}': {ex.Message}";
                        throw new System.Exception(error);
                    }
                }
            }
            catch (System.Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// Creates a floor plan for a named level, optionally assigns a floor-plan template to it, and
    /// tries to make it the active view.
    /// </summary>
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class CreatePlanViewWithTemplateTool : ToolBase
    {
        private string m_levelName;
        private string m_viewTemplateName;

        public override string ToolName => "createPlanViewWithTemplate";

        [McpServerTool(Name = "createPlanViewWithTemplate", 
            Title = "Create Plan View With Template", 
            ReadOnly = false)]
        [Description("Create a floor plan view with optional view template application. Ensures consistent visual standards by applying template settings during creation. Use getAllViewTemplates first to discover available templates.")]
        public Dictionary<string, object> CreatePlanViewWithTemplate(
            [Description("The name of the level to create the plan view for")] string levelName,
            [Description("Optional view template name to apply (leave empty for no template)")] string viewTemplateName = "")
        {
            m_levelName = levelName;
            m_viewTemplateName = viewTemplateName;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                var doc = uiApp.ActiveUIDocument.Document;

                // Get the specified level
                Level level = new FilteredElementCollector(doc)
                    .OfClass(typeof(Level))
                    .Cast<Level>()
                    .FirstOrDefault(l => l.Name == m_levelName);

                if (level == null)
                {
                    throw new System.Exception("Level '" + m_levelName + "' not found.");
                }

                // Get the floor plan view family type
                ViewFamilyType viewFamilyType = new FilteredElementCollector(doc)
                    .OfClass(typeof(ViewFamilyType))
                    .Cast<ViewFamilyType>()
                    .FirstOrDefault(vft => vft.ViewFamily == ViewFamily.FloorPlan);

                if (viewFamilyType == null)
                {
                    throw new System.Exception("No FloorPlan ViewFamilyType found.");
                }

                // Find view template if specified
                Autodesk.Revit.DB.View viewTemplate = null;
                // The template lookup and the FloorPlan compatibility check both run before the
                // transaction. A bad name or a template of another view type therefore fails
                // without creating any view.
                if (!string.IsNullOrEmpty(m_viewTemplateName))
                {
                    viewTemplate = new FilteredElementCollector(doc)
                        .OfClass(typeof(Autodesk.Revit.DB.View))
                        .WhereElementIsNotElementType()
                        .Cast<Autodesk.Revit.DB.View>()
                        .FirstOrDefault(v => v.IsTemplate && v.Name == m_viewTemplateName);
                    
                    if (viewTemplate == null)
                    {
                        throw new System.Exception($"View template '{m_viewTemplateName}' not found.");
                    }
                    
                    // Verify template is compatible with floor plan views
                    if (viewTemplate.ViewType != ViewType.FloorPlan)
                    {
                        throw new System.Exception($"View template '{m_viewTemplateName}' is not compatible with floor plan views. Template type: {viewTemplate.ViewType}");
                    }
                }

                // Declared outside the using block so the new view can still be activated after
                // the transaction has finished.
                ViewPlan resultView = null;
                using (Transaction trans = new Transaction(doc, "Create Plan View with Template"))
                {
                    // The name follows the template argument. It is 'Auto-Floor Plan - Level 1'
                    // with no template and 'Floor Plan - Level 1 (Arch)' for a template named
                    // Arch. The name is set before the template is assigned.
                    trans.Start();
                    
                    // Create the plan view
                    ViewPlan viewPlan = ViewPlan.Create(doc, viewFamilyType.Id, level.Id);

                    // Set view name
                    viewPlan.Name = string.IsNullOrEmpty(m_viewTemplateName) 
                        ? "Auto-Floor Plan - " + level.Name
                        : $"Floor Plan - {level.Name} ({m_viewTemplateName})";

                    // Apply view template if specified
                    if (viewTemplate != null)
                    {
                        try
                        {
                            // A failed assignment is only written to debug output. The view is
                            // still committed without a template, and the result gives no sign of
                            // it.
                            viewPlan.ViewTemplateId = viewTemplate.Id;
                        }
                        catch (System.Exception templateEx)
                        {
                            // If template application fails, continue without template
                            System.Diagnostics.Debug.WriteLine($"Failed to apply template to plan view: {templateEx.Message}");
                        }
                    }

                    trans.Commit();
                    resultView = viewPlan;
                }

                // Set the view as active
                try
                {
                    // Activation runs after Commit. If setting ActiveView throws, the failure is
                    // only logged to debug output and the new view id is still returned.
                    uiApp.ActiveUIDocument.ActiveView = resultView;
                }
                catch (System.Exception activateEx)
                {
                    System.Diagnostics.Debug.WriteLine($"Could not set plan view as active: {activateEx.Message}");
                }

                var result = new Dictionary<string, object>
                {
                    { "ElementId", resultView.Id.ToString() }
                };
                return result;
            }
            catch (System.Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}
