/*
 * Widens the drop-down list each time it opens so the widest item's text fits, and never makes it
 * narrower than the control itself.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Precast.UI.Config;

public class CustomComboBox : ComboBox
{
    public CustomComboBox()
    {
        DropDown += AdjustWidthComboBox_DropDown;
    }

    public static void AdjustWidthComboBox_DropDown(object sender, EventArgs e)
    {
        try
        {
            var comboBox = sender as ComboBox;

            var width = comboBox.Width;
            var graphics = comboBox.CreateGraphics();
            var font = comboBox.Font;

            // A vertical scrollbar appears only when there are more items than MaxDropDownItems,
            // so its width is reserved only in that case.
            var vertScrollBarWidth =
                comboBox.Items.Count > comboBox.MaxDropDownItems
                    ? SystemInformation.VerticalScrollBarWidth
                    : 0;

            int newWidth;
            foreach (object s in comboBox.Items)
            {
                var text = comboBox.GetItemText(s);
                newWidth = (int)graphics.MeasureString(text, font).Width + vertScrollBarWidth;
                // Example: control width 120 and item widths 90 and 150 give a DropDownWidth of
                // 150.
                if (width < newWidth)
                    width = newWidth;
            }

            comboBox.DropDownWidth = width;
        }
        catch
        {
            Jalranix.RPCA.ItDebug.assert(true, "Failed to calculate combobox width !");
        }
    }
}
