namespace Autodesk.Revit.CloudWorksharing.DataContracts
{
    /// <summary>
    /// A user of a cloud model.
    /// </summary>
    public class User
    {
        public int UserId { get; set; }
        public string? UserName { get; set; }
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
    }
}
