namespace Autodesk.C4R.Model.Client.DataContracts.ModelData
{
	// ReSharper disable once InconsistentNaming This follows the existing naming conventions for the project.
	public enum DataResourceType
	{
		Invalid = -1,
		/// <summary>
		/// First aliases GlobalData (0), so Invalid (-1) lies outside First..Last.
		/// </summary>
		First = GlobalData,
		GlobalData = 0,
		HistoryTable = 1,
		ElementTable = 2,
		ContentDocuments = 3,
		WorksetTable = 4,
		IncrementTable = 5,
		Formats = 6,
		Contents = 7,
		Preview = 8,
		BasicFileInfo = 9,
		TransmissionData = 10,
		ProjectInformation = 11,
		ElementStream = 12,
		PermissionsData = 13,
		BackupElementsAndWorksetsPermissionData = 14,
		LinkData = 15,
		SteelIncrementStream = 16,
		ElementIndexesStream = 17,
		/// <summary>
		/// Last aliases ElementIndexesStream (17); move it when adding a member so First..Last
		/// still covers all members.
		/// </summary>
		Last = ElementIndexesStream,
	}
}
