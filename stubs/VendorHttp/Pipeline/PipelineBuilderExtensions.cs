// Stand-in for the vendor HTTP framework: PipelineBuilderExtensions, placing a stage before a stage of a given type.
namespace Autodesk.Http.Pipeline
{
    public static class PipelineBuilderExtensions
    {
        /// <summary>Inserts the handler before the first stage of type T; with none, first.</summary>
        public static IRestClientPipelineBuilder AddHandlerBefore<T>(this IRestClientPipelineBuilder builder, RestClientPipelineDelegatingHandler handler)
            where T : RestClientPipelineDelegatingHandler
        {
            for (var i = 0; i < builder.Handlers.Count; i++)
            {
                if (builder.Handlers[i] is T)
                {
                    builder.Handlers.Insert(i, handler);
                    return builder;
                }
            }
            return builder.AddHandlerFirst(handler);
        }
    }
}
