/*
 * Bundles the two values each factory's CreateBare method takes: options and builder.
 */
using Autodesk.Http;
using Autodesk.Http.Pipeline;

namespace Autodesk.C4R.Model.Client
{
   public class ModelBareOptions
   {
      public RestClientOptions RestClientOptions { get; set; }
      public IRestClientPipelineBuilder Builder { get; set; }
   }
}
