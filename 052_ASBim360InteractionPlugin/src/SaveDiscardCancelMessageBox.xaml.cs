/*
 * Shows a WPF window asking whether to save, discard or cancel detected changes before publishing.
 * All its texts come from the Globals prompts, so Globals.InitializePrompts must have run first.
 * Each button stores its choice in Result and closes the window. Closing it any other way leaves
 * Result at kCancel.
 */
namespace ASBim360InteractionPlugin
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Timers;


	public partial class SaveDiscardCancelMessageBox : Window
	{
		public enum eAction
		{
			kSaveAndPublish,
			kDiscardAndPublish,
			kCancel
		};

		public eAction Result { get; private set; } = eAction.kCancel;
		public SaveDiscardCancelMessageBox()
		{
			InitializeComponent();
			Title = Globals.CollabForASPrompt;
			SaveChangesPrompt.Content = Globals.ChangesDetectedPrompt;
			SaveButton.Content = Globals.SaveChangesPrompt;
			DiscardButton.Content = Globals.DiscardChangesPrompt;
			CancelButton.Content = Globals.CancelChangesPrompt;
		}
		private void SaveButton_Click(object sender, RoutedEventArgs e)
		{
			Result = eAction.kSaveAndPublish;
			this.Close();
		}
		private void DiscardButton_Click(object sender, RoutedEventArgs e)
		{
			Result = eAction.kDiscardAndPublish;
			this.Close();
		}
		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			Result = eAction.kCancel;
			this.Close();
		}
	}
}
