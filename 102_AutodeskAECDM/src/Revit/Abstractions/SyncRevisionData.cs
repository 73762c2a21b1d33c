using System;

namespace Autodesk.AECDM.Revit.Abstractions;

/// <summary>
/// Provides data for a Revit revision synchronize operation.
/// </summary>
public class SyncRevisionData : IRevisionData
{
	/// <summary>
	/// Gets the AEC Model Data Client specification identifier.
	/// </summary>
	public string Client { get; }
	/// <summary>
	/// Gets the version sequence.
	/// </summary>
	public uint VersionSequence { get; }
	/// <summary>
	/// Gets or sets a value indicating whether the system uses the current time instead of the revision timestamp.
	/// </summary>
	public bool IsTestingTimeStamp { get; set; }
	/// <summary>
	/// Gets the version number of the Revit Cloud Worksharing (RCW) timeline.
	/// </summary>
	public int TimelineVersion { get; }
	/// <summary>
	/// Gets the synchronize time stamp.
	/// </summary>
	public DateTime SyncTimestamp { get; }
	/// <summary>
	/// Gets or sets the user identifier that started the sync.
	/// </summary>
	public string UserId { get; set; }
	/// <summary>
	/// Gets or sets a value indicating if we have to include the version sequence in the DM URN.
	/// </summary>
	public bool WithVersionSequence { get; set; } = true;

	/// <summary>
	/// Initializes a new instance of the <see cref="SyncRevisionData" /> class.
	/// </summary>
	/// <param name="client">The AEC Model Data Client specification identifier.</param>
	/// <param name="versionSequence">The version sequence.</param>
	/// <param name="timelineVersion">The version of the Revit Cloud Worksharing (RCW) timeline.</param>
	/// <param name="syncTimestamp">The synchronize time stamp.</param>
	/// <param name="userId">The user identifier who is a Revit user ID.</param>
	public SyncRevisionData(string client, uint versionSequence, int timelineVersion, DateTime syncTimestamp, string userId)
	{
		// Stored unchanged. The timestamp keeps its DateTime kind as passed, and no argument is
		// validated.
		Client = client;
		VersionSequence = versionSequence;
		TimelineVersion = timelineVersion;
		SyncTimestamp = syncTimestamp;
		UserId = userId;
	}
}
