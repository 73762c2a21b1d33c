using Autodesk.Http.Fluent;
using Newtonsoft.Json.Linq;
using ParametersServiceDB.Parameters.Entities;

namespace ParametersServiceDB.Parameters
{
    /// <summary>
    /// The parameters service: schemas, parameter definitions and unit symbols. A failed answer throws a <see cref="ParametersException"/>.
    /// </summary>
    public interface IParametersClient : IDisposable
    {
        /// <summary>The schema of a parameter; an empty type id throws <see cref="ArgumentException"/>.</summary>
        Task<JsonResponse<JObject>> GetSchema(string typeId, string region);

        /// <summary>One page of a group's parameters, limited to the ids when any are given.</summary>
        Task<JsonResponse<ParametersPage>> ListParameters(string accountId, string groupId, string region, int? offset, int? limit, List<string>? ids);

        /// <summary>The symbols of a unit.</summary>
        Task<JsonResponse<SymbolIdsPage>> GetSymbolIds(string typeId, string region);
    }
}
