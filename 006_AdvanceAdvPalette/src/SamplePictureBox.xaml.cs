/*
 * A selectable tile that shows one embedded sample picture over a colored background. Two overlay
 * rectangles draw its hover and selection highlights. Each selection change is reported to the
 * owning SamplePicturesWindow, which deselects the previous tile.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;

namespace Advance.AdvPalette
{
	public partial class SamplePictureBox: UserControl
	{
		private bool m_bIsSelected;
		private SamplePicturesWindow m_Parent;
		public bool IsSelected
		{
			get { return m_bIsSelected; }
			set
			{
				// Only a real change notifies the parent. When the parent sets false on the old
				// tile, this causes exactly one nested SelectSample call and no loop.
				if (m_bIsSelected != value)
				{
					m_bIsSelected = value;
					if (m_bIsSelected)
					{
						rcBackground_MouseOver.Visibility = System.Windows.Visibility.Hidden;
						rcBackground_Selected.Visibility = System.Windows.Visibility.Visible;
					}
					else
					{
						rcBackground_Selected.Visibility = System.Windows.Visibility.Hidden;
					}
					m_Parent.SelectSample(this);
				}
			}
		}
		/// <summary>
		/// The window creates tiles numbered 1 to 10; the number is also part of the resource name.
		/// </summary>
		private int m_nImgIndex = -1;
		public int SampleImageIndex
		{
			get { return m_nImgIndex; }
			set { m_nImgIndex = value; }
		}
		public SamplePictureBox(SamplePicturesWindow spw, int imgIndex, SolidColorBrush background, double opacity)
		{
			InitializeComponent();
			try
			{
				m_Parent = spw;
				m_nImgIndex = imgIndex;
				m_bIsSelected = false;
				this.rcBackground.Fill = background;
				this.rcBackground.Opacity = opacity;
				rcBackground_MouseOver.Visibility = System.Windows.Visibility.Hidden;
				rcBackground_Selected.Visibility = System.Windows.Visibility.Hidden;
				// Index 3 loads the embedded resource Samples.Sample3.png.
				ImageBrush bimg = new ImageBrush(BitmapUtils.GetImageFromAppResources("Samples.Sample" + imgIndex.ToString() + ".png"));
				this.rcImage.Fill = bimg;
			}
			catch(Exception /*exc*/)
			{ 
			}
		}
		/// <summary>
		/// While selected, hover events return early so the selection highlight stays. The
		/// control's own enter and leave handlers follow the same rule.
		/// </summary>
		private void rcBackground_MouseOver_MouseEnter(object sender, MouseEventArgs e)
		{
			if (m_bIsSelected)
			{
				return;
			}
			rcBackground_MouseOver.Visibility = System.Windows.Visibility.Visible;
			rcBackground_Selected.Visibility = System.Windows.Visibility.Hidden;
		}
		private void rcBackground_MouseOver_MouseLeave(object sender, MouseEventArgs e)
		{
			if (m_bIsSelected)
			{
				return;
			}
			rcBackground_MouseOver.Visibility = System.Windows.Visibility.Hidden;
			rcBackground_Selected.Visibility = System.Windows.Visibility.Hidden;
		}

		private void UserControl_MouseEnter(object sender, MouseEventArgs e)
		{
			if (m_bIsSelected)
			{
				return;
			}
			rcBackground_MouseOver.Visibility = System.Windows.Visibility.Visible;
			rcBackground_Selected.Visibility = System.Windows.Visibility.Hidden;
		}
		private void UserControl_MouseLeave(object sender, MouseEventArgs e)
		{
			if (m_bIsSelected)
			{
				return;
			}
			rcBackground_MouseOver.Visibility = System.Windows.Visibility.Hidden;
			rcBackground_Selected.Visibility = System.Windows.Visibility.Hidden;
		}
		private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.IsSelected = true;
		}
	}
}
