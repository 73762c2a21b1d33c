using Autodesk.Http.DevPortal;

namespace Autodesk.C4R.Model.Client
{
  /// <summary>
  /// Marker interface so the ModelsData client factory can be resolved on its own.
  /// </summary>
  public interface IModelsDataClientFactory : IOAuth2ClientFactoryPattern<IModelsDataClient>
  {
  }
}
