using Autodesk.Revit.Exceptions;
using LightboxCore.DM;
using System.Threading.Tasks;

namespace Autodesk.CoordinationModelDB.ForgeUtils
{
  /// <summary>
  /// Utility class with an helper function to retrieve Item data from BIM 360.
  /// </summary>
  public class BIMItem
  {
    /// <summary>
    /// Id of the item, i.e. the file Id.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Name of the item, i.e. the display name of the item.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Full path of the item on BIM 360, i.e. the path in project.
    /// </summary>
    public string PathInProject { get; set; }

    /// <summary>
    /// Get the Item data from BIM 360.
    /// </summary>
    /// <param name="projectId">Id of the project where the item belongs.</param>
    /// <param name="itemId">Id of the item to retrieve.</param>
    /// <returns>An object containing the Item data.</returns>
    /// <exception cref="ApplicationException">If information could not be retrieved.</exception>
    public static async Task<BIMItem> GetItem(string projectId, string itemId)
    {
      BIMItem bIMItem = null;

      // Missing project or item id returns null silently instead of throwing.
      if ( !string.IsNullOrEmpty(projectId) && !string.IsNullOrEmpty(itemId) )
      {
        Item item = null;
        LightboxCoreImpl.IDMApiProxy apiProxy = new LightboxCoreImpl.DMApiProxy(ForgeAddresses.Environment,
                                               delegate () { return Authenticator.GetToken(); });
        try
        {
          // The meaning of the third argument is not shown here.
          item = await apiProxy.GetItemAsync(projectId, itemId, true);
        }
        catch ( LightboxCoreImpl.ApiRequestException )
        {
          // The project id in messages has its API prefix removed by Utils.RemoveAPIPrefix.
          throw new ApplicationException((string.Format("Failed to get file {0} from project {1}: Could not execute API request.", itemId, Utils.RemoveAPIPrefix(projectId))));
        }
        catch ( LightboxCoreImpl.DeserializationException )
        {
          throw new ApplicationException((string.Format("Failed to get file {0} from project {1}: Could not read API response.", itemId, Utils.RemoveAPIPrefix(projectId))));
        }
        catch ( System.Exception )
        {
          // Catch-all so every failure surfaces as ApplicationException without the inner
          // exception.
          throw new ApplicationException((string.Format("Failed to get file {0} from project {1}: Failed API request.", itemId, Utils.RemoveAPIPrefix(projectId))));
        }

        if ( null != item )
        {
          bIMItem = GetItem(item);
        }
        else
        {
          // A null item from a successful request counts as not found.
          throw new ApplicationException((string.Format("Could not find file {0} in project {1}.", itemId, Utils.RemoveAPIPrefix(projectId))));
        }
      }

      return bIMItem;
    }
    private static BIMItem GetItem(Item item)
    {
      // Returns null only for a null item; the caller has already ruled that out.
      BIMItem bIMProject = null;
      if ( null != item )
      {
        bIMProject = new BIMItem();
        bIMProject.Id = item?.Data?.Id;
        bIMProject.Name = item?.Data?.Attributes?.DisplayName;
        bIMProject.PathInProject = item?.Data?.Attributes?.PathInProject;
      }
      return bIMProject;
    }
  }
}
