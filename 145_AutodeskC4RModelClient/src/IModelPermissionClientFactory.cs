using Autodesk.Http.DevPortal;

namespace Autodesk.C4R.Model.Client
{
  /// <summary>
  /// Marker interface so the ModelPermission client factory can be resolved on its own.
  /// </summary>
  public interface IModelPermissionClientFactory : IOAuth2ClientFactoryPattern<IModelPermissionClient>
  {
  }
}
