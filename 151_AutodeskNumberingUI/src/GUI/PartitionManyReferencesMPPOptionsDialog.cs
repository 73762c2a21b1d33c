/*
 * Shows a modal list of the numbering schemas behind the current selection, one row per schema
 * with its parameter, template and partition, and lets the user open a sequence editor from each
 * row. The constructor and each edit rebuild the rows from the live selection through Update,
 * which closes the window when nothing numbered is selected. NeedsTransaction gathers whether any
 * nested editor made changes, so the caller can act on it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using Autodesk.NumberingUI.RevitCommandHandlers;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows;
using NumberingUI;
using NumberingUI.Properties;
namespace Autodesk.NumberingUI.GUI
{
	public partial class PartitionManyReferencesMPPOptionsDialog : ChildWindow, INotifyPropertyChanged, IDialog
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public bool ShouldBeRestarted { get; set; }

		public bool NeedsTransaction { get; set; }

		/// <summary>
		/// Owner window handle, used both to parent the dialog and to center it once its native
		/// window exists.
		/// </summary>
		private readonly IntPtr MainWindowHandle;

		private ElementId ParameterId;

		private readonly Document Document;

		private readonly UIApplication UIApplication;

		public string WindowTitle { get; private set; } = "";

		/// <summary>
		/// Bound to SelectedReferencesList; holds one ReferenceInfo per distinct numbering schema,
		/// not one per selected reference.
		/// </summary>
		public ObservableCollection<ReferenceInfo> SelectedReferenceInfos = new ObservableCollection<ReferenceInfo>();

		/// <summary>
		/// Set by UpdateInternal; false means the selection held no numbered references.
		/// </summary>
		public bool HasData { get; set; } = true;

		internal PartitionManyReferencesMPPOptionsDialog(Document document, UIApplication uIApplication, IntPtr mainWindowHandle, string title, ElementId parameterId, bool needsTransaction = false)
		{
			NeedsTransaction = needsTransaction;
			Document = document;
			UIApplication = uIApplication;
			WindowTitle = title;
			MainWindowHandle = mainWindowHandle;
			ParameterId = parameterId;
			// The owner is set before InitializeComponent, and the rows are built before
			// ItemsSource is attached, so the list binds to a collection that is already filled.
			SetParent(mainWindowHandle);
			InitializeComponent();
			base.DataContext = this;
			SelectedReferencesList.DataContext = this;
			Update();
			SelectedReferencesList.ItemsSource = SelectedReferenceInfos;
		}

		/// <summary>
		/// Rebuilds the rows from the current selection, merging references by schema id: the first
		/// reference of a schema creates the row, and a later one with a non-empty, different
		/// partition turns the row's partition into the Varies text. For example partitions "A",
		/// "A", "B" on one schema give "A", then Varies; an empty first partition shows Unassigned,
		/// so a later "A" also gives Varies.
		/// </summary>
		private void UpdateInternal()
		{
			IList<NumberedReferenceInfo> numberingInfoForReferences = NumberingSchema.GetNumberingInfoForReferences(Document, UIApplication.ActiveUIDocument.Selection.GetReferences());
			if (numberingInfoForReferences.Count == 0)
			{
				HasData = false;
				// Returns before clearing, so the previous rows stay in the collection.
				return;
			}
			HasData = true;
			SelectedReferenceInfos.Clear();
			foreach (NumberedReferenceInfo refInfo in numberingInfoForReferences)
			{
				ReferenceInfo referenceInfo = SelectedReferenceInfos.FirstOrDefault(delegate(ReferenceInfo selectedRef)
				{
					return selectedRef.SchemaId == refInfo.NumberingSchemaId;
				});
				if (referenceInfo != null)
				{
					if (referenceInfo != null && referenceInfo.Partition != Resource1.String_GenericVaries && refInfo.PartitionName.Length > 0 && referenceInfo.Partition != refInfo.PartitionName)
					{
						referenceInfo.Partition = Resource1.String_GenericVaries;
					}
					continue;
				}
				ReferenceInfo referenceInfo2 = new ReferenceInfo();
				InternalDefinition paramDef = InternalDefinition.GetParamDef(Document, refInfo.NumberingParameterId);
				if (paramDef != null)
				{
					referenceInfo2.ParameterName = paramDef.Name;
					// Falls back to the BuiltInParameter enum name when the definition's name is
					// empty and the id's value is a defined member; if GetParamDef returns null,
					// ParameterName keeps its default.
					if (string.IsNullOrEmpty(referenceInfo2.ParameterName) && Enum.IsDefined(typeof(BuiltInParameter), (int)refInfo.NumberingParameterId.Value))
					{
						referenceInfo2.ParameterName = Enum.GetName(typeof(BuiltInParameter), refInfo.NumberingParameterId.Value);
					}
				}
				referenceInfo2.Partition = refInfo.PartitionName;
				if (referenceInfo2.Partition.Length == 0)
				{
					referenceInfo2.Partition = Resource1.PartitionMPP_Unassigned;
				}
				referenceInfo2.SchemaId = refInfo.NumberingSchemaId;
				referenceInfo2.Template = refInfo.NumberingSchemaName;
				referenceInfo2.Reference = refInfo.GetReference();
				SelectedReferenceInfos.Add(referenceInfo2);
			}
			CollectionViewSource.GetDefaultView(SelectedReferenceInfos).Refresh();
			OnPropertyChanged("SelectedReferenceInfos");
		}

		private void Update()
		{
			UpdateInternal();
			// With no numbered selection left, the dialog closes itself and tells the caller not
			// to reopen it.
			if (!HasData)
			{
				ShouldBeRestarted = false;
				Window.GetWindow(this)?.Close();
			}
		}

		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);
			// Centering waits for OnSourceInitialized because the native window handle exists only
			// from that point.
			CenterOnWindow(MainWindowHandle);
		}

		private void numberingSequenceEdit_Click(object sender, RoutedEventArgs e)
		{
			// Acts only when the click came from a Button whose DataContext is a row's
			// ReferenceInfo.
			if (!(e.Source is Button source) || !(source.DataContext is ReferenceInfo referenceInfo))
			{
				return;
			}
			NumberingSchema elementOfClass = Document.GetElement(referenceInfo.SchemaId) as NumberingSchema;
			NumberSequenceDialog numberSequenceDialog = new NumberSequenceDialog(MainWindowHandle, UIApplication, Document, elementOfClass, true);
			// A nested edit that needs a transaction marks this dialog too, and later edits that
			// change nothing never clear the flag; the rows are rebuilt afterwards because the
			// schema may have changed.
			if (numberSequenceDialog.ShowDialog() == true && numberSequenceDialog.NeedsTransaction)
			{
				NeedsTransaction = true;
			}
			Update();
		}

		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			base.OnPreviewKeyDown(e);
			// Escape takes the same path as OK and closes the window.
			if (e.Key == Key.Escape)
			{
				okButton_Click(this, new RoutedEventArgs());
			}
		}

		private void okButton_Click(object sender, RoutedEventArgs e)
		{
			Window.GetWindow(this).Close();
		}
	}
}
