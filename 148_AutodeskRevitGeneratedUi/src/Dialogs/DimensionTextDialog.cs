/*
 * Builds the dimension-text dialog's layout: a fixed-width, non-resizable window with a note, a
 * row of three radio-and-text columns for the dimension value, a row of text fields around the
 * value, a leader-visibility choice and an OK/Cancel/Apply bar. The constructor calls four static
 * builders, each returning a self-contained Stack, and stacks their results vertically. No event
 * handlers are attached, so the file only describes the controls, their captions and their Id
 * strings.
 */
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;
using Autodesk.Revit.GeneratedUi.Framework.ViewModel;
using Autodesk.Revit.GeneratedUi.Properties;

namespace Autodesk.Revit.GeneratedUi.Dialogs
{
    internal class DimensionTextDialog : Dialog
    {
        /// <summary>
        /// Applied as Width in the constructor. With ResizeMode set to NoResize, the user cannot
        /// change it.
        /// </summary>
        private const double WIDTH = 480;

        public DimensionTextDialog()
        {
            Width = WIDTH;
            ResizeMode = DialogResizeMode.NoResize;
            HasTopPadding = HasBottomPadding = true;
            StaticText note = new StaticText(Revit.GeneratedUi.Properties.Resource.DimensionTextDialog_Note) { TruncationType = TruncationType.Default };
            Stack radio = CreateDimensionValues();

            Item textFields = CreateTextFields();
            Item segmentDimension = CreateSegmentDimension();
            Stack actionContentRoot = CreateActionBar();
            // The order of the AddItem calls below sets the top-to-bottom order. The leader
            // section adds its own Label inside CreateSegmentDimension, so none is added for it
            // here.
            Stack contentRoot = new Stack() { Spacing = Spacing.Large };
            contentRoot.AddItem(note);
            contentRoot.AddItem(new Label(Revit.GeneratedUi.Properties.Resource.DimensionTextDialog_DimensionValue));
            contentRoot.AddItem(radio);
            contentRoot.AddItem(new Label(Revit.GeneratedUi.Properties.Resource.DimensionTextDialog_TextFields));
            contentRoot.AddItem(textFields);
            contentRoot.AddItem(segmentDimension);

            Id = "Dialog_Essentials_DimSegText";
            Title = Revit.GeneratedUi.Properties.Resource.DimensionTextDialog_Caption;
            Content = contentRoot;
            ActionContent = actionContentRoot;
        }

        /// <summary>
        /// Lays out three columns side by side, each a radio above its own text input. All three
        /// radios share GroupName "radioGroup", and only the first starts with Value true, so "use
        /// actual value" is the initial choice.
        /// </summary>
        private static Stack CreateDimensionValues()
        {
            // IsSharedSizeScope is set on the horizontal stack that holds the three columns. Each
            // radio is added to its column with the same GROUP_NAME as the second AddItem
            // argument.
            Stack dimensionUpControlsStack = new Stack() { Orientation = Orientation.Horizontal, Spacing = Spacing.Normal, IsSharedSizeScope = true };
            const string GROUP_NAME = "DimensionValueRadioGroup";
            Stack actualGroup = new Stack() { Orientation = Orientation.Vertical, Spacing = Spacing.Large };

            Radio actualButton = new Radio() { GroupName = "radioGroup", Value = true, Id = "Control_Essentials_ActualRadio", Caption = Revit.GeneratedUi.Properties.Resource.DimensionTextDialog_UseActualValue, HorizontalAlignment = HorizontalAlignment.Left };
            TextInput actualText = new TextInput() { Id = "Control_Essentials_ActualText" };
            actualGroup.AddItem(actualButton, GROUP_NAME);
            actualGroup.AddItem(actualText, null, true);

            Stack replaceGroup = new Stack() { Orientation = Orientation.Vertical, Spacing = Spacing.Large };
            // Value false here and on the third radio leaves the first radio as the only one
            // preselected. Changing these flags changes the default choice.
            Radio replaceButton = new Radio() { GroupName = "radioGroup", Value = false, Id = "Control_Essentials_ReplaceRadio", Caption = Revit.GeneratedUi.Properties.Resource.DimensionTextDialog_ReplaceWithText, HorizontalAlignment = HorizontalAlignment.Left };
            TextInput replaceText = new TextInput() { Id = "Control_Essentials_ReplaceText" };
            replaceGroup.AddItem(replaceButton, GROUP_NAME);
            replaceGroup.AddItem(replaceText, null, true);

            Stack labelUnitGroup = new Stack() { Orientation = Orientation.Vertical, Spacing = Spacing.Large };
            Radio labelUnitButton = new Radio() { GroupName = "radioGroup", Value = false, Id = "Control_Essentials_ShowLabelGPRadio", Caption = Revit.GeneratedUi.Properties.Resource.DimensionTextDialog_ShowLabelInView, HorizontalAlignment = HorizontalAlignment.Left };
            TextInput labelUnitText = new TextInput() { Id = "Control_Essentials_ShowLabelGPText" };
            labelUnitGroup.AddItem(labelUnitButton, GROUP_NAME);
            labelUnitGroup.AddItem(labelUnitText, null, true);

            dimensionUpControlsStack.AddItem(actualGroup);
            dimensionUpControlsStack.AddItem(replaceGroup);
            dimensionUpControlsStack.AddItem(labelUnitGroup);

            return dimensionUpControlsStack;
        }

