/*
 * Carries the settings for one combo box member and turns them into a live ComboBoxMember via
 * createComboBoxMember. That method copies the name, text, optional image and group, tooltip and
 * contextual help onto a new Windows ribbon item.
 */
using System;

namespace Autodesk.Revit.UI
{
  public class ComboBoxMemberData : RibbonItemData
  {
    private string m_text;
    private System.Windows.Media.ImageSource m_image;
    private System.Windows.Media.ImageSource m_largeImage;
    private string m_groupName;

    public ComboBoxMemberData(string name, string text)
      : base(name)
    {
      // Goes through the Text setter, so the '%' check also applies to the constructor argument.
      Text = text;
    }

    public string Text
    {
      get
      {
        return m_text;
      }
      set
      {
        Module1.ValidateArgument(value, "value");

        // For example, "50%" is rejected with an ArgumentException naming "value".
        if (value.Contains("%"))
          throw new Autodesk.Revit.Exceptions.ArgumentException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonComboBox.cpp", 68, "Autodesk::Revit::UI::ComboBoxMemberData::Text::set"), "% is forbidden for ComboBoxMemberData.Text.", "value");

        m_text = value;
      }
    }

    public System.Windows.Media.ImageSource Image
    {
      get
      {
        return m_image;
      }
      set
      {
        m_image = value;
      }
    }

    public string GroupName
    {
      get
      {
        return m_groupName;
      }
      set
      {
        m_groupName = value;
      }
    }

    internal static ComboBoxMember createComboBoxMember(ComboBoxMemberData comboBoxMemberData, string parentId)
    {
      if (null == comboBoxMemberData)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonComboBox.cpp", 95, "Autodesk::Revit::UI::ComboBoxMemberData::createComboBoxMember"), "comboBoxMemberData");
      }

      Module1.ValidateArgument(comboBoxMemberData.Name, "comboBoxMemberData.Name");
      Module1.ValidateArgument(comboBoxMemberData.Text, "comboBoxMemberData.Text");

      Autodesk.Windows.RibbonItem item = new Autodesk.Windows.RibbonItem();

      ComboBoxMember comboBoxMember = new ComboBoxMember(item, parentId);
      // Setting Name also builds the item Id from parentId; for example, parent "P" and name "A"
      // give "CustomCtrl_%P%A".
      comboBoxMember.Name = comboBoxMemberData.Name;
      comboBoxMember.ItemText = comboBoxMemberData.Text;

      // Image and group name are copied only when set, so otherwise the new item keeps its own
      // defaults.
      if (comboBoxMemberData.Image != null)
      {
        comboBoxMember.Image = comboBoxMemberData.Image;
      }

      if (comboBoxMemberData.GroupName != null)
      {
        comboBoxMember.setGroupName(comboBoxMemberData.GroupName);
      }

      System.Windows.Media.ImageSource extendedImage = comboBoxMemberData.ToolTipImage;
      string longDescription = comboBoxMemberData.LongDescription;
      string shortDescription = comboBoxMemberData.ToolTip;
      // The tooltip is always installed, even when all three of its parts are null.
      comboBoxMember.setupTooltip(shortDescription, longDescription, extendedImage);

      ContextualHelp contextualHelp = comboBoxMemberData.GetContextualHelp();
      if (contextualHelp != null)
      {
        comboBoxMember.SetContextualHelp(contextualHelp);
      }

      // Both text and image are shown whether or not an image was supplied.
      item.ShowText = true;
      item.ShowImage = true;

      return comboBoxMember;
    }
  }
}
