/*
 * A modal dialog for choosing one of ten sample pictures. The constructor styles it from the
 * owning palette's settings and background image, creates the tiles three per row, and loads
 * translated captions. Tiles report selection through SelectSample, which tracks the current tile.
 * OK closes with DialogResult true only when a tile is selected; Cancel, the close button and
 * Escape close with false. Width is fixed after loading, and the bottom strip resizes the height
 * through WindowResizer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using System.IO;
using Advance.AdvTranslations;
using Advance.AdvSettings;


namespace Advance.AdvPalette
{
	public partial class SamplePicturesWindow: Window
	{
		private WindowResizer m_Resizer;
		private List<SamplePictureBox> m_SamplePictures;
		private string m_sPromptsXML;
		/// <summary>
		/// Set only around the resizeWindow call. MouseLeave on the resize strip then leaves the
		/// cursor alone until the call returns.
		/// </summary>
		private bool m_bDuringResize;
		public bool DuringResize
		{
			get { return m_bDuringResize; }
			set { m_bDuringResize = value; }
		}
		private PaletteWindow m_PaletteWindow;
		private SamplePictureBox m_CurrentSamplePicture;
		public SamplePictureBox CurrentSamplePicture
		{
			get { return m_CurrentSamplePicture; }
			set { m_CurrentSamplePicture = value; }
		}
		public SamplePicturesWindow(PaletteWindow pw, string promptsPath)
		{
			m_SamplePictures = new List<SamplePictureBox>();
			m_sPromptsXML = "UXPrompts";
			InitializeComponent();
			m_PaletteWindow = pw;
			m_bDuringResize = false;
			m_Resizer = new WindowResizer(this);
			try
			{
				btnCloseDialog.Fill = new ImageBrush(BitmapUtils.GetImageFromAppResources("Close.png"));
				SolidColorBrush bkb = new SolidColorBrush();
				bkb.Color = (Color)ColorConverter.ConvertFromString(m_PaletteWindow.GeneralSettings.BkgColor);
				this.rcBkgItemsColor.Fill = bkb;
				this.rcBkgItemsColor1.Fill = bkb;
				BitmapImage bimg = null;
				// Display style 1 with a preview DLL takes the background image from that DLL.
				// Otherwise the regular resource DLL is used.
				if (m_PaletteWindow.PaletteData.PaletteDisplayStyle == 1 && ! string.IsNullOrEmpty(m_PaletteWindow.PaletteData.PreviewResourceDll))
				{
					bimg = m_PaletteWindow.BitmapUtils.GetImage(m_PaletteWindow.PaletteData.Image, m_PaletteWindow.PaletteData.PreviewResourceDll);
				}
				else
				{
					bimg = m_PaletteWindow.BitmapUtils.GetImage(m_PaletteWindow.PaletteData.Image, m_PaletteWindow.PaletteData.ResourceDll);
				}
				if (bimg != null)
				{
					this.rcBkgItemsImage.Fill = new ImageBrush(bimg);
					this.rcBkgItemsImage1.Fill = new ImageBrush(bimg);
				}
				rcBkgItemsColor.Opacity = m_PaletteWindow.GeneralSettings.Opacity;
				rcBkgItemsImage.Opacity = m_PaletteWindow.GeneralSettings.Opacity;
				rcBkgItemsColor1.Opacity = m_PaletteWindow.GeneralSettings.Opacity;
				rcBkgItemsImage1.Opacity = m_PaletteWindow.GeneralSettings.Opacity;
				StackPanel spCurrentItems = new StackPanel();
				spCurrentItems.Orientation = Orientation.Vertical;
				SolidColorBrush pibkb = new SolidColorBrush();
				pibkb.Color = (Color)ColorConverter.ConvertFromString(m_PaletteWindow.GeneralSettings.PaletteItemBkgColor);
				// Creates ten tiles, which CreateItem places in rows of 3, 3, 3 and 1.
				for (int index = 1; index < 11; index++)
				{
					SamplePictureBox spic = new SamplePictureBox(this, index, pibkb, m_PaletteWindow.GeneralSettings.PaletteItemOpacity);
					m_SamplePictures.Add(spic);
					CreateItem(spic, spCurrentItems);
				}
				ScrollItems.Content = spCurrentItems;
				string path = Path.GetDirectoryName(promptsPath);
				path = path + Path.DirectorySeparatorChar + m_sPromptsXML + ".xml";
				Translations.AddResource(path);
				string prompt = "";
				Translations.ReadPrompt(m_sPromptsXML, "UXSettings_14", "Sample pictures", ref prompt);
				tbTitle.Text = prompt;
				Translations.ReadPrompt(m_sPromptsXML, "UXGeneral_1", ref prompt);
				this.btnOk.Content = prompt;
				Translations.ReadPrompt(m_sPromptsXML, "UXGeneral_2", ref prompt);
				this.btnCancel.Content = prompt;
			}
			catch(Exception /*exc*/)
			{ 
			}
		}
		/// <summary>
		/// Selecting tile B while A is current works like this. The call sets A.IsSelected false,
		/// which re-enters here with A and clears the current tile. Back in the outer call B is
		/// selected, so B becomes current.
		/// </summary>
		public void SelectSample(SamplePictureBox selectedSample)
		{
			if (selectedSample != null && m_CurrentSamplePicture != null)
			{
				if (m_CurrentSamplePicture.SampleImageIndex != selectedSample.SampleImageIndex)
				{	
					m_CurrentSamplePicture.IsSelected = false;
				}
			}
			if (selectedSample.IsSelected)
			{
				m_CurrentSamplePicture = selectedSample;
			}
			else
			{
				m_CurrentSamplePicture = null;
			}
		}
		private void CalculateWidth()
		{
			try
			{
				// When no vertical scroll bar shows, 5 is added. For example, ActualWidth 300
				// gives 305; the viewer gets 313 with its margin, and the grid, panel, title and
				// window get 315. Min and max width equal the width, so the user cannot change it.
				double dVertScrollWidth = 0.0;
				if (ScrollItems.ComputedVerticalScrollBarVisibility != System.Windows.Visibility.Visible)
				{
					dVertScrollWidth = 5.0;
				}
				double dWidth = ScrollItems.ActualWidth + dVertScrollWidth; 
				ScrollItems.Width = dWidth + 8 /*Scroll Viewer margin*/;
				gridBkgItems.Width = dWidth + 10;
				dWidth += 10;
				spBottom.Width = dWidth;
				this.Width = dWidth;
				this.MinWidth = dWidth;
				this.MaxWidth = dWidth;
				tbTitle.Width = dWidth;
			}
			catch(Exception /*exc*/)
			{
			}
		}
		/// <summary>
		/// Returns the last row panel, creating the first row when none exists. Returns null if the
		/// last child is not a StackPanel.
		/// </summary>
		private static StackPanel GetCurrentStackPanel(StackPanel spCurrentItems)
		{
			StackPanel spCurrentPanel = null;
			try
			{
				if (spCurrentItems.Children.Count > 0)
				{
					spCurrentPanel = spCurrentItems.Children[spCurrentItems.Children.Count - 1] as StackPanel;
				}
				else
				{
					spCurrentPanel = AddNewStackPanelForItems(spCurrentItems);
				}
			}
			catch(Exception /*exc*/)
			{
			}
			return spCurrentPanel;
		}
		/// <summary>
		/// The first tile in a row gets 8 on the left, tiles get 5 on top while only one row
		/// exists, and the third tile gets 5 on the right. A full row gets an empty row appended at
		/// once. So after the ninth tile, the tenth starts a fourth row alone.
		/// </summary>
		private static void CreateItem(SamplePictureBox spic, StackPanel spCurrentItems)
		{
			try
			{
				int nMaxNoItemsPerRow = 3;
				double dLeftMargin = 0.0;
				double dTopMargin = 0.0;
				double dBottomMargin = 0.0;
				double dRightMargin = 0.0;
				StackPanel spCurrentPanel = GetCurrentStackPanel(spCurrentItems);
				if (spCurrentPanel != null)
				{
					if (spCurrentPanel.Children.Count == 0)
					{
						dLeftMargin = 8;
					}
					if (spCurrentItems.Children.Count == 1 && spCurrentPanel.Children.Count < nMaxNoItemsPerRow)
					{
						dTopMargin = 5;
					}
					if (spCurrentPanel.Children.Count + 1 == nMaxNoItemsPerRow)
					{
						dRightMargin = 5;
					}
					spic.Margin = new Thickness(dLeftMargin, dTopMargin, dRightMargin, dBottomMargin);
					spCurrentPanel.Children.Add(spic);
					if (spCurrentPanel.Children.Count == nMaxNoItemsPerRow)
					{
						spCurrentPanel = AddNewStackPanelForItems(spCurrentItems);
					}
				}
			}
			catch(Exception /*exc*/)
			{
			}
		}
		public void rcResizeBottom_MouseEnter(object sender, MouseEventArgs e)
		{
			try
			{
				m_Resizer.displayResizeCursor(sender);
			}
			catch(Exception /*exc*/)
			{
			}
		}
		public void rcResizeBottom_MouseLeave(object sender, MouseEventArgs e)
		{
			try
			{
				if (!this.DuringResize)
				{
					m_Resizer.resetCursor();
				}
			}
			catch(Exception /*exc*/)
			{
			}
		}
		public void rcResizeBottom_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (e.ChangedButton == MouseButton.Left)
				{
					this.DuringResize = true;
					m_Resizer.resizeWindow(sender);
					this.DuringResize = false;
					m_Resizer.resetCursor();
				}
			}
			catch(Exception /*exc*/)
			{
			}
		}
		private static StackPanel AddNewStackPanelForItems(StackPanel spCurrentItems)
		{
			StackPanel stkPanelItems = new StackPanel();
			stkPanelItems.Orientation = Orientation.Horizontal;
			spCurrentItems.Children.Add(stkPanelItems);
			return stkPanelItems;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			CalculateWidth();
			// Narrows the title to the window width minus the close button, its left margin, the
			// title margins and 5, so the title does not run under the button.
			tbTitle.Width = this.ActualWidth - btnCloseDialog.ActualWidth - btnCloseDialog.Margin.Left - tbTitle.Margin.Left - tbTitle.Margin.Right - 5 /*scroll bar width*/;
		}
		private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.DragMove();
		}
		private void btnCloseDialog_MouseEnter(object sender, MouseEventArgs e)
		{
			// Shifts the close button 2 pixels up and left as hover feedback; MouseLeave moves it
			// back.
			btnCloseDialog.RenderTransform = new TranslateTransform (-2.0, -2.0);		
		}
		private void btnCloseDialog_MouseLeave(object sender, MouseEventArgs e)
		{
			btnCloseDialog.RenderTransform = new TranslateTransform (0.0, 0.0);
		}

		private void btnCloseDialog_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				this.DialogResult = false;
				this.Close();
			}
			catch (Exception /*exc*/)
			{
			}
		}

		/// <summary>
		/// Keeps the item list 78 pixels shorter than the window, so Height 400 gives 322. This
		/// happens only while the window is more than 30 above MinHeight.
		/// </summary>
		private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			try
			{
				if (this.Height  - 30 > this.MinHeight)
				{
					this.ScrollItems.Height = this.Height - 33 - 45;
				}
			}
			catch (Exception /*exc*/)
			{
			}
		}

		private void btnOk_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// With no selected tile, OK leaves the dialog open.
				if (m_CurrentSamplePicture != null)
				{
					this.DialogResult = true;
					this.Close();
				}
			}
			catch (Exception /*exc*/)
			{
			}

		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				this.DialogResult = false;
				this.Close();
			}
			catch (Exception /*exc*/)
			{
			}
		}

		private void Window_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				try
				{
					this.DialogResult = false;
					this.Close();
				}
				catch (Exception /*exc*/)
				{
				}
			}
		}
	}
}
