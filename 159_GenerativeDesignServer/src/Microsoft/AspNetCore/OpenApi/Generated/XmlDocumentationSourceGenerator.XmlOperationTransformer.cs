/*
 * Copies XML doc comments from DocumentationStore.Cache onto an OpenAPI operation, changing it in
 * place. It resolves the endpoint's MethodInfo and builds a documentation id from it. If a comment
 * is cached for that id, it sets the summary, description, parameter descriptions, examples and
 * response descriptions. It then walks the API parameter descriptions separately. Each parameter
 * bound to a property of a containing type gets that property's comment, on the matching OpenAPI
 * parameter or, when no parameter matches, on the request body. The returned task is always
 * already completed.
 */
#nullable enable
namespace Microsoft.AspNetCore.OpenApi.Generated;
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.AspNetCore.OpenApi.SourceGenerators, Version=10.0.0.0, Culture=neutral, PublicKeyToken=adb9793829ddae60", "10.0.0.0")]
internal class OperationDocumentationTransformer : global::Microsoft.AspNetCore.OpenApi.IOpenApiOperationTransformer
{
    public global::System.Threading.Tasks.Task TransformAsync(global::Microsoft.OpenApi.OpenApiOperation operation, global::Microsoft.AspNetCore.OpenApi.OpenApiOperationTransformerContext context, global::System.Threading.CancellationToken cancellationToken)
    {
        // Access the method info using the ControllerActionDescriptor if it's available or fall
        // back to the list of attributes that are present on the endpoint metadata.
        var methodInfo = (context.Description.ActionDescriptor as global::Microsoft.AspNetCore.Mvc.Controllers.ControllerActionDescriptor)?.MethodInfo
            ?? context.Description.ActionDescriptor.EndpointMetadata.OfType<global::System.Reflection.MethodInfo>().SingleOrDefault();
        // With no MethodInfo there is nothing to look up, and the property-bound parameter loop
        // further down is skipped as well.
        if (methodInfo is null)
        {
            return global::System.Threading.Tasks.Task.CompletedTask;
        }
        // Every cache lookup in this document normalizes the id first, so method ids and property
        // ids are keyed in the same form.
        var documentationId = DocumentationIds.NormalizeDocId(DocumentationIds.CreateDocumentationId(methodInfo));
        // Check if the type or method have an XML comment
        if (DocumentationStore.Cache.TryGetValue(documentationId, out var comment))
        {
            if (comment.Summary is not null)
            {
                operation.Summary = comment.Summary;
            }
            if (comment.Description is not null)
            {
                operation.Description = comment.Description;
            }
            // Remarks are assigned after Description, so when a comment has both, the remarks end
            // up as the operation description.
            if (comment.Remarks is not null)
            {
                operation.Description = comment.Remarks;
            }
            // Update method parameters
            if (comment.Parameters is { Count: > 0 })
            {
                foreach (var parameterComment in comment.Parameters)
                {
                    var parameter = methodInfo.GetParameters().SingleOrDefault(info => info.Name == parameterComment.Name);
                    // Documented parameters are matched to OpenAPI parameters by name only.
                    // SingleOrDefault throws if two OpenAPI parameters share that name.
                    var description = operation.Parameters?.SingleOrDefault(parameter => parameter.Name == parameterComment.Name);
                    if (description is not null)
                    {
                        // An entry may be a reference, and the description and example are written
                        // onto the parameter it targets.
                        var sourceParameter = global::Microsoft.AspNetCore.OpenApi.Generated.OperationDocumentationTransformer.UnwrapOpenApiParameter(description)!;
                        sourceParameter.Description = parameterComment.Description;
                        if (parameterComment.Example is { } example)
                        {
                            sourceParameter.Example = example.Parse();
                        }
                        // Deprecated is copied whether it is true or false, so a false value
                        // clears an earlier true.
                        sourceParameter.Deprecated = parameterComment.Deprecated;
                    }
                    else
                    {
                        // A documented parameter with no OpenAPI parameter of the same name is
                        // applied to the request body. Each such parameter overwrites the body
                        // description left by the one before it.
                        var content = operation.RequestBody;
                        if (content != null)
                        {
                            content.Description = parameterComment.Description;
                            if (parameterComment.Example is { } example)
                            {
                                var mediaTypes = content?.Content?.Values;
                                if (mediaTypes is not null)
                                {
                                    foreach (var mediaType in mediaTypes)
                                    {
                                        // Parse runs once per media type, so each media type gets
                                        // a separate node instance.
                                        mediaType.Example = example.Parse();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Update method return values
            if (comment.Returns is { } returns)
            {
                // The returns text is used only when there is exactly one response. With several
                // responses there is no single target, and the text is ignored.
                if (operation.Responses is { Count: 1 })
                {
                    operation.Responses.First().Value.Description = returns;
                }
            }
            if (comment.Responses is { Count: > 0 })
            {
                if (operation.Responses is { Count: > 0 })
                {
                    foreach (var response in operation.Responses)
                    {
                        // Response keys are status code strings such as "200" and are compared
                        // with each documented response code. A duplicate code in the comment
                        // makes SingleOrDefault throw.
                        var xmlResponse = comment.Responses.SingleOrDefault(xmlResponse => xmlResponse.Code == response.Key);
                        if (xmlResponse is not null)
                        {
                            response.Value.Description = xmlResponse.Description;
                        }
                    }
                }
            }
        }
        // This loop runs even when no comment was cached for the method itself.
        foreach (var parameterDescription in context.Description.ParameterDescriptions)
        {
            var metadata = parameterDescription.ModelMetadata;
            // Use the HTTP request parameter description as is since it's not sourced from an XML comment. Instead, extract the RequestBody description.
            if (metadata is { MetadataKind: global::Microsoft.AspNetCore.Mvc.ModelBinding.Metadata.ModelMetadataKind.Property, ContainerType: { } containerType, PropertyName: { } propertyName })
            {
                var id = DocumentationIds.CreateDocumentationId(containerType, propertyName);
                if (DocumentationStore.Cache.TryGetValue(DocumentationIds.NormalizeDocId(id), out var propertyComment))
                {
                    // The property-bound parameter is found by its model metadata name, not by the
                    // property name used for the lookup.
                    var description = operation.Parameters?.SingleOrDefault(p => p.Name == metadata.Name);
                    // Summary and value are joined with a newline when both are present, so "Page
                    // size" and "Defaults to 10" give "Page size\nDefaults to 10". If only one is
                    // present, it is used on its own.
                    var value = propertyComment.Summary;
                    if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(propertyComment.Value))
                    {
                        value += "\n" + propertyComment.Value;
                    }
                    else if (string.IsNullOrEmpty(value))
                    {
                        value = propertyComment.Value;
                    }
                    // With no matching parameter, the text goes to the request body. If the
                    // operation has no request body either, the property comment is dropped.
                    if (description is null)
                    {
                        // If there is no description for this parameter it must be a request body
                        if (operation.RequestBody is not null)
                        {
                            operation.RequestBody.Description = value;
                            var example = propertyComment.Examples?.FirstOrDefault();
                            if (example is not null)
                            {
                                var mediaTypes = operation.RequestBody.Content?.Values;
                                if (mediaTypes is not null)
                                {
                                    // The example is parsed once, and that same node is assigned
                                    // to every media type of the body.
                                    var parsed = example.Parse();
                                    foreach (var mediaType in mediaTypes)
                                    {
                                        mediaType.Example = parsed;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        var sourceParameter = global::Microsoft.AspNetCore.OpenApi.Generated.OperationDocumentationTransformer.UnwrapOpenApiParameter(description)!;
                        if (sourceParameter is not null)
                        {
                            sourceParameter.Description = value;
                            var example = propertyComment.Examples?.FirstOrDefault();
                            if (example is not null)
                            {
                                sourceParameter.Example = example.Parse();
                            }
                        }
                    }
                }
            }
        }
        return global::System.Threading.Tasks.Task.CompletedTask;
    }
    /// <summary>
    /// Returns the concrete parameter behind an entry. A reference resolves to its Target. A
    /// reference whose target is not an OpenApiParameter, or any other IOpenApiParameter
    /// implementation, throws InvalidOperationException.
    /// </summary>
    private static global::Microsoft.OpenApi.OpenApiParameter UnwrapOpenApiParameter(global::Microsoft.OpenApi.IOpenApiParameter sourceParameter)
    {
        if (sourceParameter is global::Microsoft.OpenApi.OpenApiParameterReference reference)
        {
            if (reference.Target is not global::Microsoft.OpenApi.OpenApiParameter target)
            {
                throw new global::System.InvalidOperationException("The input schema must be an OpenApiParameter or OpenApiParameterReference.");
            }
            return target;
        }
        else if (sourceParameter is global::Microsoft.OpenApi.OpenApiParameter parameter)
        {
            return parameter;
        }
        else
        {
            throw new global::System.InvalidOperationException("The input schema must be an OpenApiParameter or OpenApiParameterReference.");
        }
    }
}
