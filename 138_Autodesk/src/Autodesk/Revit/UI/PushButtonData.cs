/*
 * Builds a live ribbon button from a PushButtonData. The ribbon control and its PushButton or
 * ToggleButton wrapper are chosen together. Then the names, images, tooltip, help and command are
 * copied over, and finally the size and display flags are set.
 */
using System;
using Autodesk.Windows;

namespace Autodesk.Revit.UI
{
  public partial class PushButtonData
  {
    /// <summary>
    /// Builds the ribbon button for push or toggle button data: a toggle for ToggleButtonData,
    /// a push button otherwise, at standard (stacked or pulldown) or large size.
    /// </summary>
    internal static PushButton createButton(PushButtonData pushButtonData, bool standardSize, string parentId)
    {
      // One flag drives both choices, which is what lets the ToggleButton cast below hold: a
      // RibbonToggleButton is built exactly when a ToggleButton wrapper is.
      bool isToggle = pushButtonData is ToggleButtonData;
      Autodesk.Windows.RibbonButton ribbonButton = isToggle ? new RibbonToggleButton() : new Autodesk.Windows.RibbonButton();
      PushButton pushButton = isToggle ? new ToggleButton((RibbonToggleButton)ribbonButton, parentId) : new PushButton(ribbonButton, parentId);
      pushButton.Name = pushButtonData.Name;
      pushButton.ItemText = pushButtonData.Text;
      // Null images are skipped, so the button keeps whatever image it already had instead of
      // being cleared.
      if (pushButtonData.Image != null) { pushButton.Image = pushButtonData.Image; }
      if (pushButtonData.LargeImage != null) { pushButton.LargeImage = pushButtonData.LargeImage; }
      pushButton.setupTooltip(pushButtonData.ToolTip, pushButtonData.LongDescription, pushButtonData.ToolTipImage);
      ContextualHelp contextualHelp = pushButtonData.GetContextualHelp();
      if (contextualHelp != null) { pushButton.SetContextualHelp(contextualHelp); }
      // setCommand stores both names without the per-name validation that setAssemblyName and
      // setClassName apply. With an empty assembly name, no command is attached and ClassName is
      // ignored.
      if (!string.IsNullOrEmpty(pushButtonData.AssemblyName)) { pushButton.setCommand(pushButtonData.AssemblyName, pushButtonData.ClassName); }
      // The availability class goes through the AvailabilityClassName property, so it is set only
      // when one is given.
      if (!string.IsNullOrEmpty(pushButtonData.AvailabilityClassName)) { pushButton.AvailabilityClassName = pushButtonData.AvailabilityClassName; }
      // For example, a button in a stack or pulldown passes true and becomes Standard, while one
      // placed directly on a panel with false becomes Large.
      ribbonButton.Size = standardSize ? RibbonItemSize.Standard : RibbonItemSize.Large;
      // Text and image are both shown at either size.
      ribbonButton.ShowText = true;
      ribbonButton.ShowImage = true;
      return pushButton;
    }
  }
}
