/*
 * A modal child window that asks for a new name, checks it as it is typed through IDataErrorInfo,
 * and sets DialogResult to true only for a non-empty name that differs from the previous one. The
 * window is its own DataContext, so bindings in the markup read its properties and ask the indexer
 * for errors. Enter and Escape are routed to the OK and Cancel buttons, so keyboard and mouse
 * close the window the same way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows;
using NumberingUI.Properties;

namespace Autodesk.NumberingUI.GUI
{
	/// <summary>
	/// Interaction logic for NamingDialog.xaml
	/// </summary>
	public partial class NamingDialog : ChildWindow, IDataErrorInfo
	{
		private readonly IntPtr MainWindowHandle;
		private string _newName;
		/// <summary>
		/// This is the caller's own list, not a copy, so the old name removed in the constructor is
		/// also gone for the caller.
		/// </summary>
		private readonly List<string> TakenNames;

		public string PreviousName { get; set; }

		public string WindowTitle { get; set; }

		public string NewName
		{
			get { return _newName; }
			set { _newName = value; }
		}

        // We do not want users to be able to use emojis or complex unicode characters
		private static bool ContainsEmoji(string input)
		{
			if (string.IsNullOrEmpty(input)) return false;
			foreach (var c in input)
			{
				// Any character outside the Basic Multilingual Plane is stored as a surrogate
				// pair, so finding one half of a pair is enough to reject it.
				if (char.IsSurrogate(c))
					return true;
				if ((c >= 0x2100 && c <= 0x27BF) ||
					(c >= 0x1F300 && c <= 0x1F5FF) ||
					(c >= 0x1F900 && c <= 0x1F9FF))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Only NewName is checked; the message of the first rule that fails is returned, and null
		/// means valid. Example: with "level 1" taken, "Level 1 " fails the duplicate rule because
		/// the text is trimmed and case is ignored, but the 256 limit counts the untrimmed text.
		/// </summary>
		public string this[string columnName] {

			get{
				if (columnName == "NewName") {
					if(NewName.Length > 256) {
						return Resource1.String_NamingDialogErrorLengthTooLong;
					}

					if (TakenNames.Any(other => NewName.Trim().Equals(other, StringComparison.OrdinalIgnoreCase))) {
						return Resource1.String_NamingDialogDuplicatedError;
					}

					if (ContainsEmoji(NewName)) {
						return Resource1.String_NamingDialogErrorInvalidCharactersInName;
					}

                    if (!NamingUtils.IsValidName(NewName))
                        return Resource1.String_NamingDialogErrorInvalidCharactersInName;
                    
					if (!NumberingSchema.IsValidPartitionName(NewName, out var _)) {
						return Resource1.String_NamingDialogErrorInvalidCharactersInName;
					}
				}
				return null;
			}
		}

		public string Error => null;
    
		public Visibility ShowPreviousName { get; private set; } = Visibility.Collapsed;

		public NamingDialog(IntPtr mainWindowHandle, string oldName, string title, bool withoutPrevious, List<string> takenNames)
		{
			if (!withoutPrevious) {
				ShowPreviousName = Visibility.Visible;
				// Keeping the current name unchanged is then not reported as a duplicate.
				takenNames.Remove(oldName);
			}
            
			MainWindowHandle = mainWindowHandle;
			SetParent(mainWindowHandle);
			PreviousName = oldName;
			WindowTitle = title;
			TakenNames = takenNames;
			NewName = new string(oldName.AsSpan());

			InitializeComponent();

			DataContext = this;

			// The button fields exist only after InitializeComponent, so the handlers are attached
			// here.
			okButton.Click += OkButton_Click;
			cancelButton.Click += CancelButton_Click;    
		}

		private void NewNameTextBox_Loaded(object sender, RoutedEventArgs e)
		{
			NewNameTextBox.Focus();
			NewNameTextBox.CaretIndex = NewNameTextBox.Text.Length;
		}

		private void Window_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return) {

				var bindingExpression = NewNameTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
				// Pushes the text box contents into NewName now, so the OK handler works on the
				// text just typed.
				bindingExpression?.UpdateSource();

				Keyboard.ClearFocus();
                
				if (!okButton.IsEnabled) return;

				// ReSharper disable once InconsistentNaming
				var okButtonAP = new System.Windows.Automation.Peers.ButtonAutomationPeer(okButton);
				// ReSharper disable once InconsistentNaming
				var okButtonObj = okButtonAP.GetPattern(System.Windows.Automation.Peers.PatternInterface.Invoke) as
					System.Windows.Automation.Provider.IInvokeProvider;
				// Invoking through the automation peer raises Click, so OkButton_Click runs just
				// as it does for a mouse click.
				okButtonObj.Invoke();

				e.Handled = true;
			}
			if (e.Key == Key.Escape) {

                // ReSharper disable once InconsistentNaming
                var cancelButtonAP = new System.Windows.Automation.Peers.ButtonAutomationPeer(cancelButton);
                // ReSharper disable once InconsistentNaming
                var cancelButtonObj = cancelButtonAP.GetPattern(System.Windows.Automation.Peers.PatternInterface.Invoke) as
                    System.Windows.Automation.Provider.IInvokeProvider;
                cancelButtonObj.Invoke();
			}
		}

		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			//Trim the text from the user
			NewName = NewName.Trim();

			// A name made only of spaces is empty after trimming; the error dialog is shown and
			// the window stays open.
			if (NewName.Length == 0) {
				TaskDialog td = new TaskDialog(Resource1.String_GenericError) {
					TitleAutoPrefix = false,
					MainInstruction = Resource1.String_NamingDialogLengthZeroErrorMI,
					MainContent = Resource1.String_NamingDialogLengthZeroErrorMC
				};
				td.Show();
			} else {
				// The comparison is case-sensitive, so renaming "Wall" to "wall" gives true, while
				// an unchanged name gives false, the same as Cancel.
				if (NewName.Equals(PreviousName)) {
					GetWindow(this).DialogResult = false;
				} else {
					GetWindow(this).DialogResult = true;
				}

				GetWindow(this).Close();
			}
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			GetWindow(this).DialogResult = false;
			GetWindow(this).Close();
		}
	}
}
