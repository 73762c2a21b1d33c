/*
 * Adds duct insulation of one type, the first DuctInsulationType the document yields, to the
 * ducts, duct fittings and duct accessories of one mechanical system. The entry method only stores
 * the system id and the thickness in millimeters and calls ProcessRequest. Execute reads those
 * fields, so they must be set first. Execute resolves the system and walks its duct network inside
 * a single transaction, creating insulation per element and counting successes and failures. It
 * writes a summary with per-element details to the Revit journal and commits. IsDuctFitting
 * decides which family instances qualify, and GetFittingTypeName labels them in the details.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Assistant.Tools.Core;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.MEP
{
    /// <summary>
    /// Tool for adding duct insulation to all elements in a system
    /// </summary>
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = false, ForPublicServer = false)]
    public class AddDuctInsulationToSystemTool : ToolBase
    {
        private long m_systemId;
        private double m_thicknessMm;

        public override string ToolName => "addDuctInsulationToSystem";

        /// <summary>
        /// Adds duct insulation to all duct components in a system
        /// </summary>
        [McpServerTool(Name = "addDuctInsulationToSystem", Title = "Add Duct Insulation to System", ReadOnly = false)]
        [Description("Adds duct insulation to all duct components in a system using default insulation type.")]
        public Dictionary<string, object> AddDuctInsulationToSystem(
            [Description("The ID of the duct system")] long systemId,
            [Description("Insulation thickness in millimeters")] double thickness
        )
        {
            m_systemId = systemId;
            m_thicknessMm = thickness;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            // The counters and the detail list feed both the returned outcome and the journal
            // entry.
            int successCount = 0;
            int errorCount = 0;
            List<string> processedElements = new List<string>();
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                // Get the mechanical system from ID
                if (!(doc.GetElement(new ElementId(m_systemId)) is MechanicalSystem targetSystem))
                {
                    // A missing element and an element that is not a MechanicalSystem both end
                    // here with the same message.
                    return HandleError($"Invalid duct system id: {m_systemId}");
                }

                // Get all elements in the duct network (includes ducts and fittings/connectors)
                ElementSet ductNetwork = targetSystem.DuctNetwork;

                // A null or empty network returns before any transaction is opened, so the
                // document is left untouched.
                if (ductNetwork == null || ductNetwork.Size == 0)
                {
                    return HandleError($"No ducts found in system '{targetSystem.Name}' (ID: {m_systemId})");
                }

                // Convert millimeters to feet
                double thicknessInFeet = m_thicknessMm / 304.8;

                // Use the first duct insulation type in the document as the default type
                ElementId defaultInsulationTypeId = new FilteredElementCollector(doc).OfClass(typeof(DuctInsulationType)).FirstElementId();

                // Start a transaction
                using (Transaction transaction = new Transaction(doc, "Add Duct Insulation To System"))
                {
                    // One transaction covers all elements, so the insulation created either
                    // commits together or is rolled back together.
                    transaction.Start();
                    try
                    {
                        // Create insulation for each element
                        foreach (Element element in ductNetwork)
                        {
                            // Check if element is a duct
                            if (element is Duct duct)
                            {
                                // Each element has its own try, so a failure on one duct
                                // increments errorCount and the loop moves on within the same
                                // transaction.
                                try
                                {
                                    // Create duct insulation
                                    DuctInsulation insulation = DuctInsulation.Create(doc, duct.Id, defaultInsulationTypeId, thicknessInFeet);
                                    // A null return is counted as a failure, the same way a thrown
                                    // exception is.
                                    if (insulation != null)
                                    {
                                        successCount++;
                                        processedElements.Add($"Added insulation to duct ID {duct.Id.Value}");
                                    }
                                    else
                                    {
                                        errorCount++;
                                        processedElements.Add($"Failed to add insulation to duct ID {duct.Id.Value}");
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    errorCount++;
                                    processedElements.Add($"Error adding insulation to duct ID {duct.Id.Value}: {ex.Message}");
                                }
                            }
                            // Check if element is a duct fitting or accessory
                            else if (element is FamilyInstance fitting && IsDuctFitting(fitting))
                            {
                                // Fittings and accessories follow the same create-and-count
                                // pattern as ducts.
                                try
                                {
                                    // Create duct insulation for fittings
                                    DuctInsulation insulation = DuctInsulation.Create(doc, fitting.Id, defaultInsulationTypeId, thicknessInFeet);
                                    if (insulation != null)
                                    {
                                        successCount++;
                                        // The label is computed only for the details text and does
                                        // not affect counting.
                                        string fittingTypeName = GetFittingTypeName(fitting);
                                        processedElements.Add($"Added insulation to {fittingTypeName} ID {fitting.Id.Value}");
                                    }
                                    else
                                    {
                                        errorCount++;
                                        string fittingTypeName = GetFittingTypeName(fitting);
                                        processedElements.Add($"Failed to add insulation to {fittingTypeName} ID {fitting.Id.Value}");
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    errorCount++;
                                    string fittingTypeName = GetFittingTypeName(fitting);
                                    processedElements.Add($"Error adding insulation to {fittingTypeName} ID {fitting.Id.Value}: {ex.Message}");
                                }
                            }
                        }
                        // Network elements that are neither ducts nor qualifying fittings are
                        // passed over and not counted in either total. The success count covers
                        // ducts and fittings together.
                        string outcome = $"Insulation added to {successCount} duct components (ducts and fittings) in system '{targetSystem.Name}' (ID: {m_systemId})";
                        if (errorCount > 0)
                        {
                            // Components counted in errorCount are reported here as skipped.
                            outcome += $". {errorCount} components were skipped";
                        }
                        outcome += $". Thickness: {(m_thicknessMm)} mm. Insulation Type: Default.";
                        // The journal is written before Commit, so the entry is recorded even if
                        // Commit then throws and the catch rolls back.
                        uiApp.Application.WriteJournalComment(outcome + $" Details: {string.Join("; ", processedElements)}", true);
                        transaction.Commit();
                        return new Dictionary<string, object> { { "outcome", outcome } };
                    }
                    catch (System.Exception txEx)
                    {
                        // Any exception that escapes the per-element handlers, such as one from
                        // journal writing or Commit, undoes all insulation created so far. It is
                        // rethrown wrapped and reaches the outer catch.
                        transaction.RollBack();
                        throw new System.Exception($"Failed to add duct insulation: {txEx.Message}");
                    }
                }
            }
            catch (System.Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }

        /// <summary>
        /// Checks if a family instance is a duct fitting or duct accessory
        /// </summary>
        private bool IsDuctFitting(FamilyInstance element)
        {
            try
            {
                // A null instance, a missing category, or a missing category id means the element
                // is not treated as a fitting.
                if (element?.Category?.Id == null)
                {
                    return false;
                }

                // The category id value is cast to BuiltInCategory. Ids of non-built-in categories
                // match neither member tested below.
                BuiltInCategory categoryId = (BuiltInCategory)element.Category.Id.Value;

                // Duct accessories are treated like fittings and receive insulation too.
                return categoryId == BuiltInCategory.OST_DuctFitting ||
                       categoryId == BuiltInCategory.OST_DuctAccessory;
            }
            catch (System.Exception)
            {
                // Any exception while reading the category counts as not a fitting, so Execute
                // skips the element.
                return false;
            }
        }

        /// <summary>
        /// Gets a readable name for the fitting type
        /// </summary>
        private string GetFittingTypeName(FamilyInstance fitting)
        {
            try
            {
                // The family name drives the label, and the first match in this order wins. For
                // example, "Tee Transition" yields "Duct Tee" because "tee" is tested before
                // "transition". Matching is case-insensitive through ToLower.
                if (fitting.Symbol?.Family?.Name != null)
                {
                    string familyName = fitting.Symbol.Family.Name;

                    // Common duct fitting types
                    if (familyName.ToLower().Contains("elbow"))
                        return "Duct Elbow";
                    else if (familyName.ToLower().Contains("tee") || familyName.ToLower().Contains("wye"))
                        return "Duct Tee";
                    else if (familyName.ToLower().Contains("transition"))
                        return "Duct Transition";
                    else if (familyName.ToLower().Contains("reducer"))
                        return "Duct Reducer";
                    else if (familyName.ToLower().Contains("cap") || familyName.ToLower().Contains("end"))
                        return "Duct Cap";
                    else if (familyName.ToLower().Contains("damper"))
                        return "Duct Damper";
                    else if (familyName.ToLower().Contains("diffuser") || familyName.ToLower().Contains("grille"))
                        return "Air Terminal";
                    else
                        return "Duct Fitting (" + familyName + ")";
                }

                // Without a family name the label falls back to the category name, then to a fixed
                // text.
                return fitting.Category?.Name ?? "Duct Component";
            }
            catch (System.Exception)
            {
                // Labeling failures never interrupt the insulation loop; a fixed label is used
                // instead.
                return "Duct Fitting";
            }
        }
    }
}
