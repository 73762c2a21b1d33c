using System.Threading.Tasks;
using LightboxCore.DM;
using Autodesk.Revit.Exceptions;

namespace Autodesk.CoordinationModelDB.ForgeUtils
{
  /// <summary>
  /// Utility class with an helper function to retrieve Account data from BIM 360.
  /// </summary>
  public class BIMHub
  {
    /// <summary>
    /// Id of the account.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Name of the account.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The region of the account.
    /// Can be US or EMEA.
    /// </summary>
    public string Region { get; set; }

    /// <summary>
    /// Get the Account data from BIM 360.
    /// </summary>
    /// <param name="accountId">Id of the Account to retrieve (with or without the “b.” prefix).</param>
    /// <returns>An object containing the Account data.</returns>
    /// <exception cref="ApplicationException">If information could not be retrieved.</exception>
    public static async Task<BIMHub> GetHub(string accountId)
    {
      BIMHub bIMHub = null;

      // A null or empty id returns null without any request or exception.
      if ( !string.IsNullOrEmpty(accountId) )
      {
        string strAccountId = accountId;
        // The API call needs the "b." form; the original id is kept for error messages.
        if ( !accountId.StartsWith("b.") )
        {
          strAccountId = "b." + accountId;
        }

        Account account = null;
        LightboxCoreImpl.IDMApiProxy apiProxy = new LightboxCoreImpl.DMApiProxy(ForgeAddresses.Environment,
                                               delegate () { return Authenticator.GetToken(); });
        try
        {
          account = await apiProxy.GetAccountAsync(strAccountId);
        }
        catch ( LightboxCoreImpl.ApiRequestException )
        {
          throw new ApplicationException("Failed to get account " + accountId + ": Could not execute API request." );
        }
        catch ( LightboxCoreImpl.DeserializationException )
        {
          throw new ApplicationException("Failed to get account " + accountId + ": Could not read API response." );
        }
        catch ( System.Exception )
        {
          // Any other exception is wrapped as well, so callers only ever see ApplicationException,
          // and the inner exception is not attached.
          throw new ApplicationException("Failed to get account " + accountId + ": Failed API request.");
        }

        if ( null != account )
        {
          bIMHub = GetBIMHub(account);
        }
        else
        {
          // A successful call that returns no account is treated as an error, not as a null
          // result.
          throw new ApplicationException("Could not find account " + accountId + ".");
        }
      }

      return bIMHub;
    }

    private static BIMHub GetBIMHub(Account account)
    {
      BIMHub bIMHub = new BIMHub();
      if ( null != account )
      {
        // Fields stay null when the response has no data or attributes.
        bIMHub.Id = account?.Data?.Id;
        bIMHub.Name = account?.Data?.Attributes?.Name;
        bIMHub.Region = account?.Data?.Attributes?.Region;
      }
      return bIMHub;
    }
  }
}
