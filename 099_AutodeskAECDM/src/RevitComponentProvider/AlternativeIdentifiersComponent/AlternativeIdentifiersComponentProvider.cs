/*
 * Builds an alternate-identifiers component for each non-null Revit element. Its "identifiers" map
 * holds one revitElementId entry, made from the element's id and a scope taken from the lineage
 * URN. The class is exported through MEF as an element component provider. Its attribute pairs the
 * component's type id with the composer that later emits null if the map ends up empty.
 */
using System.ComponentModel.Composition;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.DataConverter.Composer;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.RevitComponentProvider.Utility;
using Autodesk.AECDM.Schema;
using Autodesk.AECDM.TraversalAPI;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Microsoft.Extensions.Logging;

namespace Autodesk.AECDM.RevitComponentProvider.AlternativeIdentifiersComponent
{
    [RequiredComponentComposer(AlternateIdentifiersTypeid, typeof(AlternateIdentifiersJsonComposer))]
    [Export(typeof(IComponentProvider<IElementProxy>))]
    public class AlternativeIdentifiersComponentProvider : BaseComponentProvider<IElementProxy>
    {
        private readonly string _lineageUrn;
        private const string AlternateIdentifiersTypeid = "autodesk.aec:component.alternateIdentifiers-1.0.0";
        public static string TypeId => AlternateIdentifiersTypeid;

        /// <summary>
        /// MEF supplies the lineage URN by the contract name "LineageUrn". A null URN fails
        /// construction, while the logger is stored without a check.
        /// </summary>
        [ImportingConstructor]
        public AlternativeIdentifiersComponentProvider(
            ISchemaParser schemaParser,
            ILogger logger,
            IExportMetrics exportMetrics,
            [Import("LineageUrn")] string lineageUrn)
            : base(schemaParser, exportMetrics)
        {
            _lineageUrn = lineageUrn ?? throw new ArgumentNullException(nameof(lineageUrn));
            Logger = logger;
        }

        public override bool ApplicableTo(IElementProxy element)
        {
            return element != null;
        }

        public override ComplexSingleBase GetComponentFor(IElementProxy element)
        {
            // A missing top-level schema throws before the try block, so it escapes to the caller
            // instead of being logged and skipped.
            var schemaComponent = SchemaParser.ParseSchema(AlternateIdentifiersTypeid);
            if (schemaComponent is null)
            {
                throw new InvalidOperationException("Should NOT happen. Schema autodesk.aec:component.alternateIdentifiers-1.0.0 is not found in built-in schema repository.");
            }

            try
            {
                var component = Converter.SchemaToIValue(schemaComponent) as ComplexSingleBase;

                // If "identifiers" is not an editable map, the component is returned without any
                // identifier entry.
                if (component.GetProperty("identifiers") is EditableComplexMapBase baseElement)
                {
                    var refSchemaComponent = SchemaParser.ParseSchema("autodesk.revit.parameter:revitElementId-2.0.0");
                    if (refSchemaComponent is null)
                    {
                        throw new InvalidOperationException("Should NOT happen. Schema autodesk.revit.parameter:revitElementId-2.0.0 is not found in built-in schema repository.");
                    }

                    // The scope is the last colon-separated segment of the lineage URN; for
                    // example, a URN ending in ":abc" gives "abc". The id is the element id as a
                    // string.
                    var referencedProperty = Converter.SchemaToIValue(refSchemaComponent,
                        new Dictionary<string, IPrimitiveParameterProxy>()
                        {
                            {"id", new AlternativeIdentifiersSchemaValue(element.GetId().ToString())},
                            {"scope", new AlternativeIdentifiersSchemaValue(_lineageUrn.Split(':').Last())}
                        }) as ComplexSingleBase;

                    baseElement.AddElement(Util.GenerateComponentKeyForTypeidInPayloadFile(referencedProperty.GetTypeid()), referencedProperty);
                    ExportMetrics.CountParameter("autodesk.revit.parameter:revitElementId-2.0.0");
                }

                return component;
            }
            catch (Exception e)
            {
                // Any failure inside the try, including a missing revitElementId schema, is
                // logged, recorded as skipped for this element, and turns into a null component.
                Logger.LogError("Error in AlternativeIdentifiersComponentProvider: " + e.Message);
                ExportMetrics.AddSkippedParameter(AlternateIdentifiersTypeid, e.Message, element.GetId().ToString());
                return null;
            }
        }

        public override string GetTypeId()
        {
            return AlternateIdentifiersTypeid;
        }
    }
}
