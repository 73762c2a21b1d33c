namespace Autodesk.Revit.CloudWorksharing.Shared
{
    /// <summary>
    /// The signed-in user that cloud worksharing requests are made for.
    /// </summary>
    public interface IUserInfoProvider
    {
        /// <summary>The user's id; empty when nobody is signed in.</summary>
        string GetUserId();

        /// <summary>The user's sign-in name; empty when nobody is signed in.</summary>
        string GetUserName();
    }
}
