using Autodesk.Http.DevPortal;

namespace Autodesk.C4R.Model.Client
{
  /// <summary>
  /// Marker interface so the ModelData client factory can be resolved on its own.
  /// </summary>
  public interface IModelDataClientFactory : IOAuth2ClientFactoryPattern<IModelDataClient>
  {
  }
}
