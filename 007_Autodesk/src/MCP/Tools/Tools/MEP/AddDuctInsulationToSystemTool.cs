/*
 * Adds duct insulation to the ducts and duct fittings of one mechanical system, in a single
 * transaction. The tool method stores the system Id and a thickness in millimeters, then calls
 * ProcessRequest, and Execute reads them back. Execute resolves the system, converts the thickness
 * to feet and takes the first DuctInsulationType the document returns. It then walks the system's
 * DuctNetwork, inserting insulation on each Duct and each family instance in the duct fitting or
 * duct accessory category. A failure on one element is counted and noted without stopping the run.
 * A summary is written to the Revit journal and returned as the outcome.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System.ComponentModel;
using Autodesk.MCP.Tools.Properties;

namespace Autodesk.MCP.Tools.Tools.MEP;

[McpServerToolType]
[RevitMCPTool(ForPrivateServer = false, ForPublicServer = false)]
public class AddDuctInsulationToSystemTool : ToolBase
{
    private long m_systemId;
    private double m_thicknessMm;

    public override string ToolName => "add_duct_insulation_to_system";

    [McpServerTool(
        Name = "add_duct_insulation_to_system",
        Title = "Add Duct Insulation to System",
        ReadOnly = false
    )]
    [Description("Adds duct insulation to all duct components in a system using default insulation type.")]
    public Dictionary<string, object> AddDuctInsulationToSystem(
        [Description("The Id of the duct system")] long systemId,
        [Description("Insulation thickness in millimeters")] double thickness)
    {
        // Execute reads both fields, so they must be set before ProcessRequest runs.
        m_systemId = systemId;
        m_thicknessMm = thickness;
        return ProcessRequest();
    }

    public override Dictionary<string, object> Execute(UIApplication uiApp)
    {
        int addedCount = 0;
        int skippedCount = 0;
        List<string> details = new List<string>();

        var doc = uiApp.ActiveUIDocument.Document;

        // Get the duct system element
        var ductSystem = doc.GetElement(new ElementId(m_systemId)) as MechanicalSystem;
        // The cast yields null both for a missing element and for an element that is not a
        // MechanicalSystem, so both give the same error.
        if (ductSystem == null)
        {
            throw new McpException($"Invalid duct system Id: {m_systemId}");
        }

        // Get all duct elements in the system
        var ductNetwork = ductSystem.DuctNetwork;
        if (ductNetwork == null || ductNetwork.Size == 0)
        {
            throw new McpException($"No ducts found in system '{ductSystem.Name}' (Id: {m_systemId})");
        }

        // Convert thickness from millimeters to feet (Revit internal units)
        double thicknessFeet = m_thicknessMm / 304.8; // Convert mm to feet

        // Get default insulation type (first duct insulation type in the document)
        ElementId defaultInsulationTypeId = new FilteredElementCollector(doc).OfClass(typeof(DuctInsulationType)).FirstElementId();

        using (Transaction trans = new Transaction(doc, Properties.Resources.Transaction_AddDuctInsulationToSystem))
        {
            trans.Start();
            try
            {
                // Add insulation to each duct element (including fittings)
                foreach (Element ductElement in ductNetwork)
                {
                    // Check if element is a Duct
                    if (ductElement is Duct duct)
                    {
                        // The per-element try keeps one failed insertion from reaching the outer
                        // catch, which would roll back every insertion made so far.
                        try
                        {
                            // Create insulation for the duct using default type
                            DuctInsulation insulation = DuctInsulation.Create(doc, duct.Id, defaultInsulationTypeId, thicknessFeet);

                            if (insulation != null)
                            {
                                addedCount++;
                                details.Add($"Added insulation to duct Id {duct.Id.Value}");
                            }
                            else
                            {
                                skippedCount++;
                                details.Add($"Failed to add insulation to duct Id {duct.Id.Value}");
                            }
                        }
                        catch (Exception ex)
                        {
                            skippedCount++;
                            details.Add($"Error adding insulation to duct Id {duct.Id.Value}: {ex.Message}");
                        }
                    }
                    // Check if element is a DuctFitting (elbows, tees, transitions, etc.)
                    else if (ductElement is FamilyInstance fitting && IsDuctFitting(fitting))
                    {
                        try
                        {
                            // Create insulation for the fitting using default type
                            DuctInsulation insulation = DuctInsulation.Create(doc, fitting.Id, defaultInsulationTypeId, thicknessFeet);

                            if (insulation != null)
                            {
                                addedCount++;
                                string fittingType = GetFittingTypeName(fitting);
                                details.Add($"Added insulation to {fittingType} Id {fitting.Id.Value}");
                            }
                            else
                            {
                                skippedCount++;
                                string fittingType = GetFittingTypeName(fitting);
                                details.Add($"Failed to add insulation to {fittingType} Id {fitting.Id.Value}");
                            }
                        }
                        catch (Exception ex)
                        {
                            skippedCount++;
                            string fittingType = GetFittingTypeName(fitting);
                            details.Add($"Error adding insulation to {fittingType} Id {fitting.Id.Value}: {ex.Message}");
                        }
                    }
                }

                string message = $"Insulation added to {addedCount} duct components (ducts and fittings) in system '{ductSystem.Name}' (Id: {m_systemId})";
                // Skipped counts both null returns and exceptions from DuctInsulation.Create.
                if (skippedCount > 0)
                    message += $". {skippedCount} components were skipped";
                
                message += $". Thickness: {m_thicknessMm} mm. Insulation Type: Default.";

                // Log details
                uiApp.Application.WriteJournalComment(message + " Details: " + string.Join("; ", details), true);

                trans.Commit();

                var outcome = new Dictionary<string, object>
                {
                    { "outcome", message }
                };
                return outcome;
            }
            catch (Exception ex)
            {
                // Any exception that reaches here, for example from the journal call or Commit,
                // discards every insertion in this run.
                trans.RollBack();
                throw new McpException($"Failed to add duct insulation: {ex.Message}");
            }
        }
    }

    /// <summary>
    /// Compares the category Id as a BuiltInCategory and accepts both duct fittings and duct
    /// accessories. A null element or category, or any exception, yields false.
    /// </summary>
    private bool IsDuctFitting(FamilyInstance element)
    {
        try
        {
            if (element?.Category?.Id == null) return false;

            var category = (BuiltInCategory)element.Category.Id.Value;
            return category == BuiltInCategory.OST_DuctFitting || 
                   category == BuiltInCategory.OST_DuctAccessory;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Gives a readable label for a fitting from its family name alone, used only in the detail
    /// messages. The tests run in order and the first match wins, so a family name containing both
    /// "tee" and "elbow" is labeled "Duct Elbow". Names that match nothing become "Duct Fitting
    /// (&lt;family&gt;)".
    /// </summary>
    private string GetFittingTypeName(FamilyInstance fitting)
    {
        try
        {
            if (fitting.Symbol?.Family?.Name != null)
            {
                string familyName = fitting.Symbol.Family.Name;
                string typeName = fitting.Symbol.Name;
                
                // Common duct fitting types
                if (familyName.ToLower().Contains("elbow")) return "Duct Elbow";
                if (familyName.ToLower().Contains("tee") || familyName.ToLower().Contains("wye")) return "Duct Tee";
                if (familyName.ToLower().Contains("transition")) return "Duct Transition";
                if (familyName.ToLower().Contains("reducer")) return "Duct Reducer";
                if (familyName.ToLower().Contains("cap") || familyName.ToLower().Contains("end")) return "Duct Cap";
                if (familyName.ToLower().Contains("damper")) return "Duct Damper";
                if (familyName.ToLower().Contains("diffuser") || familyName.ToLower().Contains("grille")) return "Air Terminal";
                
                return $"Duct Fitting ({familyName})";
            }
            
            // With no family name, falls back to the category name, then to "Duct Component".
            return fitting.Category?.Name ?? "Duct Component";
        }
        catch
        {
            return "Duct Fitting";
        }
    }
}
