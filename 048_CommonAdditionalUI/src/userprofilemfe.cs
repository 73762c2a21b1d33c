/*
 * Profile record that XmlSerializer persists, holding the server's last-modified dates and the
 * dismissal timing App uses to decide when to prompt.
 */
using System;
using System.Xml.Serialization;

namespace CommonAdditionalUI
{
   /// <summary>
   /// Class for Customer profile settings
   /// </summary>
   public class UserProfileMFE
   {
      public string RevitVersion { get; set; }

      /// <summary>
      /// Each element is written as an Industry item inside an Industries element.
      /// </summary>
      [XmlArrayItem("Industry")]
      public uint[] Industries { get; set; }

      public string Role { get; set; }

      public DateTime IndustryLastModifiedDate { get; set; }

      public DateTime RoleLastModifiedDate { get; set; }

      public DateTime LastDismissedDate { get; set; }

      /// <summary>
      /// The 365-day default places a profile with no saved duration in App's 365-day dismissal
      /// branch.
      /// </summary>
      public TimeSpan DismissDuration { get; set; } = TimeSpan.FromDays(ProfileMFEHelper.dismissDuration365Days);
   }
}
