/*
 * Model response that carries both the data state and the runtime state of a model.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
    public class GetModelStatesResponse : ModelRestResponse
    {
        public ModelDataState DataState { get; set; }
        public ModelRuntimeState RuntimeState { get; set; }
    }
}