        /// <summary>
        /// Produces one horizontal row: the Above caption and input, then a vertical column of
        /// prefix, value and suffix pairs, then the Below caption and input.
        /// </summary>
        private static Stack CreateTextFields()
        {
            Stack fieldStack = new Stack() { Orientation = Orientation.Horizontal, Spacing = Spacing.Tiny };
            // aboveStack is the same object as fieldStack, not a new stack. The Above caption and
            // input therefore go straight into the row, and any property set on aboveStack changes
            // the whole row.
            Stack aboveStack = fieldStack;
            aboveStack.AddItem(new StaticText(Revit.GeneratedUi.Properties.Resource.DimensionTextDialog_Above) { HorizontalAlignment = HorizontalAlignment.Left });
            TextInput aboveTextBox = new TextInput() { Id = "Control_Essentials_AboveText" };
            fieldStack.AddItem(aboveTextBox);

            Stack valueStack = new Stack() { Orientation = Orientation.Vertical, Spacing = Spacing.Large };
            Stack prefixStack = new Stack() { Orientation = Orientation.Horizontal, Spacing = Spacing.Tiny };

            prefixStack.AddItem(new StaticText(Revit.GeneratedUi.Properties.Resource.DimensionTextDialog_Prefix) { HorizontalAlignment = HorizontalAlignment.Left });
            TextInput prefixText = new TextInput() { Id = "Control_Essentials_PrefixText" };
            prefixStack.AddItem(prefixText);
            Stack valueTextStack = new Stack() { Orientation = Orientation.Horizontal, Spacing = Spacing.Tiny };

            valueTextStack.AddItem(new StaticText(Revit.GeneratedUi.Properties.Resource.DimensionTextDialog_Value) { HorizontalAlignment = HorizontalAlignment.Left });
            TextInput valueText = new TextInput() { Id = "Control_Essentials_ValueText" };
            valueTextStack.AddItem(valueText);
            Stack suffixStack = new Stack() { Orientation = Orientation.Horizontal, Spacing = Spacing.Tiny };

            suffixStack.AddItem(new StaticText(Revit.GeneratedUi.Properties.Resource.DimensionTextDialog_Suffix) { HorizontalAlignment = HorizontalAlignment.Left });
            TextInput suffixText = new TextInput() { Id = "Control_Essentials_SuffixText" };
            suffixStack.AddItem(suffixText);

            // The three caption-input pairs are stacked vertically and then added as the middle
            // cell of the row. Prefix, value and suffix thus read top to bottom between the Above
            // and Below fields.
            valueStack.AddItem(prefixStack, null, true);
            valueStack.AddItem(valueTextStack, null, true);
            valueStack.AddItem(suffixStack, null, true);
            fieldStack.AddItem(valueStack);

            fieldStack.AddItem(new StaticText(Revit.GeneratedUi.Properties.Resource.DimensionTextDialog_Below) { HorizontalAlignment = HorizontalAlignment.Left });
            TextInput belowText = new TextInput() { Id = "Control_Essentials_BelowText" };
            fieldStack.AddItem(belowText);

            return fieldStack;
        }

        /// <summary>
        /// Returns a vertical stack of a label and a choice control. The options are added in the
        /// order ByElement, AlwaysOn, AlwaysOff, and that order is the order they are listed in.
        /// </summary>
        private static Stack CreateSegmentDimension()
        {
            Stack leaderStack = new Stack() { Orientation = Orientation.Vertical, Spacing = Spacing.Large };
            leaderStack.AddItem(new Label(Revit.GeneratedUi.Properties.Resource.DimensionTextDialog_SegmentDimensionLabel));

            ChoiceInput leaderChoice = new ChoiceInput() { Id = "Control_Essentials_LeaderVisibility" };
            leaderChoice.AddOption(Revit.GeneratedUi.Properties.Resource.DimensionTextDialog_ByElement);
            leaderChoice.AddOption(Revit.GeneratedUi.Properties.Resource.DimensionTextDialog_AlwaysOn);
            leaderChoice.AddOption(Revit.GeneratedUi.Properties.Resource.DimensionTextDialog_AlwaysOff);
            leaderStack.AddItem(leaderChoice, null, true);

            return leaderStack;
        }

        /// <summary>
        /// Of the three commands, OK sets IsDefault and Cancel sets IsCancel, while Apply sets
        /// neither. Their Id strings are what tell the commands apart.
        /// </summary>
        private static Stack CreateActionBar()
        {
            Stack actionBar = new Stack() { Orientation = Orientation.Vertical, HorizontalAlignment = HorizontalAlignment.Right, Spacing = Spacing.Large };
            actionBar.AddItem(new SimpleCommand { Caption = Revit.GeneratedUi.Properties.Resource.General_OKString, IsDefault = true, Id = "IDOK" });
            actionBar.AddItem(new SimpleCommand { Caption = Revit.GeneratedUi.Properties.Resource.General_CancelString, IsCancel = true, Id = "IDCANCEL" });
            actionBar.AddItem(new SimpleCommand { Caption = Revit.GeneratedUi.Properties.Resource.General_ApplyString, Id = "IDAPPLY" });
            return actionBar;
        }
    }
}
