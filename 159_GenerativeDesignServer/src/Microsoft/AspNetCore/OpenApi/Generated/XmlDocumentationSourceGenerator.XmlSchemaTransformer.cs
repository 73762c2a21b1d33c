/*
 * Copies XML doc comments onto JSON schemas. The comment on the schema's CLR type sets its
 * description and first example. When the schema belongs to a property backed by a CLR
 * PropertyInfo, that property's comment is then applied. It goes onto the schema itself, or into
 * the x-ref-description and x-ref-example metadata entries when the schema has a non-empty
 * x-schema-id.
 */
#nullable enable
namespace Microsoft.AspNetCore.OpenApi.Generated;
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.AspNetCore.OpenApi.SourceGenerators, Version=10.0.0.0, Culture=neutral, PublicKeyToken=adb9793829ddae60", "10.0.0.0")]
internal class SchemaDocumentationTransformer : global::Microsoft.AspNetCore.OpenApi.IOpenApiSchemaTransformer
{
    public global::System.Threading.Tasks.Task TransformAsync(global::Microsoft.OpenApi.OpenApiSchema schema, global::Microsoft.AspNetCore.OpenApi.OpenApiSchemaTransformerContext context, global::System.Threading.CancellationToken cancellationToken)
    {
        // Extract the summary for the type
        if (DocumentationStore.Cache.TryGetValue(DocumentationIds.NormalizeDocId(DocumentationIds.CreateDocumentationId(context.JsonTypeInfo.Type)), out var typeComment))
        {
            // The summary is assigned even when it is null, which clears any existing description
            // for a documented type.
            schema.Description = typeComment.Summary!;
            if (typeComment.Examples?.FirstOrDefault() is { } typeExample)
            {
                schema.Example = typeExample.Parse();
            }
        }
        // This step runs after the type step, so on the same schema a property comment can replace
        // the description and example taken from the type.
        if (context.JsonPropertyInfo is { } propertyInfo &&
            propertyInfo.AttributeProvider is global::System.Reflection.PropertyInfo clrPropertyInfo &&
            DocumentationStore.Cache.TryGetValue(DocumentationIds.NormalizeDocId(DocumentationIds.CreateDocumentationId(clrPropertyInfo)), out var propertyComment))
        {
            var propertyDescription = propertyComment.Summary;
            // This uses the same join as the operation transformer. When both parts are present,
            // the result is summary, newline, value; otherwise whichever part is non-empty is
            // used.
            if (!string.IsNullOrEmpty(propertyDescription) && !string.IsNullOrEmpty(propertyComment.Value))
            {
                propertyDescription += "\n" + propertyComment.Value;
            }
            else if (string.IsNullOrEmpty(propertyDescription))
            {
                propertyDescription = propertyComment.Value;
            }
            // If x-schema-id is missing, empty or not a string, the property text goes straight
            // onto the schema. Otherwise the schema's own description and example stay as they
            // are, and the text is kept in metadata.
            if (schema.Metadata is null || !schema.Metadata.TryGetValue("x-schema-id", out var schemaId) || string.IsNullOrEmpty(schemaId as string))
            {
                schema.Description = propertyDescription;
                if (propertyComment.Examples?.FirstOrDefault() is { } propertyExample)
                {
                    schema.Example = propertyExample.Parse();
                }
            }
            else
            {
                // An empty combined description is not stored, so no x-ref-description entry is
                // written for it.
                if (!string.IsNullOrEmpty(propertyDescription))
                {
                    schema.Metadata["x-ref-description"] = propertyDescription;
                }
                if (propertyComment.Examples?.FirstOrDefault() is { } propertyExample)
                {
                    schema.Metadata["x-ref-example"] = propertyExample.Parse()!;
                }
            }
        }
        return global::System.Threading.Tasks.Task.CompletedTask;
    }
}
