/*
 * User record with an integer id, a user name, and first and last names.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class User
	{
		public int UserId { get; set; }
		public string UserName { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
	}
}
