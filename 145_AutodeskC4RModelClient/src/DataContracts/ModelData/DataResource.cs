namespace Autodesk.C4R.Model.Client.DataContracts.ModelData
{
	// ReSharper disable once InconsistentNaming This follows the existing naming conventions for the project.
	public class DataResource
	{
		/// <summary>
		/// Size is a ulong, so values beyond int range still fit.
		/// </summary>
		public DataResourceType Type { get; set; }
		public uint Number { get; set; }
		public uint Revision { get; set; }
		public string FileName { get; set; }
		public ulong Size { get; set; }
	}
}
