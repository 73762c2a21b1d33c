using Autodesk.Http.Fluent;
using ParametersServiceDB.Administration.Entities;

namespace ParametersServiceDB.Administration
{
    /// <summary>
    /// The administration service's accounts. A failed answer throws an <see cref="AdministrationException"/>.
    /// </summary>
    public interface IAdministrationClient : IDisposable
    {
        Task<JsonResponse<Account>> GetAccount(string accountId, string region);
    }
}
