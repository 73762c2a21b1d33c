/*
 * A workset with an integer id, and two extensions: ActiveWorkset adds an episode id and a deleted
 * flag, and OwnedWorkset adds an integer owner.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class Workset
	{
		public int WorksetId { get; set; }
	}

	public class ActiveWorkset : Workset
	{
		public int ModifiedAtEpisodeId { get; set; }
		public bool IsDeleted { get; set; }
	}

	public class OwnedWorkset : Workset
	{
		public int Owner { get; set; }
	}
}
