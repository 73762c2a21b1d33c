/*
 * Switches a list of Revit elements to one target type within a single transaction.
 * ChangeElementType rejects an empty ID list and stores the IDs and target type ID in fields that
 * Execute reads. Execute first confirms the target ID names an ElementType, then handles each
 * element separately. Family instances get the target as their family symbol, other elements with
 * a type go through ChangeTypeId, and anything else is reported. An exception for one element is
 * caught and logged, so the rest still change and the transaction commits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.ElementParameters
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class ChangeElementTypeTool : ToolBase
    {

        private long[] m_elementIds;
        /// <summary>
        /// The target type is kept as a raw ID and rebuilt into an ElementId wherever Execute needs
        /// it.
        /// </summary>
        private long m_newTypeId;

        #region Parent Class Properties

        public override string ToolName => "changeElementType";

        #endregion

        #region Public Methods

        [McpServerTool(Name = "changeElementType", Title = "Change Element Type", ReadOnly = false)]
        [Description("Change element types to new family symbols or new element types.")]
        public Dictionary<string, object> ChangeElementType(
            [Description("List of element ids to be changed.")]
            long[] elementIds,
            [Description("Id of the target type.")]
            long newTypeId)
        {
            if (elementIds == null || elementIds.Length == 0)
            {
                return HandleError("Element IDs array cannot be null or empty.");
            }

            m_elementIds = elementIds;
            m_newTypeId = newTypeId;

            return ProcessRequest();
        }

        #endregion

        #region Parent Class Methods

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                int successCount = 0;
                List<string> failures = new List<string>();

                // Check if the new type exists
                Element newTypeElement = doc.GetElement(new ElementId(m_newTypeId));
                // The pattern variable newType is used again below. An ID that exists but is not
                // an ElementType, such as a wall instance, returns an error before the transaction
                // starts, so nothing is modified.
                if (!(newTypeElement is ElementType newType))
                {
                    return HandleError($"Element type with ID {m_newTypeId} not found");
                }

                using (Transaction trans = new Transaction(doc, "Change Element Type"))
                {
                    trans.Start();

                    try
                    {
                        foreach (long elementId in m_elementIds)
                        {
                            Element element = doc.GetElement(new ElementId(elementId));
                            if (element == null)
                            {
                                failures.Add($"Element ID {elementId} not found");
                                continue;
                            }

                            try
                            {
                                bool changed = false;

                                // Handle FamilyInstance (most common case)
                                if (element is FamilyInstance familyInstance)
                                {
                                    // A family instance can only take a FamilySymbol; if the
                                    // target is some other ElementType, the element is logged as
                                    // failed and ChangeTypeId is not tried.
                                    if (newType is FamilySymbol newFamilySymbol)
                                    {
                                        // Activate the symbol if needed
                                        if (!newFamilySymbol.IsActive)
                                        {
                                            // Activating a symbol modifies the document, which
                                            // Revit allows only inside an open transaction, so
                                            // this step has to stay inside the transaction.
                                            newFamilySymbol.Activate();
                                        }

                                        // Change the symbol
                                        familyInstance.Symbol = newFamilySymbol;
                                        changed = true;
                                    }
                                    else
                                    {
                                        failures.Add($"ID {elementId}: New type is not a valid family symbol for this family instance");
                                        continue;
                                    }
                                }
                                // Handle other element types that support type changes
                                else if (element.GetTypeId() != ElementId.InvalidElementId)
                                {
                                    // For elements that support type changes
                                    element.ChangeTypeId(new ElementId(m_newTypeId));
                                    // Any element that reports a valid type ID takes this branch
                                    // with the same target type. If Revit rejects the type by
                                    // throwing, the catch below records the message for this
                                    // element only.
                                    changed = true;
                                }
                                else
                                {
                                    failures.Add($"ID {elementId}: Element type cannot be changed");
                                    continue;
                                }

                                // The counter is reached only when a branch assigned the type
                                // without continuing or throwing.
                                if (changed)
                                {
                                    successCount++;
                                }
                            }
                            catch (Exception typeEx)
                            {
                                // Catching per element keeps one bad element from aborting the
                                // loop, so the outer RollBack only runs for failures outside this
                                // block, such as Commit.
                                failures.Add($"ID {elementId}: {typeEx.Message}");
                            }
                        }

                        trans.Commit();
                    }
                    catch
                    {
                        trans.RollBack();
                        throw new Exception("Failed to change the type of the elements.");
                    }

                    // The target type ID is echoed in the response next to the success count,
                    // which is measured against every requested ID, including missing ones.
                    var response = new Dictionary<string, object>
                    {
                        { "outcome", $"Element type change completed. Success: {successCount}/{m_elementIds.Length} elements" },
                        { "newTypeId", m_newTypeId }
                    };

                    if (failures.Any())
                    {
                        // Failure messages are capped at five, and the count of the rest goes into
                        // additionalFailures.
                        response["failures"] = failures.Take(5).ToList();
                        if (failures.Count > 5)
                        {
                            response["additionalFailures"] = failures.Count - 5;
                        }
                    }

                    return response;
                }
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }

        #endregion
    }
}
