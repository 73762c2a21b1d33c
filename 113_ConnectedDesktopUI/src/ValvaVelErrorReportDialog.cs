/*
 * Builds the task dialog shown for one error category. It uses the given title without Revit's
 * automatic prefix, the message and content text, an information icon and a single OK button. The
 * footer is a hyperlink whose target is the help topic prefixed with rvthelptopic:.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

#pragma warning disable CS1591

namespace ConnectedDesktopUI
{
   [Journaling(JournalingMode.UsingCommandData)]
   class ValvaVelErrorReportDialog : TaskDialog
   {
      internal ValvaVelErrorReportDialog(String title, String errorMessage, String contentText, String helpLinkName, String helpLink) : base(title)
      {
         TitleAutoPrefix = false;
         MainInstruction = errorMessage;
         MainContent = contentText;

         var link = "rvthelptopic:" + helpLink;
         FooterText = "<a href=\"" + link + "\">" + helpLinkName + "</a>";
         MainIcon = TaskDialogIcon.TaskDialogIconInformation;
         AllowCancellation = true;
         CommonButtons = TaskDialogCommonButtons.Ok;
         DefaultButton = TaskDialogResult.Ok;
      }
   }
}
#pragma warning restore CS1591
