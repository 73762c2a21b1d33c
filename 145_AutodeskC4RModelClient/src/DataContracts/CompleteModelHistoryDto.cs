using System;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class CompleteModelHistoryDto
  {
    /// <summary>
    /// Timeline version where model transition completed
    /// </summary>
    public int TimelineVersion { get; set; }

    /// <summary>
    /// The model version associated with this model transition
    /// </summary>
    public int ModelVersion { get; set; }

    /// <summary>
    /// Timeline number where a model parent transition has
    /// occurred
    /// </summary>
    public int? ParentTimelineVersion { get; set; }

    /// <summary>
    /// See the ModelOperation specification
    /// </summary>
    public int Operation { get; set; }

    /// <summary>
    /// The user performing this model transition
    /// </summary>
    public string UserName { get; set; }

    /// <summary>
    /// The first name associated with that userName
    /// </summary>
    public string FirstName { get; set; }

    /// <summary>
    /// The last name associated with that userName
    /// </summary>
    public string LastName { get; set; }

    /// <summary>
    /// The SSO UserId associated with that userName
    /// </summary>
    public string SSOUserId { get; set; }

    /// <summary>
    /// Time the API call was made
    /// </summary>
    public DateTime Time { get; set; }

    /// <summary>
    /// Human comment for the transition
    /// </summary>
    public string Comment { get; set; }
  }
}
