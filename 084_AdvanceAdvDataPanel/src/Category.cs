/*
 * Groups what one panel shows: its CategoryCtrl tab, a ResultsCtrl for its data and a horizontal
 * StackPanel of command buttons. Data arrives either as id/text pairs gathered in a list handed to
 * ResultsCtrl, or as an XML file read by ResultsCtrl directly; the two paths do not share the
 * list.
 */
using System.Collections.Generic;

namespace Advance.AdvDataPanel
{
	public class Category : System.IDisposable
	{
		private CategoryCtrl								m_CategoryCtrl;
		private ResultsCtrl									m_ResultsCtrl;
		private System.Windows.Controls.StackPanel			m_CommandButtons;
		/// <summary>
		/// Grows with each AddData(id, data) call and is never cleared here.
		/// </summary>
		private List< ResultItem>							m_Items = new List<ResultItem>();

		public Category( int nPanelId, string strName, string strActiveImageId, string strInactiveImageId, DataPanelWindow dpw )
		{
			m_CategoryCtrl = new CategoryCtrl( nPanelId, strName, strActiveImageId, strInactiveImageId, dpw);
			m_ResultsCtrl = new ResultsCtrl( dpw );


			m_CommandButtons = new System.Windows.Controls.StackPanel();
			m_CommandButtons.Orientation = System.Windows.Controls.Orientation.Horizontal;
		}

		public CategoryCtrl CategoryCtrl
		{
			get { return m_CategoryCtrl; }
			set {  m_CategoryCtrl = value; }
		}

		public ResultsCtrl ResultsCtrl
		{
			get { return m_ResultsCtrl; }
			set {  m_ResultsCtrl = value; }
		}

		public System.Windows.Controls.StackPanel CommandButtons
		{
			get { return m_CommandButtons; }
			set { m_CommandButtons = value; }
		}

		internal void AddData( string strId, string strData )
		{
			try
			{
				ResultItem item = new ResultItem();
				item.Id = strId;
				item.Data = strData;
				m_Items.Add( item );

				// The same list instance is assigned again after each add, so ResultsCtrl gets the
				// whole accumulated list every time.
				m_ResultsCtrl.Results = m_Items;
			}
			catch	( System.Exception )
			{
			}
		}

		internal void AddData( string strDataFullFileName )
		{
			try
			{
				m_ResultsCtrl.ReadXML( strDataFullFileName );
			}
			catch	( System.Exception )
			{
			}
		}

		internal void AddCommand(string strName, string strImageId, eCommandsTriggerType nCommandTriggerType, DataPanelWindow dpw, out int nCommandId )
		{
			// The default id is the new button's index in the StackPanel, e.g. 2 when two buttons
			// already exist; CommandsCtrl sends it back on click.
			nCommandId = m_CommandButtons.Children.Count;

			try
			{
				// there are two special commands Enter, and Double Click that do not exist in the command control!
				if ( nCommandTriggerType == eCommandsTriggerType.kGridEnter )
				{
					// These fixed ids add no button, so they do not shift the indexes given to
					// later buttons.
					nCommandId = 100;
				}
				else if ( nCommandTriggerType == eCommandsTriggerType.kGridDoubleClick )
				{
					nCommandId = 101;
				}
				else
				{
					CommandsCtrl cc = new CommandsCtrl( nCommandId, strName, strImageId, dpw );
					m_CommandButtons.Children.Add( cc );
				}
			}
			catch	( System.Exception )
			{
			}
		}

		#region IDisposable Members

		protected virtual void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( m_CategoryCtrl != null )
				{
					// Only the tab is disposed; the command buttons and the results control are
					// not.
					m_CategoryCtrl.Dispose();
				}
			}
		}

		public void Dispose()
		{
			Dispose( true );
			System.GC.SuppressFinalize( this );
		}

		#endregion
	}
}
