/*
 * A WPF dialog that collects export options for the caller. It fills its captions with numbered
 * prompt texts from AstCrtlDb.Instance.readUPS_PRP and seeds the path box with the current drawing
 * folder. It lets the user browse for a different folder, then closes with DialogResult true or
 * false. The caller reads Path and ListSuffix afterwards.
 */
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using System.Windows;

namespace AsToFabtrol
{
    /// <summary>
    /// Interaction logic for FabTrolDlg.xaml
    /// </summary>
    public partial class FabTrolDlg : Window
    {
        /// <summary>
        /// InitializeComponent must run first so the named controls exist before their captions and
        /// text are set.
        /// </summary>
        public FabTrolDlg()
        {
            InitializeComponent();
            InitializePrompts();
            // DWGPREFIX is the AutoCAD system variable holding the current drawing's folder,
            // returned as an object and cast to string.
            tBoxPath.Text = (string)Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("DWGPREFIX");
        }
        private void InitializePrompts()
        {
            Title = AstCrtlDb.Instance.readUPS_PRP(50027);
            chkAssemblyList.Content = AstCrtlDb.Instance.readUPS_PRP(50020);
            chkDrawingList.Content = AstCrtlDb.Instance.readUPS_PRP(50021);
            chkRevList.Content = AstCrtlDb.Instance.readUPS_PRP(50022);
            lblFilesSuffix.Content = AstCrtlDb.Instance.readUPS_PRP(50023);
            lblExportPath.Content = AstCrtlDb.Instance.readUPS_PRP(50024);
            btnOk.Content = AstCrtlDb.Instance.readUPS_PRP(50025);
            btnCancel.Content = AstCrtlDb.Instance.readUPS_PRP(50026);
        }
        /// <summary>
        /// Returns the live text box content, so it reflects any edit or browse made before the
        /// dialog closed.
        /// </summary>
        public string Path
        {
            get
            {
                return tBoxPath.Text;
            }
        }
        public string ListSuffix
        {
            get
            {
                return tBoxSuffix.Text;
            }
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.SelectedPath = tBoxPath.Text;
            // The dialog result is ignored, but SelectedPath was preset from the text box, so
            // cancelling leaves the box unchanged.
            dlg.ShowDialog();
            tBoxPath.Text = dlg.SelectedPath;
        }
        /// <summary>
        /// Unchecks all three list options whenever this fires, whatever state the sending control
        /// is in.
        /// </summary>
        private void cbAllExports_CheckedChanged(object sender, RoutedEventArgs e)
        {
            bool value = false;
            chkAssemblyList.IsChecked = value;
            chkDrawingList.IsChecked = value;
            chkRevList.IsChecked = value;
        }
        private void cbExports_CheckedChanged(object sender, RoutedEventArgs e)
        {
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult gives ShowDialog its return value: true for OK here, false for
            // Cancel below.
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void tBoxSuffix_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {

        }
    }
}
