/*
 * Lists every parameter of one Revit element and of its type without modifying the model.
 * GetElementParameters stores the ID in a field and calls ProcessRequest, and Execute reads that
 * field. Execute walks the element's parameters and then, if there is one, its ElementType's
 * parameters, turning each into an ElementParameterInfo through CreateParameterInfo. No
 * transaction is opened because nothing is written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Assistant.Tools.Models;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.ElementParameters
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class GetElementParametersTool : ToolBase
    {

        /// <summary>
        /// The ID set by GetElementParameters is read by Execute.
        /// </summary>
        private long m_elementId;

        #region Parent Class Properties

        public override string ToolName => "getElementParameters";

        #endregion

        #region Public Methods

        [McpServerTool(Name = "getElementParameters", Title = "Get Element Parameters", ReadOnly = true)]
        [Description("Get comprehensive parameter information for an element including values, types, and modification capabilities")]
        public Dictionary<string, object> GetElementParameters(
            [Description("Element ID to analyze for complete parameter information")]
            long elementId)
        {
            m_elementId = elementId;
            return ProcessRequest();
        }

        #endregion

        #region Parent Class Methods

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                if (uiApp.ActiveUIDocument == null)
                {
                    return HandleError("No active document!");
                }

                Document doc = uiApp.ActiveUIDocument.Document;

                // Any ID is accepted by the entry method; a missing element becomes an error
                // response here.
                Element element = doc.GetElement(new ElementId(m_elementId));
                if (element == null)
                {
                    return HandleError($"Element with ID {m_elementId} not found");
                }

                List<ElementParameterInfo> instanceParameters = new List<ElementParameterInfo>();
                foreach (Parameter param in element.Parameters)
                {
                    // Parameters without a Definition have no name to report and are skipped.
                    if (param.Definition != null)
                    {
                        ElementParameterInfo paramInfo = CreateParameterInfo(param, false);
                        // CreateParameterInfo returns null when a read fails, and that parameter
                        // is dropped rather than failing the whole listing, so counts can be lower
                        // than the number of parameters the element has.
                        if (paramInfo != null)
                        {
                            instanceParameters.Add(paramInfo);
                        }
                    }
                }

                List<ElementParameterInfo> typeParameters = new List<ElementParameterInfo>();
                // An element without a type, or whose type ID does not resolve to an ElementType,
                // leaves typeParameters empty, e.g. "Retrieved 40 instance parameters and 0 type
                // parameters".
                ElementType elementType = doc.GetElement(element.GetTypeId()) as ElementType;
                if (elementType != null)
                {
                    foreach (Parameter param in elementType.Parameters)
                    {
                        if (param.Definition != null)
                        {
                            ElementParameterInfo paramInfo = CreateParameterInfo(param, true);
                            if (paramInfo != null)
                            {
                                typeParameters.Add(paramInfo);
                            }
                        }
                    }
                }

                var response = new Dictionary<string, object>
                {
                    { "outcome", $"Retrieved {instanceParameters.Count} instance parameters and {typeParameters.Count} type parameters for element ID {m_elementId}" },
                    { "instanceParameters", instanceParameters },
                    { "typeParameters", typeParameters }
                };
                return response;
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds one record. Value comes from the shared helper, so its format matches what
        /// SetParameterValue parses back, for example ElementIds as plain numbers. IsTypeParameter
        /// comes from the caller because the same Parameter class serves both lists.
        /// </summary>
        private ElementParameterInfo CreateParameterInfo(Parameter parameter, bool isTypeParameter)
        {
            try
            {
                ElementParameterInfo paramInfo = new ElementParameterInfo
                {
                    Name = parameter.Definition.Name,
                    Value = ElementParameterToolHelper.GetParameterValue(parameter),
                    StorageType = parameter.StorageType.ToString(),
                    IsReadOnly = parameter.IsReadOnly,
                    IsShared = parameter.IsShared,
                    IsTypeParameter = isTypeParameter,
                    HasValue = parameter.HasValue,
                };

                return paramInfo;
            }
            catch
            {
                // An exception while reading any property yields null, which Execute treats as
                // "skip this parameter".
                return null;
            }
        }

        #endregion
    }
}
